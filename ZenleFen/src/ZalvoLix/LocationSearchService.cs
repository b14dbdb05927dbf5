using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LogHelper;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Location search over the location service, the Google geocoder and the local location
    /// cache, plus the vehicles a driver has scanned. Coordinates are passed as strings: latitude,
    /// longitude and, where given, the search radius in miles.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LocationSearchService : ILocationSearchService
    {
        private readonly LocationFilter locationFilter = new LocationFilter();
        private bool disposedValue = false;

        private ILocationDatabaseMethods LocationDatabaseMethods => ViewModelLocator.Locator.LocationDatabaseMethods;

        /// <summary>
        /// The driver's contract locations around the coordinates, with the driver's shared
        /// accounts, scanned vehicles and roadside number. Null when the call fails.
        /// </summary>
        public async Task<DriverDetails> GetGraphqlLocations(string[] coordinates)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    var response = await ApiLocationService.Instance.RetriveGraphqlLocationsUsingPostAsync(CreateLocationsRequest(coordinates));
                    return GetDriverDetails(response?.data?.driver);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// The nearest locations, at most ResourceFile.MaxLocationsToDisplay of them.
        /// </summary>
        public List<GeoLocation> GetMaximumLocations(List<GeoLocation> geoLocationResponse)
        {
            return locationFilter.OrderByProximityDistance(geoLocationResponse);
        }

        /// <summary>
        /// Replaces the cached locations with these ones, with their shop, rental, used-vehicle
        /// and fuel details.
        /// </summary>
        public void AddLocationsToDatabase(List<GeoLocation> locations)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    LocationDatabaseMethods.DeleteCoordinatesInfo();
                    LocationDatabaseMethods.DeleteLocationShopsInfo();
                    LocationDatabaseMethods.DeleteLocationRentalsInfo();
                    LocationDatabaseMethods.DeleteLocationUsedVehiclesInfo();
                    LocationDatabaseMethods.DeleteLocationFuelsInfo();

                    if (locations == null)
                        return;

                    LocationDatabaseMethods.SaveCoordinatesInfo(
                        locations.Select(location => new CoordinatesInformation(location)).ToList(),
                        locations.Where(location => location.LocationShop != null).Select(location => new LocationShop(location)).ToList(),
                        locations.Where(location => location.LocationRentals != null).Select(location => new LocationRental(location)).ToList(),
                        locations.Where(location => location.LocationUsedVehicleSales != null).Select(location => new LocationUsedVehicleSales(location)).ToList(),
                        locations.Where(location => location.Fuel != null).Select(location => new LocationFuel(location)).ToList());
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// Every cached location with its details.
        /// </summary>
        public List<GeoLocation> GetAllGeoLocationsFromDB()
        {
            using (Logging log = new Logging(this))
            {
                var geoLocations = new List<GeoLocation>();
                try
                {
                    foreach (var coordinates in LocationDatabaseMethods.GetCoordinatesList())
                    {
                        var geoLocation = new GeoLocation(coordinates);
                        geoLocation = locationFilter.GetShopLocationInfo(geoLocation, LocationDatabaseMethods.LocationShopInfo(coordinates.LocationId));
                        geoLocation = locationFilter.GetRentalLocationInfo(geoLocation, LocationDatabaseMethods.LocationRentalsInfo(coordinates.LocationId));
                        geoLocation = locationFilter.GetUsedVehicleSalesLocationInfo(geoLocation, LocationDatabaseMethods.LocationUsedVehicleSalesInfo(coordinates.LocationId));
                        geoLocation = locationFilter.GetFuelLocationInfo(geoLocation, LocationDatabaseMethods.LocationFuelInfo(coordinates.LocationId));
                        geoLocations.Add(geoLocation);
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
        /// Latitude and longitude of a place name or address; empty when nothing is found.
        /// </summary>
        public async Task<List<double>> GetLocationCoordinates(string locationName)
        {
            return await ApiLocationService.Instance.RetreiveCoordinatesUsingGetAsync(locationName);
        }

        /// <summary>
        /// The nearest cached locations, at most ResourceFile.MaxLocationsToDisplay of them.
        /// </summary>
        public List<GeoLocation> GetLimitedGeoLocationsFromDB()
        {
            return GetMaximumLocations(GetAllGeoLocationsFromDB());
        }

        /// <summary>
        /// The map radius, in miles, that shows all the locations: the distance of the farthest
        /// one from the searched point.
        /// </summary>
        public double GetMapAltitudeFromLocations(List<GeoLocation> locations)
        {
            return locations?.Count > 0 ? locations.Max(location => location.ProximityDistance) : 0;
        }

        public List<GeoLocation> GetAllIsCaptiveGeoLocations(List<GeoLocation> locations)
        {
            return locations?.Where(location => location.IsCaptive).ToList() ?? new List<GeoLocation>();
        }

        /// <summary>
        /// The locations with a service shop.
        /// </summary>
        public List<GeoLocation> FilterServiceLocations(List<GeoLocation> geolocationlist)
        {
            return geolocationlist?.Where(location => location.LocationShop != null).ToList() ?? new List<GeoLocation>();
        }

        /// <summary>
        /// True when at least one location lies within the radius (miles) of the searched point.
        /// </summary>
        public bool IsLocationsAvailable(List<GeoLocation> locations, double radius)
        {
            return locations?.Any(location => location.ProximityDistance <= radius) == true;
        }

        /// <summary>
        /// The roadside assistance phone number for the coordinates; null when the call fails.
        /// </summary>
        public async Task<string> GetRoadsideAssistance(string[] coordinates)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    var response = await ApiLocationService.Instance.RetriveGraphqlLocationsUsingPostAsync(CreateLocationsRequest(coordinates));
                    return response?.data?.driver?.roadAssistancePhoneNumber;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// The name of the state the coordinates lie in.
        /// </summary>
        public async Task<string> GetCurrentLocationStateName(double latitudes, double longtudes)
        {
            var stateAndCountry = await ApiLocationService.Instance.RetreiveStateNameUsingGetAsync(latitudes, longtudes);
            return stateAndCountry?.Item1;
        }

        /// <summary>
        /// The state (Item1) and country (Item2) names of the coordinates.
        /// </summary>
        public async Task<Tuple<string, string>> GetCurrentLocationCountryName(double latitudes, double longtudes)
        {
            return await ApiLocationService.Instance.RetreiveStateNameUsingGetAsync(latitudes, longtudes);
        }

        /// <summary>
        /// The numbers of the vehicles linked to the signed-in driver.
        /// </summary>
        public async Task<List<string>> GetScannedVehicleDetails()
        {
            var driver = await PostScanRequest(ResourceFile.GetScannedVehiclesQuery, null);
            return GetVehicleNumbers(driver);
        }

        /// <summary>
        /// Links the scanned vehicles to the signed-in driver and returns the numbers now linked.
        /// </summary>
        public async Task<List<string>> ScannedVehicle(List<string> vehicleNumber)
        {
            var driver = await PostScanRequest(ResourceFile.ScanVehiclesQuery, vehicleNumber);
            return GetVehicleNumbers(driver);
        }

        /// <summary>
        /// The vehicles linked to the signed-in driver, for a roadside case or an inspection;
        /// empty when there are none or the call fails.
        /// </summary>
        public async Task<List<ScannedVehicleInformation>> ScannedVehiclesForRoadSideAssistanceCaseCreations()
        {
            var driver = await PostScanRequest(ResourceFile.GetScannedVehiclesQuery, null);
            return driver?.scannedVehicles?.Where(scanned => scanned?.vehicle != null).Select(scanned => new ScannedVehicleInformation
            {
                number = scanned.vehicle.number,
                vehicleNumber = scanned.vehicle.vehicleNumber ?? scanned.vehicle.number,
                vin = scanned.vehicle.vin,
                accountNumber = scanned.vehicle.accountNumber,
                vehicleTypeName = scanned.vehicle.vehicleTypeName
            }).ToList() ?? new List<ScannedVehicleInformation>();
        }

        /// <summary>
        /// The service location near the coordinates where a vehicle can be checked in. The
        /// result never is null; its LocationCode is empty when there is no such location.
        /// </summary>
        public async Task<CheckInLocation> GetCheckinAvailableLocation(string[] coordinates)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    var request = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Locations, ResourceFile.GetCheckInLocationQuery, coordinates: coordinates);
                    var location = await ApiLocationService.Instance.GraphQLRequestAvailableCheckInLocationPostAsync(request, true);
                    return new CheckInLocation
                    {
                        AvailableCheckInLocation = location,
                        LocationCode = location?.LocationSummary?.LocationCode
                    };
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return new CheckInLocation();
                }
            }
        }

        public async Task<Locations> GetLocationByCode(string locationCode)
        {
            return await ApiLocationService.Instance.RetrieveLocationByCodeUsingGetAsync(locationCode);
        }

        /// <summary>
        /// Every cached location.
        /// </summary>
        public List<CoordinatesInformation> GetAllLocations()
        {
            return LocationDatabaseMethods.GetCoordinatesList();
        }

        /// <summary>
        /// The location with the id, or null.
        /// </summary>
        public CoordinatesInformation GetLocationDetails(List<CoordinatesInformation> locations, int locationId)
        {
            return locations?.FirstOrDefault(location => location.LocationId == locationId);
        }

        private string CreateLocationsRequest(string[] coordinates)
        {
            // The third coordinate, when given, is the search radius in miles.
            var radius = coordinates.Length > 2 ? coordinates[2] : string.Empty;
            return APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Locations, ResourceFile.GetLocationsQuery.Replace("{0}", radius), coordinates: coordinates);
        }

        private async Task<Driver> PostScanRequest(string query, List<string> vehicleNumbers)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    var request = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Scan, query, scannedVehicleNumber: vehicleNumbers);
                    var response = await ApiLocationService.Instance.RetriveGraphqlLocationsUsingPostAsync(request);
                    return response?.data?.driver;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
            }
        }

        private List<string> GetVehicleNumbers(Driver driver)
        {
            return driver?.scannedVehicles?.Where(scanned => scanned?.vehicle != null).Select(scanned => scanned.vehicle.number).ToList();
        }

        private DriverDetails GetDriverDetails(Driver driver)
        {
            if (driver == null)
                return null;

            var driverDetails = new DriverDetails
            {
                roadAssistancePhoneNumber = driver.roadAssistancePhoneNumber,
                authenticated = driver.authenticated,
                sharedAccounts = driver.sharedAccounts,
                sharedVehicles = driver.sharedVehicles,
                scannedVehicles = driver.scannedVehicles
            };
            if (driver.contract != null)
            {
                driverDetails.contract = new ContractDetails
                {
                    IsMatchingRates = driver.contract.isMatchingRates,
                    geoLocations = driver.contract.locations?.Select(location => new GeoLocation(location)).ToList() ?? new List<GeoLocation>()
                };
            }
            return driverDetails;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
