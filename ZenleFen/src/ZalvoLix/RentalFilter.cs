/*
 * Builds lists of GeoLocation map entries for rental branches and narrows them to branches that
 * also offer service, fuel or used vehicle sales. Each Combine method fills a list by running
 * FilterRentalLocations, which appends one enriched entry per rental record, alongside calls into
 * the shop or used-vehicle-sales filter, in a fixed order. Each public Filter method starts from
 * an empty list, calls its Combine method, keeps entries whose attached data fit the requested
 * mix, keeps one entry per LocationId and hands the rest to
 * locationFilter.OrderByProximityDistance. The list is threaded through these steps by passing it
 * in and reassigning whatever each step returns. Every list method catches and logs exceptions and
 * returns the list it held at that moment, so a failure gives a partial, unfiltered or unsorted
 * result instead of an exception.
 */
using LogHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Holds no per-call data apart from its three helper filters, so one instance can serve
    /// repeated calls; every result is rebuilt from locationDatabaseMethods on each call.
    /// </summary>
    public class RentalFilter : IRentalFilter
    {
        /// <summary>
        /// Supplies the per-location lookups (rental, coordinates, shop, used vehicle sales, fuel)
        /// and the final proximity ordering used by every Filter method.
        /// </summary>
        private ILocationFilter locationFilter;

        /// <summary>
        /// Adds service and fuel shop entries to a list; used by the service and fuel combinations.
        /// </summary>
        private IShopFilter shopFilter;

        /// <summary>
        /// Adds used-vehicle-sales entries to a list, alone or merged with service or fuel data.
        /// </summary>
        private IUsedVehiclesSalesFilter usedVehiclesSalesFilter;

        private string errorMessage = string.Empty;

        /// <summary>
        /// Creates the concrete helper filters directly, so every RentalFilter works against these
        /// implementations.
        /// </summary>
        public RentalFilter()
        {
            locationFilter = new LocationFilter();
            shopFilter = new ShopFilter();
            usedVehiclesSalesFilter = new UsedVehiclesSalesFilter();
        }

        /// <summary>
        /// Returns rental entries only, ordered by locationFilter.OrderByProximityDistance, with no
        /// check on shop, fuel or sales data.
        /// </summary>
        public List<GeoLocation> FilterRentalLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            var geoLocations = new List<GeoLocation>();

            try
            {
                // The overload below appends into the empty list and returns that same list.
                geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);
                if (geoLocations != null)
                {
                    // If the ordering call throws, the catch below leaves the unsorted list in
                    // place and that list is returned.
                    geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }

            return geoLocations;
        }

        /// <summary>
        /// Appends one GeoLocation per rental record to the caller's list and returns that same
        /// list, so entries already in it stay ahead of the new ones. An exception midway keeps the
        /// entries added so far.
        /// </summary>
        public List<GeoLocation> FilterRentalLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    // Each rental record drives one appended entry; the LocationId of the record
                    // keys every lookup that follows.
                    List<LocationRental> locationRentals = locationFilter.GetAllRentalLocations(locationDatabaseMethods);

                    foreach (LocationRental locationRental in locationRentals)
                    {
                        // A null result leaves the entry without coordinate data but it is still
                        // added.
                        CoordinatesInformation coordinatesInformation = locationFilter.GetLocationDetails(locationRental.LocationId, locationDatabaseMethods);
                        GeoLocation geoLocation = new GeoLocation();
                        // GetLocationInfo returns the object to use from here on, so the variable
                        // is reassigned instead of relying on in-place changes.
                        if (coordinatesInformation != null)
                        {
                            geoLocation = locationFilter.GetLocationInfo(geoLocation, coordinatesInformation);
                        }
                        // Set after the coordinate step so the rental data lands on whichever
                        // object GetLocationInfo returned.
                        geoLocation.LocationRentals = new Rental(locationRental);
                        // Shop, used-vehicle-sales and fuel data are optional; each is attached
                        // only when its lookup finds a record, which is what the later Where
                        // clauses test with their null checks.
                        LocationShop locationShop = locationFilter.GetShopLocation(locationRental.LocationId, locationDatabaseMethods);
                        if (locationShop != null)
                            geoLocation = locationFilter.GetShopLocationInfo(geoLocation, locationShop);

                        // A non-null sales record is what FilterRentalAndUVSLocations and the
                        // other UVS variants require.
                        LocationUsedVehicleSales locationUsedVehicleSales = locationFilter.GetUsedVehicleSalesLocation(locationRental.LocationId, locationDatabaseMethods);
                        if (locationUsedVehicleSales != null)
                            geoLocation = locationFilter.GetUsedVehicleSalesLocationInfo(geoLocation, locationUsedVehicleSales);

                        // Fuel data goes on last, after shop data, so GetFuelLocationInfo sees an
                        // entry already carrying any shop information.
                        LocationFuel locationFuel = locationFilter.GetLocationFuel(locationRental.LocationId, locationDatabaseMethods);
                        if (locationFuel != null)
                            geoLocation = locationFilter.GetFuelLocationInfo(geoLocation, locationFuel);

                        // No check for an existing LocationId here, so repeats are possible once
                        // other filters have also added entries; the Filter methods collapse them
                        // with GroupBy.
                        geoLocations.Add(geoLocation);
                    }
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, so callers cannot tell a partial list from a complete
                    // one.
                    Logging.WriteException(ex);
                }

                // Inside the using block, so the Logging scope is disposed after the list is
                // returned, on both success and failure.
                return geoLocations;
            }
        }

        /// <summary>
        /// Returns rental entries whose shop offers maintenance or road service and fuel, one per
        /// LocationId, ordered by locationFilter.OrderByProximityDistance.
        /// </summary>
        public List<GeoLocation> FilterRentalAndServiceLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    // Rental entries come first, then whatever FilterServiceLocations returns for
                    // them.
                    geoLocations = CombineRentalAndService(geoLocations, locationDatabaseMethods);
                    if (geoLocations != null)
                    {
                        // The shop clause reduces by De Morgan to MaintenanceOnly ||
                        // RoadServiceandFuel: a shop with MaintenanceOnly=false and
                        // RoadServiceandFuel=false fails, while either flag true passes. GroupBy
                        // keeps groups in order of first appearance and FirstOrDefault takes the
                        // earliest entry, so [A1, B, A2] becomes [A1, B]; a group is never empty,
                        // so nothing null is produced.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationShop != null
                                 && (!(!location.LocationShop.MaintenanceOnly
                                       && !location.LocationShop.RoadServiceandFuel)
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();
                        // Only the filtered, deduplicated list is ordered.
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
                    }
                }
                catch (Exception ex)
                {
                    // A throw during filtering or ordering returns the combined list as it stood,
                    // without the shop test or deduplication applied.
                    Logging.WriteException(ex);
                }

                return geoLocations;
            }
        }

        /// <summary>
        /// Runs rentals before service shops; the service filter receives the rental entries
        /// already built.
        /// </summary>
        public List<GeoLocation> CombineRentalAndService(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);

                    // Its returned list replaces the local one, so whatever it returns, including
                    // null, reaches the caller's null check.
                    geoLocations = shopFilter.FilterServiceLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }

        /// <summary>
        /// Keeps rental entries whose shop is FuelServiceOnly or RoadServiceandFuel; a shop with
        /// MaintenanceOnly alone is dropped.
        /// </summary>
        public List<GeoLocation> FilterRentalAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = CombineRentalAndFuel(geoLocations, locationDatabaseMethods);
                    if (geoLocations != null)
                    {
                        // Example: shop flags FuelServiceOnly=false, RoadServiceandFuel=true pass;
                        // both false fail even when MaintenanceOnly is true.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationShop != null
                                 && (location.LocationShop.FuelServiceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();

                        // If ordering throws, the filtered but unsorted list is returned.
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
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
        /// Same order as CombineRentalAndService: rentals first, then the fuel filter over them.
        /// </summary>
        public List<GeoLocation> CombineRentalAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);

                    geoLocations = shopFilter.FilterFuelLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }

        /// <summary>
        /// Keeps rental entries that also carry used-vehicle-sales data; shop data is not tested
        /// here.
        /// </summary>
        public List<GeoLocation> FilterRentalAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    // The result can be null if the used-vehicle-sales filter returns null, which
                    // the check below passes straight to the caller.
                    geoLocations = CombineRentalAndUVS(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // Only two null checks decide membership, so a rental without a sales
                        // record is removed regardless of its shop flags.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationUsedVehicleSales != null
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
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
        /// Rentals first, then FilterUsedVehiclesSalesLocations over them;
        /// CombineRentalAndFuelAndServiceAndUVS reuses this as its first step.
        /// </summary>
        public List<GeoLocation> CombineRentalAndUVS(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);

                    geoLocations = usedVehiclesSalesFilter.FilterUsedVehiclesSalesLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return geoLocations;
            }
        }

        /// <summary>
        /// Requires both a service clause and a fuel clause on the same shop:
        /// RoadServiceandFuel=true satisfies both alone, while MaintenanceOnly needs
        /// FuelServiceOnly as well to pass.
        /// </summary>
        public List<GeoLocation> FilterRentalAndServiceAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {

                    // Unlike the single-service variants, shops are added before rentals here.
                    geoLocations = CombineRentalAndServiceAndFuel(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // Example: MaintenanceOnly=true, FuelServiceOnly=false,
                        // RoadServiceandFuel=false fails the second clause; MaintenanceOnly=true
                        // with FuelServiceOnly=true passes.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationShop != null
                                 && (location.LocationShop.MaintenanceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                 && (location.LocationShop.FuelServiceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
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
        /// Shop entries are gathered first and the rental entries are appended after them, so when
        /// GroupBy later meets two entries with one LocationId, the shop-side entry comes first and
        /// is the one kept.
        /// </summary>
        public List<GeoLocation> CombineRentalAndServiceAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    // first combine the service and the fuel shops
                    geoLocations = shopFilter.CombineServiceAndFuel(geoLocations, locationDatabaseMethods);
                    // combine the rental locations
                    geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }

        /// <summary>
        /// Needs rental data, a shop that is MaintenanceOnly or RoadServiceandFuel, and
        /// used-vehicle-sales data on the same entry.
        /// </summary>
        public List<GeoLocation> FilterRentalAndServiceAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {

                    geoLocations = CombineRentalAndServiceAndUVS(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // An entry from the sales-and-service step that lacks LocationRentals is
                        // dropped even when its LocationId also has a rental entry; only the entry
                        // kept by GroupBy survives.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationShop != null
                                 && (location.LocationShop.MaintenanceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                 && location.LocationUsedVehicleSales != null
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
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
        /// Sales and service entries go in first and rentals are appended after, so the earlier
        /// entries win the per-LocationId selection in the caller.
        /// </summary>
        public List<GeoLocation> CombineRentalAndServiceAndUVS(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    // first combine the service  locations with the used vehicles sales locations
                    geoLocations = usedVehiclesSalesFilter.CombineUVSAndService(geoLocations, locationDatabaseMethods);
                    // combine the rental locations
                    geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }
        
        /// <summary>
        /// Needs rental, shop and sales data, with the shop FuelServiceOnly or RoadServiceandFuel;
        /// MaintenanceOnly alone does not qualify.
        /// </summary>
        public List<GeoLocation> FilterRentalAndFuelAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {

                    geoLocations = CombineRentalAndFuelAndUVS(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // Null checks run before the flag reads, and && short-circuits, so a
                        // missing LocationShop never reaches the flag properties.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationShop != null
                                 && location.LocationUsedVehicleSales != null
                                 && (location.LocationShop.FuelServiceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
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
        /// Fuel and sales entries first, then rentals; the earlier entries are the ones GroupBy
        /// keeps per LocationId.
        /// </summary>
        public List<GeoLocation> CombineRentalAndFuelAndUVS(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                try
                {
                    // first combine the fuel  locations with the used vehicles sales locations
                    geoLocations = usedVehiclesSalesFilter.CombineUVSAndFuel(geoLocations, locationDatabaseMethods);
                    // combine the rental locations
                    geoLocations = FilterRentalLocations(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }

        /// <summary>
        /// Strictest filter: rental, sales and shop data must all be present and the shop must pass
        /// both the service and the fuel clause.
        /// </summary>
        public List<GeoLocation> FilterRentalAndFuelAndServiceAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                List<GeoLocation> geoLocations = new List<GeoLocation>();

                try
                {
                    geoLocations = CombineRentalAndFuelAndServiceAndUVS(geoLocations, locationDatabaseMethods);

                    if (geoLocations != null)
                    {
                        // Example: a rental with sales data and a shop where
                        // RoadServiceandFuel=true passes; the same entry with only
                        // MaintenanceOnly=true fails the fuel clause.
                        geoLocations = geoLocations
                            .Where(location =>
                                (location.LocationRentals != null
                                 && location.LocationShop != null
                                 && (location.LocationShop.MaintenanceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                 && (location.LocationShop.FuelServiceOnly
                                     || location.LocationShop.RoadServiceandFuel
                                 )
                                 && location.LocationUsedVehicleSales != null
                                )
                            )
                            .GroupBy(g => g.LocationId) // this is a pathetic solution
                            .Select(s => s.FirstOrDefault()) // This is to select location rental and shop based on location id this is to avoid duplicate items messing up with ViewModel Map data in Dictionary
                            .ToList();
                        geoLocations = locationFilter.OrderByProximityDistance(geoLocations);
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
        /// Reuses CombineRentalAndUVS, so here rental entries precede the service and fuel shop
        /// entries, the reverse of the other three-way combinations.
        /// </summary>
        public List<GeoLocation> CombineRentalAndFuelAndServiceAndUVS(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods)
        {
            using (Logging l = new Logging(this))
            {
                // A throw in the first call skips CombineServiceAndFuel entirely and returns the
                // list the caller passed in.
                try
                {
                    // first combine the service  locations, the rental locations with the used vehicles sales locations
                    geoLocations = CombineRentalAndUVS(geoLocations, locationDatabaseMethods);
                    // then combine the service and fuel
                    geoLocations = shopFilter.CombineServiceAndFuel(geoLocations, locationDatabaseMethods);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return geoLocations;
            }
        }
    }
}
