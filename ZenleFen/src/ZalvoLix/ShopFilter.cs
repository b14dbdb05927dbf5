/*
 * Builds lists of GeoLocation records for shop locations that offer maintenance service, fuel, or
 * both. Every lookup goes through the ILocationDatabaseMethods passed to each call and the private
 * location filter. The two-argument Filter methods append one enriched GeoLocation per matching
 * shop to the caller's list and return that same list, which lets CombineServiceAndFuel run the
 * fuel pass and then the service pass into one list. The one-argument Filter methods start from an
 * empty list, run those passes and sort by proximity; the combined one also drops entries failing
 * either flag test and keeps one entry per LocationId. Every method logs and swallows exceptions,
 * returning whatever list it holds at that point.
 */
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using LogHelper;

namespace ZenleFen.ZalvoLix
{
	public class ShopFilter : IShopFilter
	{
		/// <summary>
		/// Created in the constructor and used for every database lookup and for proximity ordering
		/// in this class.
		/// </summary>
		private ILocationFilter locationFilter;
		private string errorMessage = string.Empty;

		public ShopFilter() {
			locationFilter = new LocationFilter();
		}

		#region Service Only
		/// <summary>
		/// Returns the shops marked for service: the predicate reduces to MaintenanceOnly ||
		/// RoadServiceandFuel, so a shop with only FuelServiceOnly set is excluded. If the lookup
		/// or the query throws, the exception is logged and the empty list created at the start is
		/// returned, because the assignment happens only after ToList completes.
		/// </summary>
		public List<LocationShop> GetAllServiceLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<LocationShop> locationShops = new List<LocationShop>();
                try
                {
                    if (locationShops != null)
                    {
                        locationShops = locationFilter.GetAllShopLocations(locationDatabaseMethods).Where(s => !(!s.MaintenanceOnly && !s.RoadServiceandFuel) || s.RoadServiceandFuel).ToList();
                    }
                    else
                    {
                        locationShops = new List<LocationShop>();
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
                return locationShops;
            }
		}

		/// <summary>
		/// Entry point for the service-only list: the service pass fills a fresh list, then the
		/// result is reordered by proximity distance. On an exception the list is returned as it
		/// stood, possibly unsorted.
		/// </summary>
		public List<GeoLocation> FilterServiceLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = FilterServiceLocations(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }

