namespace ZenleFen.ZalvoLix
{
    using LogHelper;
    using ZenleFen.DBModels;
    using ZenleFen.DBServices;
    using ZenleFen.Models;
    using ZenleFen.Resources;
    using ZenleFen.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Location Filter
    /// </summary>
    /// <seealso cref="ZenleFen.ZalvoLix.ILocationFilter" />
    [ExcludeFromCodeCoverage]
    public class LocationFilter : ILocationFilter
    {
        #region Fields

        /// <summary>
        /// The error message
        /// </summary>
        private string errorMessage = string.Empty;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationFilter"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public LocationFilter()
        {
        }

        #region Memebers

        /// <summary>
        /// Gets the rental locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Location rentals list
        /// </returns>
        [ExcludeFromCodeCoverage]
        public List<LocationRental> GetAllRentalLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            // Returns the database list as is, with no filtering, sorting or null handling.
            List<LocationRental> result = locationDatabaseMethods.GetLocationRentalList();
            return result;
        }

        /// <summary>
        /// Gets all shop locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Locations Shop List
        /// </returns>
        [ExcludeFromCodeCoverage]
        public List<LocationShop> GetAllShopLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            List<LocationShop> result = locationDatabaseMethods.GetLocationShopList();
            return result;
        }

        /// <summary>
        /// Gets all used vehicles sales locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// WHO Location Used Vehicle Sales List
        /// </returns>
        [ExcludeFromCodeCoverage]
        public List<LocationUsedVehicleSales> GetAllUsedVehiclesSalesLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            List<LocationUsedVehicleSales> result = locationDatabaseMethods.GetLocationUsedVehiclesSalesList();
            return result;
        }

        /// <summary>
        /// Gets the location details.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Coordinates Information
        /// </returns>
        [ExcludeFromCodeCoverage]
        public CoordinatesInformation GetLocationDetails(int locationId, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // A database exception returns null here, unlike the shop, used vehicle sales and
                // rental lookups, which return an empty object.
                CoordinatesInformation result = new CoordinatesInformation();
                try
                {
                    result = locationDatabaseMethods.GetCoordinatesInfo(locationId);
                }
                catch (Exception ex)
                {
                    result = null;
                    Logging.WriteException(ex);
                }
                return result;
            }
        }


        /// <summary>
        /// Gets the shop location.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Location SHop Info
        /// </returns>
        [ExcludeFromCodeCoverage]
        public LocationShop GetShopLocation(int locationId, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // If the lookup throws, the empty LocationShop created here is returned, so
                // callers get a non-null object with default values.
                LocationShop result = new LocationShop();
                try
                {
                    result = locationDatabaseMethods.LocationShopInfo(locationId);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Logging.WriteException(ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the used vehicle sales location.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Location Used Vehicle Sales Info
        /// </returns>
        [ExcludeFromCodeCoverage]
        public LocationUsedVehicleSales GetUsedVehicleSalesLocation(int locationId, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // On an exception the empty object is returned, not null.
                LocationUsedVehicleSales result = new LocationUsedVehicleSales();
                try
                {
                    result = locationDatabaseMethods.LocationUsedVehicleSalesInfo(locationId);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return result;
            }
        }


        /// <summary>
        /// Gets the rental location.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// The location rental 
        /// </returns>
        [ExcludeFromCodeCoverage]
        public LocationRental GetRentalLocation(int locationId, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // On an exception the empty object is returned, not null.
                LocationRental result = new LocationRental();
                try
                {
                    result = locationDatabaseMethods.LocationRentalsInfo(locationId);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the rental location information.
        /// </summary>
        /// <param name="geoLocation">The geo location.</param>
        /// <param name="locationRental">The location rental.</param>
        /// <returns>
        /// Location rentals
        /// </returns>
        public GeoLocation GetRentalLocationInfo(GeoLocation geoLocation, LocationRental locationRental)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    // Fills in the caller's object in place and returns the same reference. If
                    // either argument is null, the input is returned unchanged.
                    if (locationRental != null && geoLocation != null)
                    {
                        geoLocation.LocationRentals = new Rental(locationRental);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocation;
            }
        }

        /// <summary>
        /// Gets the location information.
        /// </summary>
        /// <param name="geoLocation">The geo location.</param>
        /// <param name="location">The location.</param>
        /// <returns>
        /// List of Geolocation data
        /// </returns>
        public GeoLocation GetLocationInfo(GeoLocation geoLocation, CoordinatesInformation location)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    // Unlike the other Get...Info methods, this builds a new GeoLocation from the
                    // coordinates, so the caller's object is not changed and must be replaced by
                    // the return value.
                    if (location != null && geoLocation != null)
                    {
                        geoLocation = new GeoLocation(location);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocation;
            }
        }


        /// <summary>
        /// Gets the shop location information.
        /// </summary>
        /// <param name="geoLocation">The geo location.</param>
        /// <param name="locationShop">The location shop.</param>
        /// <returns>
        /// Location shop Info
        /// </returns>
        public GeoLocation GetShopLocationInfo(GeoLocation geoLocation, LocationShop locationShop)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    if (locationShop != null && geoLocation != null)
                    {
                        // Sets only the shop part of the existing object, leaving any rental, used
                        // vehicle sales or fuel data already set.
                        geoLocation.LocationShop = new Shop(locationShop);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocation;
            }
        }

        /// <summary>
        /// Gets the used vehicle sales location information.
        /// </summary>
        /// <param name="geoLocation">The geo location.</param>
        /// <param name="locationUsedVehicleSales">The location used vehicle sales.</param>
        /// <returns>
        /// Location Used Vehicles Sales Info
        /// </returns>
        public GeoLocation GetUsedVehicleSalesLocationInfo(GeoLocation geoLocation, LocationUsedVehicleSales locationUsedVehicleSales)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    if (locationUsedVehicleSales != null && geoLocation != null)
                    {
                        // Sets only the used vehicle sales part in place and returns the same
                        // object.
                        geoLocation.LocationUsedVehicleSales = new UsedVehicleSales(locationUsedVehicleSales);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocation;
            }
        }

        /// <summary>
        /// Gets the limited geo locations.
        /// </summary>
        /// <param name="geoLocations">The geo locations.</param>
        /// <returns>
        /// Max Location to Display
        /// </returns>
        public List<GeoLocation> GetLimitedGeoLocations(List<GeoLocation> geoLocations)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    if (geoLocations != null)
                    {
                        // The limit is read from the resource string on each call. If the string
                        // does not parse, the exception is caught and the list comes back
                        // unlimited. With a limit of 10 and 25 entries, the first 10 are kept, and
                        // a shorter list is returned whole.
                        geoLocations = geoLocations.Take(Convert.ToInt32(ResourceFile.MaxLocationsToDisplay)).ToList();
                    }
                    else
                    {
                        // A null input becomes an empty list, so callers never receive null from a
                        // non-null path.
                        geoLocations = new List<GeoLocation>();
                    }

                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }

        /// <summary>
        /// Orders the by proximity distance.
        /// </summary>
        /// <param name="geoLocations">The geo locations.</param>
        /// <returns>
        /// Count of geolocation
        /// </returns>
        public List<GeoLocation> OrderByProximityDistance(List<GeoLocation> geoLocations)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    if (geoLocations != null)
                    {
                        // Sorting comes before the limit, so the nearest locations survive the
                        // cut. OrderBy keeps the original order for equal distances.
                        geoLocations = geoLocations.OrderBy(order => order.ProximityDistance).ToList();                                                
                        geoLocations = GetLimitedGeoLocations(geoLocations);
                    }
                    else
                    {
                        geoLocations = new List<GeoLocation>();
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }
        
        /// <summary>
        /// Gets the rental locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Locations Fuel List
        /// </returns>
        [ExcludeFromCodeCoverage]
        public List<LocationFuel> GetAllFuelLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            // Returns the database list directly, so a null from the database reaches the caller.
            List<LocationFuel> result = locationDatabaseMethods.GetLocationFuelList();
            return result;
        }

        /// <summary>
        /// Gets the fuel location.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <param name="locationDatabaseMethods">The location database methods.</param>
        /// <returns>
        /// Fuel Location Info
        /// </returns>
        [ExcludeFromCodeCoverage]
        public LocationFuel GetLocationFuel(int locationId, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                LocationFuel result = new LocationFuel();
                try
                {
                    result = locationDatabaseMethods.LocationFuelInfo(locationId);
                    
                }
                catch (Exception ex)
                {
                    // Like the coordinates lookup, a failure returns null rather than an empty
                    // object.
                    result = null;
                    Logging.WriteException(ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the fuel location information.
        /// </summary>
        /// <param name="geoLocation">The geo location.</param>
        /// <param name="locationFuel">The location fuel.</param>
        /// <returns>
        /// Fuel Location Info
        /// </returns>
        public GeoLocation GetFuelLocationInfo(GeoLocation geoLocation, LocationFuel locationFuel)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    if (locationFuel != null && geoLocation != null)
                    {
                        // Sets only the fuel part in place, and null arguments leave the input
                        // untouched.
                        geoLocation.Fuel = new Fuel(locationFuel);
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocation;
            }
        }


        #endregion
    }
}
