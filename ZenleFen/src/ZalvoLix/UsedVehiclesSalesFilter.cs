/*
 * Builds GeoLocation lists for used-vehicle sales locations, alone or combined with the service,
 * fuel, or service-and-fuel passes of a ShopFilter. The two-argument methods append to the
 * caller's list and return it. The used-vehicle pass always runs first and the shop passes append
 * after it, so a location present in several sets appears several times. The combined one-argument
 * methods start with an empty list, run the passes, and keep only entries that have both
 * used-vehicle and shop data with the required shop flags. They then keep the first entry per
 * LocationId and order by proximity; exceptions are logged and swallowed.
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
	public class UsedVehiclesSalesFilter : IUsedVehiclesSalesFilter
	{
		/// <summary>
		/// Both collaborators are created in the constructor; shopFilter supplies the service and
		/// fuel passes that append after the used-vehicle pass.
		/// </summary>
		private ILocationFilter locationFilter;
		private IShopFilter shopFilter;
		private string errorMessage = string.Empty;

		public UsedVehiclesSalesFilter() {
			locationFilter = new LocationFilter();
			shopFilter = new ShopFilter();
		}

		#region UVS Only
		/// <summary>
		/// Used-vehicle-only entry: it applies no flag filtering or de-duplication, only proximity
		/// ordering of the list the pass builds.
		/// </summary>
		public List<GeoLocation> FilterUsedVehiclesSalesLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = FilterUsedVehiclesSalesLocations(geoLocations, locationDatabaseMethods);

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
		/// Iterates every used-vehicle sales record in source order and appends one GeoLocation for
		/// each. Each entry is enriched with coordinates, rental, shop, sales and fuel details
		/// wherever a lookup returns non-null, and every lookup uses the sales record's LocationId.
		/// </summary>
		public List<GeoLocation> FilterUsedVehiclesSalesLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    List<LocationUsedVehicleSales> locationUsedVehicleSales = locationFilter.GetAllUsedVehiclesSalesLocations(locationDatabaseMethods);

                    foreach (LocationUsedVehicleSales locationUsedVehicle in locationUsedVehicleSales)
                    {
                        CoordinatesInformation coordinatesInformation = locationFilter.GetLocationDetails(locationUsedVehicle.LocationId, locationDatabaseMethods);

                        GeoLocation geoLocation = new GeoLocation();
                        if (coordinatesInformation != null)
                        {
                            geoLocation = locationFilter.GetLocationInfo(geoLocation, coordinatesInformation);
                        }

                        LocationRental locationRental = locationFilter.GetRentalLocation(locationUsedVehicle.LocationId, locationDatabaseMethods);
                        if (locationRental != null)
                        {
                            geoLocation = locationFilter.GetRentalLocationInfo(geoLocation, locationRental);
                        }

                        // LocationShop is not assigned directly here, so whether it is set depends
                        // on GetShopLocationInfo; the combined filters drop entries whose
                        // LocationShop is null.
                        LocationShop locationShop = locationFilter.GetShopLocation(locationUsedVehicle.LocationId, locationDatabaseMethods);
                        if (locationShop != null)
                            geoLocation = locationFilter.GetShopLocationInfo(geoLocation, locationShop);

                        // The sales record is fetched again by id, and the enrichment uses
                        // whatever this lookup returns rather than the loop variable.
                        LocationUsedVehicleSales locationUsedVehicleSale = locationFilter.GetUsedVehicleSalesLocation(locationUsedVehicle.LocationId, locationDatabaseMethods);
                        if (locationUsedVehicleSale != null)
                            geoLocation = locationFilter.GetUsedVehicleSalesLocationInfo(geoLocation, locationUsedVehicleSale);

                        LocationFuel locationFuel = locationFilter.GetLocationFuel(locationUsedVehicle.LocationId, locationDatabaseMethods);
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

		#region UVS And Service
		/// <summary>
		/// Keeps entries that carry used-vehicle sales data and a shop marked for service
		/// (MaintenanceOnly or RoadServiceandFuel), one per LocationId, sorted by proximity.
		/// </summary>
		public List<GeoLocation> FilterUVSAndServiceLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = CombineUVSAndService(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // A location in both sets has its used-vehicle entry first and its service
                        // entry after it; GroupBy keeps the first one that survives the Where.
                        // Example: if the used-vehicle entry lacks shop data, it is filtered out.
                        // The service entry then survives only if LocationUsedVehicleSales is set,
                        // which depends on the GetUsedVehicleSalesLocationInfo call in the service
                        // pass.
                        geoLocations = geoLocations
                                            .Where(location => location.LocationUsedVehicleSales != null && location.LocationShop != null && (!(!location.LocationShop.MaintenanceOnly && !location.LocationShop.RoadServiceandFuel) || location.LocationShop.RoadServiceandFuel))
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
		/// Used-vehicle pass first, then the ShopFilter service pass appends to the same list; the
		/// service pass still runs if the first pass logs an exception.
		/// </summary>
		public List<GeoLocation> CombineUVSAndService(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    geoLocations = FilterUsedVehiclesSalesLocations(geoLocations, locationDatabaseMethods);
                    geoLocations = shopFilter.FilterServiceLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }


                return geoLocations;
            }
		}
		#endregion

		#region UVS And Fuel
		/// <summary>
		/// Keeps entries with used-vehicle sales data and a shop marked for fuel, one per
		/// LocationId, sorted by proximity.
		/// </summary>
		public List<GeoLocation> FilterUVSAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = CombineUVSAndFuel(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // The fuel test is FuelServiceOnly || RoadServiceandFuel, and entries
                        // still need both used-vehicle and shop data; as elsewhere, the
                        // used-vehicle entry wins a duplicate when it passes.
                        geoLocations = geoLocations
                                            .Where(location => location.LocationUsedVehicleSales != null && location.LocationShop != null && (location.LocationShop.FuelServiceOnly || location.LocationShop.RoadServiceandFuel))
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
		/// Same shape as CombineUVSAndService, with the ShopFilter fuel pass in place of the
		/// service pass.
		/// </summary>
		public List<GeoLocation> CombineUVSAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    geoLocations = FilterUsedVehiclesSalesLocations(geoLocations, locationDatabaseMethods);
                    geoLocations = shopFilter.FilterFuelLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                }

                return geoLocations;
            }
		}
		#endregion

		#region UVS And Fuel And Service
		/// <summary>
		/// Requires used-vehicle data plus a shop marked for both service and fuel. The list comes
		/// from three passes, so one location can appear up to three times before GroupBy keeps the
		/// first surviving entry.
		/// </summary>
		public List<GeoLocation> FilterUVSAndFuelAndServiceLocations(ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = CombineUVSAndFuelAndService(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // Example: a shop with MaintenanceOnly and FuelServiceOnly both true
                        // passes both tests, as does one with only RoadServiceandFuel, while a
                        // shop with only MaintenanceOnly fails the fuel test.
                        geoLocations = geoLocations
                                            .Where(location => location.LocationUsedVehicleSales != null && location.LocationShop != null && (location.LocationShop.MaintenanceOnly || location.LocationShop.RoadServiceandFuel || location.LocationShop.RoadServiceandFuel) && (location.LocationShop.FuelServiceOnly || location.LocationShop.RoadServiceandFuel))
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
		/// The passes run in this order: used-vehicle, then fuel, then service (through
		/// CombineServiceAndFuel), all appended to one list.
		/// </summary>
		public List<GeoLocation> CombineUVSAndFuelAndService(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods) {
            using (new Logging(this))
            {
                try
                {
                    geoLocations = FilterUsedVehiclesSalesLocations(geoLocations, locationDatabaseMethods);
                    geoLocations = shopFilter.CombineServiceAndFuel(geoLocations, locationDatabaseMethods);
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
