/*
 * Seeds a local SQLite database with demo location data and answers location searches from it.
 * LoadLocations fills a Locations table of six region names and a UserLocations table holding one
 * JSON payload per region for each user id. GetLocationsByLocationName resolves a region name, and
 * CitySearch scans all of the current user's payloads for a city. Both deserialize the JSON as a
 * GraphqlResponse and convert it through GetAllGraphqlLocations. All of these methods write the
 * shared driverDetails field, and a result can travel back to a caller through it. Every method
 * needs ViewModelLocator.sqliteconnection to be open, and DeleteLocations empties both tables
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogHelper;
using Newtonsoft.Json;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ViewModels;

namespace ZenleFen.MockServices
{
    public class DemoLocationSearchDatabaseMethods : IDemoLocationSearchDatabaseMethods
    {
        /// <summary>
        /// Holds the most recent search or conversion result. GetLocationsByLocationName relies on
        /// CitySearch leaving its result here, and GetAllGraphqlLocations overwrites it on every
        /// call.
        /// </summary>
        DriverDetails driverDetails;
        /// <summary>
        /// Collects CitySearch's matches across all of the user's payloads before duplicates are
        /// removed. It is reset at the start of each CitySearch call.
        /// </summary>
        List<GeoLocation> geoLocations;

        /// <summary>
		/// Loads the demo locations into the local database
		/// </summary>
		public void LoadLocations()
        {
            // Any exception is logged and swallowed. A failure partway through leaves the tables
            // partly filled and no error reaches the caller.
            try
            {
                //Store Location Information for Filter
                ViewModelLocator.sqliteconnection.Query<Locations>("delete from Locations");
                // LocationId values 1 to 6 are the keys that UserLocations rows point at. The
                // names are matched by GetLocationsByLocationName using a lower-case Contains, so
                // "AlbanyGA" is found by the input "albanyga".
                ViewModelLocator.sqliteconnection.Insert(new Locations() { LocationId = 1, LocationName = "Florida" });
                ViewModelLocator.sqliteconnection.Insert(new Locations() { LocationId = 2, LocationName = "AlbanyGA" });
                ViewModelLocator.sqliteconnection.Insert(new Locations() { LocationId = 3, LocationName = "Atlanta" });
                ViewModelLocator.sqliteconnection.Insert(new Locations() { LocationId = 4, LocationName = "NewJersey" });
                ViewModelLocator.sqliteconnection.Insert(new Locations() { LocationId = 5, LocationName = "California" });
                ViewModelLocator.sqliteconnection.Insert(new Locations() { LocationId = 6, LocationName = "Georgia" });

                // Emptied before reseeding, like Locations above, so each run ends with the same
                // fixed 18 rows. UserId 0 stands for no logged-in user, because GetUserInfo
                // returns 0 when there is no transactionId. User ids 0, 1 and 2 each get one row
                // for every one of the six regions.
                ViewModelLocator.sqliteconnection.Query<UserLocations>("delete from UserLocations");
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 1,
                    UserId = 1,
                    LocationId = 1,
                    Data = DemoData.Fuel_Login_Zenlefen01_Florida_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 2,
                    UserId = 1,
                    LocationId = 2,
                    Data = DemoData.Fuel_Login_Zenlefen01_AlbanyGA_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 3,
                    UserId = 1,
                    LocationId = 3,
                    Data = DemoData.Fuel_Login_Zenlefen01_Atlanta_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 4,
                    UserId = 1,
                    LocationId = 4,
                    Data = DemoData.Fuel_Login_ZenleFen01_NewJersey_Locations
                });


                //User 2
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 5,
                    UserId = 2,
                    LocationId = 1,
                    Data = DemoData.Fuel_Login_Zenlefen02_Florida_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 6,
                    UserId = 2,
                    LocationId = 2,
                    Data = DemoData.Fuel_Login_Zenlefen02_AlbanyGA_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 7,
                    UserId = 2,
                    LocationId = 3,
                    Data = DemoData.Fuel_Login_Zenlefen02_Atlanta_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 8,
                    UserId = 2,
                    LocationId = 4,
                    Data = DemoData.Fuel_Login_Zenlefen02_NewJersey_Locations
                });

                //No Login
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 9,
                    UserId = 0,
                    LocationId = 1,
                    Data = DemoData.No_Fuel_Without_Login_Florida_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 10,
                    UserId = 0,
                    LocationId = 2,
                    Data = DemoData.No_Fuel_Without_Login_AlbanyGA_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 11,
                    UserId = 0,
                    LocationId = 3,
                    Data = DemoData.No_Fuel_Without_Login_Atlanta_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 12,
                    UserId = 0,
                    LocationId = 4,
                    Data = DemoData.No_Fuel_Without_Login_NewJersey_Locations
                });
                // Row Ids are not in user or region order, which does not matter here. Every
                // lookup filters on UserId and LocationId and never on Id.
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 13,
                    UserId = 0,
                    LocationId = 5,
                    Data = DemoData.No_Fuel_Without_Login_California_Locations
                });

                //California
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 14,
                    UserId = 1,
                    LocationId = 5,
                    Data = DemoData.Fuel_Login_ZenleFen01_California_Locations
                });

                //User 2

                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 15,
                    UserId = 2,
                    LocationId = 5,
                    Data = DemoData.Fuel_Login_ZenleFen02_California_Locations
                });

                //Georgia
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 16,
                    UserId = 0,
                    LocationId = 6,
                    Data = DemoData.No_Fuel_Without_Login_ZenleFen_Georgia_Locations
                });
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 17,
                    UserId = 1,
                    LocationId = 6,
                    Data = DemoData.Fuel_Login_ZenleFen01_Georgia_Locations
                });

                //User 2
                ViewModelLocator.sqliteconnection.Insert(new UserLocations()
                {
                    Id = 18,
                    UserId = 2,
                    LocationId = 6,
                    Data = DemoData.Fuel_Login_ZenleFen02_Georgia_Locations
                });
            }
            catch (System.Exception ex)
            {
                // Logged only. Callers cannot tell whether seeding succeeded.
                LogHelper.Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Get value by location name and return location
        /// </summary>
        /// <param name="locationName"></param>
        /// <returns></returns>
        public DriverDetails GetLocationsByLocationName(string locationName)
        {
            // Reset first, so a known region with no stored row returns an empty DriverDetails
            // rather than the previous result.
            driverDetails = new DriverDetails();
            try
            {
                // Only the six seeded region names take this path, compared after trimming and
                // lower-casing. For example, " Atlanta " becomes "atlanta". Any other name,
                // including null or empty, falls through to the city search.
                if (!string.IsNullOrEmpty(locationName) && (locationName.Trim().ToLower() == "florida"
                                                        || locationName.Trim().ToLower() == "albanyga"
                                                        || locationName.Trim().ToLower() == "atlanta" ||
                                                        locationName.Trim().ToLower() == "newjersey"
                                                        || locationName.Trim().ToLower() == "california" ||
                                                        locationName.Trim().ToLower() == "georgia"))
                {
                    var trimmedLocationName = locationName.Trim().ToLower();
                    // Finds the first Locations row whose lower-cased name contains the input.
                    // Because the input is already limited to the six names, each input selects
                    // exactly its own row.
                    var demoLocation = ViewModelLocator.sqliteconnection.Table<Locations>()
                                                 .Where(loc => loc.LocationName.ToLower().Contains(trimmedLocationName)).FirstOrDefault();
                    if (demoLocation != null)
                    {
                        // With nobody logged in this is 0, which selects the no-login rows.
                        var registeredUserId = GetUserInfo();
                        var userLocation = ViewModelLocator.sqliteconnection.Table<UserLocations>()
                                                           .Where(userlocation => userlocation.LocationId == demoLocation.LocationId && (userlocation.UserId == registeredUserId))
                                                           .FirstOrDefault();
                        // If the payload lacks data or driver, null reaches
                        // GetAllGraphqlLocations, and this method then returns null.
                        var responseObj = JsonConvert.DeserializeObject<GraphqlResponse>(userLocation?.Data);
                        driverDetails = GetAllGraphqlLocations(responseObj?.data?.driver);
                    }
                }
                else
                {
                    // The return value is ignored here. CitySearch stores its result in the
                    // driverDetails field, and the return statement below hands that field back.
                    // For example, "Tampa" is not a region name, so the result comes from the city
                    // search.
                    CitySearch(locationName);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
            return driverDetails;
        }

        /// <summary>
		/// Returns driver details for personal locations with city name
		/// </summary>
		/// <param name="cityName"></param>
		/// <returns></returns>
        public DriverDetails CitySearch(string cityName)
        {
            // Both shared fields are reset so that matches from an earlier call do not carry over.
            driverDetails = new DriverDetails();
            geoLocations = new List<GeoLocation>();
            try
            {
                if (!string.IsNullOrEmpty(cityName))
                {
                    var registeredUserId = GetUserInfo();
                    // Fetches every payload for the current user, six rows after LoadLocations
                    // runs, so a city is searched across all regions.
                    var userLocation = ViewModelLocator.sqliteconnection.Table<UserLocations>()
                                                       .Where(user => user.UserId == registeredUserId)
                                                       .ToList();
                    if (userLocation != null)
                    {
                        // driverDetails is replaced on each pass. After the loop, fields such as
                        // the phone number and shared accounts come from the last row, and only
                        // the geoLocations are gathered from all rows.
                        foreach (var ul in userLocation)
                        {
                            var responseObj = JsonConvert.DeserializeObject<GraphqlResponse>(ul?.Data);
                            driverDetails = GetAllGraphqlLocations(responseObj?.data?.driver);
                            // Spaces are removed from both the stored city and the input. For
                            // example, "Lake City" matches "lakecity" and "lake city".
                            geoLocations.AddRange(driverDetails.contract.geoLocations
                                                               .Where(s => s.City.Trim().ToLower().Replace(" ", string.Empty) == cityName.Trim().ToLower().Replace(" ", string.Empty))
                                                               .ToList());
                        }
                        // Keeps the first location for each LocationCode, so a code that matches
                        // in more than one region's payload appears once. For example, two matches
                        // with the same code shrink to one entry.
                        driverDetails.contract.geoLocations = geoLocations.GroupBy(group => group.LocationCode)
                                                                          .Select(g => g.First()).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception, including a payload that converts to null, the error is logged
                // and whatever driverDetails holds at that moment is returned.
                Logging.WriteException(ex);
            }
            return driverDetails;
        }

        /// <summary>
        /// Gets the user information.
        /// </summary>
        /// <returns>The user information.</returns>
        int GetUserInfo()
        {
            // Converts the stored transactionId into the numeric user id used as
            // UserLocations.UserId. For example, "2" becomes 2, and a null user or empty id
            // becomes 0. A non-numeric id throws from Convert.ToInt32 and is caught by the calling
            // method.
            var registeredUser = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
            return !string.IsNullOrEmpty(registeredUser?.transactionId) ? Convert.ToInt32(registeredUser.transactionId) : 0;

        }

        /// <summary>
        /// This will remove the locations while logout
        /// </summary>
        public void DeleteLocations()
        {
            try
            {
                // Once both tables are emptied, later searches find nothing and return an empty or
                // unfilled result until LoadLocations runs again.
                ViewModelLocator.sqliteconnection.Query<Locations>("delete from Locations");
                ViewModelLocator.sqliteconnection.Query<UserLocations>("delete from UserLocations");
            }
            catch (System.Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Gets all graphql locations.
        /// </summary>
        /// <returns>The all graphql locations.</returns>
        /// <param name="driver">Driver.</param>
        public DriverDetails GetAllGraphqlLocations(Driver driver)
        {
            try
            {
                // Cleared first so that a null driver returns null rather than the previous result
                // left in the shared field.
                driverDetails = null;
                if (driver != null)
                {
                    driverDetails = new DriverDetails();
                    if (driver.contract != null)
                    {
                        driverDetails.contract = new ContractDetails();
                        driverDetails.contract.geoLocations = new List<GeoLocation>();
                        // Starts as true, so a contract with no locations reports matching rates.
                        // Otherwise the loop copies the contract's own flag.
                        driverDetails.contract.IsMatchingRates = true;
                        // When locations is null the count is a null int?, the comparison is
                        // false, and the loop is skipped, leaving an empty list.
                        for (int i = 0; i < driver.contract?.locations?.Count; i++)
                        {
                            Models.Locations contractLocations = driver.contract?.locations[i];
                            // Each contract location is converted through the GeoLocation
                            // constructor, and the list keeps the source order.
                            GeoLocation driverLocation = new GeoLocation(contractLocations);
                            driverDetails.contract.geoLocations.Add(driverLocation);
                            driverDetails.contract.IsMatchingRates = driver.contract.isMatchingRates;
                        }
                    }
                    // These fields are copied whether or not a contract was present. When it was
                    // not, contract stays null on the result.
                    driverDetails.roadAssistancePhoneNumber = driver?.roadAssistancePhoneNumber;
                    driverDetails.authenticated = driver?.authenticated;
                    driverDetails.sharedAccounts = driver?.sharedAccounts;
                    driverDetails.sharedVehicles = driver?.sharedVehicles;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
            return driverDetails;
        }
    }
}