                return geoLocations;
            }
		}

		/// <summary>
		/// Appends to geoLocations and returns the same list, so passes can be chained; entries
		/// already in the list are left untouched. If an exception occurs partway through, the
		/// shops processed before the failure stay in the list.
		/// </summary>
		public List<GeoLocation> FilterServiceLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    List<LocationShop> locationShops = GetAllServiceLocations(locationDatabaseMethods);

                    // Walks the shop list from last to first, so entries are appended in reverse
                    // of the order GetAllServiceLocations returned; callers that need an order
                    // sort afterwards.
                    for (int i = locationShops.Count - 1; i >= 0; i--)
                    {
                        LocationShop locationShop = locationShops[i];
                        CoordinatesInformation coordinatesInformation = locationFilter.GetLocationDetails(locationShop.LocationId, locationDatabaseMethods);

                        // Starts from an empty GeoLocation so a shop without coordinate details is
                        // still added, just without the fields GetLocationInfo would fill.
                        GeoLocation geoLocation = new GeoLocation();
                        if (coordinatesInformation != null)
                        {
                            geoLocation = locationFilter.GetLocationInfo(geoLocation, coordinatesInformation);
                        }

                        LocationRental locationRental = locationFilter.GetRentalLocation(locationShop.LocationId, locationDatabaseMethods);
                        if (locationRental != null)
                        {
                            geoLocation = locationFilter.GetRentalLocationInfo(geoLocation, locationRental);
                        }

                        // Set for every shop processed here, which the combined filters rely on
                        // when they read LocationShop flags.
                        geoLocation.LocationShop = new Shop(locationShop);


                        LocationUsedVehicleSales locationUsedVehicleSales = locationFilter.GetUsedVehicleSalesLocation(locationShop.LocationId, locationDatabaseMethods);
                        if (locationUsedVehicleSales != null)
                            geoLocation = locationFilter.GetUsedVehicleSalesLocationInfo(geoLocation, locationUsedVehicleSales);

                        // Fuel details are looked up only when a rental record exists, and by the
                        // rental's LocationId rather than the shop's; a shop with no rental record
                        // gets no fuel info in this pass.
                        if (locationRental != null)
                        {
                            LocationFuel locationFuel = locationFilter.GetLocationFuel(locationRental.LocationId, locationDatabaseMethods);
                            if (locationFuel != null)
                                geoLocation = locationFilter.GetFuelLocationInfo(geoLocation, locationFuel);
                        }

                        geoLocations.Add(geoLocation);
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }

                return geoLocations;
            }
		}
		#endregion

		#region Fuel Only
		/// <summary>
		/// Returns shops marked for fuel: the predicate reduces to FuelServiceOnly ||
		/// RoadServiceandFuel. On failure it logs and returns the empty list, as
		/// GetAllServiceLocations does.
		/// </summary>
		public List<LocationShop> GetAllFuelLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<LocationShop> locationShops = new List<LocationShop>();
                try
                {
                    if (locationShops != null)
                    {
                        locationShops = locationFilter.GetAllShopLocations(locationDatabaseMethods).Where(s => !(!s.FuelServiceOnly && !s.RoadServiceandFuel) || s.RoadServiceandFuel).ToList();
                    }
                    else
                    {
                        locationShops = new List<LocationShop>();
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
                return locationShops;
            }
		}

		/// <summary>
		/// Fuel-only counterpart of the one-argument FilterServiceLocations: fills a fresh list
		/// with the fuel pass and orders it by proximity.
		/// </summary>
		public List<GeoLocation> FilterFuelLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = FilterFuelLocations(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }

                return geoLocations;
            }
		}

		/// <summary>
		/// Same enrichment steps as the service pass, appending to the caller's list in reverse
		/// shop order. The difference is that fuel details are fetched by the shop's own LocationId
		/// whether or not a rental record exists.
		/// </summary>
		public List<GeoLocation> FilterFuelLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    List<LocationShop> locationShops = GetAllFuelLocations(locationDatabaseMethods);

                    for (int i = locationShops.Count - 1; i >= 0; i--)
                    {
                        LocationShop locationShop = locationShops[i];
                        CoordinatesInformation coordinatesInformation = locationFilter.GetLocationDetails(locationShop.LocationId, locationDatabaseMethods);

                        GeoLocation geoLocation = new GeoLocation();
                        if (coordinatesInformation != null)
                        {
                            geoLocation = locationFilter.GetLocationInfo(geoLocation, coordinatesInformation);
                        }

                        LocationRental locationRental = locationFilter.GetRentalLocation(locationShop.LocationId, locationDatabaseMethods);
                        if (locationRental != null)
                        {
                            geoLocation = locationFilter.GetRentalLocationInfo(geoLocation, locationRental);
                        }

                        geoLocation.LocationShop = new Shop(locationShop);

                        LocationUsedVehicleSales locationUsedVehicleSales = locationFilter.GetUsedVehicleSalesLocation(locationShop.LocationId, locationDatabaseMethods);
                        if (locationUsedVehicleSales != null)
                            geoLocation = locationFilter.GetUsedVehicleSalesLocationInfo(geoLocation, locationUsedVehicleSales);

                        LocationFuel locationFuel = locationFilter.GetLocationFuel(locationShop.LocationId, locationDatabaseMethods);
                        if (locationFuel != null)
                            geoLocation = locationFilter.GetFuelLocationInfo(geoLocation, locationFuel);

                        geoLocations.Add(geoLocation);
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }

                return geoLocations;
            }
		}
		#endregion

		#region Service And Fuel
		/// <summary>
		/// Runs both passes into one list, then keeps entries whose shop is marked for fuel
		/// (FuelServiceOnly or RoadServiceandFuel) and for service (MaintenanceOnly or
		/// RoadServiceandFuel). It then collapses duplicates and sorts by proximity.
		/// </summary>
		public List<GeoLocation> FilterServiceAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = CombineServiceAndFuel(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // A RoadServiceandFuel shop is added by both passes, so it appears twice;
                        // GroupBy on LocationId keeps the first, which is the fuel-pass entry
                        // because that pass ran first. Example: a shop with only FuelServiceOnly
                        // set is added once and then dropped by the service test, while one with
                        // FuelServiceOnly and MaintenanceOnly set is added twice and kept once.
                        geoLocations = geoLocations
                                            .Where(location => location.LocationShop != null && (location.LocationShop.FuelServiceOnly || location.LocationShop.RoadServiceandFuel) && (!(!location.LocationShop.MaintenanceOnly && !location.LocationShop.RoadServiceandFuel) || location.LocationShop.RoadServiceandFuel))
                                            .GroupBy(g => g.LocationId)
                                            .Select(s => s.FirstOrDefault())
                                            .ToList();

                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }

                return geoLocations;
            }
		}

		/// <summary>
		/// The order matters: fuel entries are appended before service entries, which decides which
		/// duplicate the GroupBy in FilterServiceAndFuelLocations keeps. If the fuel pass throws
		/// internally, it logs the exception and still returns the list, so the service pass runs.
		/// </summary>
		public List<GeoLocation> CombineServiceAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    geoLocations = FilterFuelLocations(geoLocations, locationDatabaseMethods);
                    geoLocations = FilterServiceLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }
                return geoLocations;
            }
		}
		#endregion
	}
}
