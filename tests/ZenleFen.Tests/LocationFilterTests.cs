/*
 * Checks each map location filter against an in-memory cache of seven branches. The Filters table
 * maps a name to one filter call. The theory runs that call on a fresh Branches cache and compares
 * the kept ids, in order, to the expected list. It also compares each kept entry's distance to the
 * Distance table. Branches implements only the read methods; every write method throws, so a
 * filter that writes to the cache fails its case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using ZenleFen.ZalvoLix;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>The map's location filters: which cached branches each keeps, nearest first, one entry a branch.</summary>
    public class LocationFilterTests
    {
        // Branch id: distance, then what it has. 1 rental; 2 maintenance shop; 3 fuel shop + rental;
        // 4 road-service-and-fuel shop + rental + used trucks; 5 used trucks; 6 road-service-only shop + rental;
        // 7 maintenance-and-fuel shop + used trucks. Nearest first: 4 6 2 7 1 5 3.
        static readonly Dictionary<int, double> Distance = new Dictionary<int, double> { [1] = 5, [2] = 3, [3] = 7, [4] = 1, [5] = 6, [6] = 2, [7] = 4 };

        /// <summary>
        /// Each entry makes a new filter object for its call.
        /// </summary>
        static readonly Dictionary<string, Func<ILocationDatabaseMethods, List<GeoLocation>>> Filters =
            new Dictionary<string, Func<ILocationDatabaseMethods, List<GeoLocation>>>
            {
                ["rental"] = db => new RentalFilter().FilterRentalLocations(db),
                ["service"] = db => new ShopFilter().FilterServiceLocations(db),
                ["fuel"] = db => new ShopFilter().FilterFuelLocations(db),
                ["used trucks"] = db => new UsedVehiclesSalesFilter().FilterUsedVehiclesSalesLocations(db),
                ["rental+service"] = db => new RentalFilter().FilterRentalAndServiceLocations(db),
                ["rental+fuel"] = db => new RentalFilter().FilterRentalAndFuelLocations(db),
                ["rental+used trucks"] = db => new RentalFilter().FilterRentalAndUVSLocations(db),
                ["service+fuel"] = db => new ShopFilter().FilterServiceAndFuelLocations(db),
                ["used trucks+service"] = db => new UsedVehiclesSalesFilter().FilterUVSAndServiceLocations(db),
                ["used trucks+fuel"] = db => new UsedVehiclesSalesFilter().FilterUVSAndFuelLocations(db),
            };

        /// <summary>
        /// Rental keeps 1, 3, 4 and 6, which ordered by distance (5, 7, 1, 2) gives 4 6 1 3.
        /// Service keeps shops 2, 4 and 7, but not the road-service-only 6 or the fuel-service-only
        /// 3. The pairs keep the overlap: rental+fuel is {1,3,4,6} ∩ {3,4,7}, giving 4 3.
        /// </summary>
        [Theory]
        [InlineData("rental", "4 6 1 3")]
        [InlineData("service", "4 2 7")]
        [InlineData("fuel", "4 7 3")]
        [InlineData("used trucks", "4 7 5")]
        [InlineData("rental+service", "4")]
        [InlineData("rental+fuel", "4 3")]
        [InlineData("rental+used trucks", "4")]
        [InlineData("service+fuel", "4 7")]
        [InlineData("used trucks+service", "4 7")]
        [InlineData("used trucks+fuel", "4 7")]
        public void Filter_KeepsItsBranchesNearestFirst(string filter, string expected)
        {
            // A new Branches for each case means every filter sees the seven branches untouched.
            var kept = Filters[filter](new Branches());

            Assert.Equal(expected, string.Join(" ", kept.Select(l => l.LocationId)));
            // The distance check shows the filters carry ProximityDistance over from the
            // coordinates, not only the ids.
            Assert.All(kept, l => Assert.Equal(Distance[l.LocationId], l.ProximityDistance));
        }

        /// <summary>The location cache the filters read, holding the seven branches above.</summary>
        sealed class Branches : ILocationDatabaseMethods
        {
            /// <summary>
            /// There is one coordinates row per Distance entry, and these rows carry the distances
            /// the expected order follows.
            /// </summary>
            readonly List<CoordinatesInformation> coordinates = Distance.Select(d => new CoordinatesInformation { LocationId = d.Key, ProximityDistance = d.Value, LocationName = "Branch " + d.Key }).ToList();
            /// <summary>
            /// The rental, used-truck and fuel lists hold only ids, so being in a list is what
            /// marks a branch as having that service.
            /// </summary>
            readonly List<LocationRental> rentals = new[] { 1, 3, 4, 6 }.Select(id => new LocationRental { LocationId = id }).ToList();
            readonly List<LocationUsedVehicleSales> usedTrucks = new[] { 4, 5, 7 }.Select(id => new LocationUsedVehicleSales { LocationId = id }).ToList();
            readonly List<LocationFuel> fuel = new[] { 3, 4, 7 }.Select(id => new LocationFuel { LocationId = id }).ToList();
            /// <summary>
            /// Branch 7 sets two flags, so it covers a shop that matches both maintenance and fuel,
            /// while branch 4 uses the combined road-service-and-fuel flag.
            /// </summary>
            readonly List<LocationShop> shops = new List<LocationShop>
            {
                new LocationShop { LocationId = 2, MaintenanceOnly = true },
                new LocationShop { LocationId = 3, FuelServiceOnly = true },
                new LocationShop { LocationId = 4, RoadServiceandFuel = true },
                new LocationShop { LocationId = 6, RoadServiceOnly = true },
                new LocationShop { LocationId = 7, MaintenanceOnly = true, FuelServiceOnly = true },
            };

            public List<LocationRental> GetLocationRentalList() => rentals;
            public List<LocationShop> GetLocationShopList() => shops;
            public List<LocationFuel> GetLocationFuelList() => fuel;
            public List<LocationUsedVehicleSales> GetLocationUsedVehiclesSalesList() => usedTrucks;
            public List<CoordinatesInformation> GetCoordinatesList() => coordinates;
            /// <summary>
            /// These lookups return null for any id outside the seven, through FirstOrDefault.
            /// </summary>
            public CoordinatesInformation GetCoordinatesInfo(int locationId) => coordinates.FirstOrDefault(l => l.LocationId == locationId);
            public LocationRental LocationRentalsInfo(int locationId) => rentals.FirstOrDefault(l => l.LocationId == locationId);
            public LocationUsedVehicleSales LocationUsedVehicleSalesInfo(int locationId) => usedTrucks.FirstOrDefault(l => l.LocationId == locationId);
            public LocationShop LocationShopInfo(int locationId) => shops.FirstOrDefault(l => l.LocationId == locationId);
            public LocationFuel LocationFuelInfo(int locationId) => fuel.FirstOrDefault(l => l.LocationId == locationId);
            /// <summary>
            /// Every write throws, so the filters have to work from reads alone.
            /// </summary>
            public void SaveCoordinatesInfo(List<CoordinatesInformation> c, List<LocationShop> s, List<LocationRental> r, List<LocationUsedVehicleSales> u, List<LocationFuel> f) => throw new NotSupportedException();
            public void UpdateCoordinatesInfo(CoordinatesInformation coordinatesInfo) => throw new NotSupportedException();
            public void DeleteCoordinatesInfo() => throw new NotSupportedException();
            public void DeleteLocationShopsInfo() => throw new NotSupportedException();
            public void DeleteLocationRentalsInfo() => throw new NotSupportedException();
            public void DeleteLocationUsedVehiclesInfo() => throw new NotSupportedException();
            public void DeleteLocationFuelsInfo() => throw new NotSupportedException();
        }
    }
}
