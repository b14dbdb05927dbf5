/*
 * Stores one location's shop details as an SQLite row keyed by LocationId: hours text, phone and
 * fax, open-days flags, service-type flags and nearby-amenity flags. The GeoLocation constructor
 * fills every property from location.LocationShop, taking only LocationId from the location
 * itself.
 */
using SQLite;
using ZenleFen.Models;
using ZenleFen.Utils;

namespace ZenleFen.DBModels
{
    [ExcludeFromCodeCoverage]
    [Table(nameof(LocationShop))]
    public class LocationShop
    {
        /// <summary>
        /// Primary key, so a second insert for the same LocationId fails rather than adding another
        /// shop row.
        /// </summary>
        [PrimaryKey]
        public int LocationId { get; set; }

        public string Hours { get; set; }

        public string HoursOfOperation { get; set; }

        public string Phone { get; set; }

        public string FaxShop { get; set; }

        /// <summary>
        /// The open-days flags are separate booleans; nothing here keeps them consistent, so a row
        /// can have several set at once.
        /// </summary>
        public bool IsOpen24Hours { get; set; }

        public bool IsOpen7Days { get; set; }

        public bool IsOpen6Days { get; set; }

        public bool IsOpen5Days { get; set; }

        /// <summary>
        /// Service-type flags are likewise copied as they arrive, with no check that only one
        /// applies.
        /// </summary>
        public bool RoadServiceOnly { get; set; }

        public bool MaintenanceOnly { get; set; }

        public bool FuelServiceOnly { get; set; }


        public bool RoadServiceandFuel { get; set; }


        public bool DieselOnly { get; set; }


        public bool FuelNone { get; set; }

        public bool DieselNearby { get; set; }

        public bool Showers { get; set; }

        public bool RestaurantNearby { get; set; }

        public bool MotelNearby { get; set; }

        public bool DriverLounge { get; set; }

        public LocationShop()
        {

        }

        public LocationShop(GeoLocation location)
        {
            if (location != null)
            {
                LocationId = location.LocationId;
                DieselNearby = location.LocationShop.DieselNearby;
                DieselOnly = location.LocationShop.DieselOnly;
                DriverLounge = location.LocationShop.DriverLounge;
                // The fax number is copied without trimming or a null substitute, so it may be
                // stored as null.
                FaxShop = location.LocationShop.FaxShop;
                FuelNone = location.LocationShop.FuelNone;
                IsOpen24Hours = location.LocationShop.IsOpen24Hours;
                IsOpen5Days = location.LocationShop.IsOpen5Days;
                IsOpen6Days = location.LocationShop.IsOpen6Days;
                IsOpen7Days = location.LocationShop.IsOpen7Days;
                MotelNearby = location.LocationShop.MotelNearby;
                // Phone is trimmed and a null phone becomes an empty string, so " 123 " is saved
                // as "123".
                Phone = (location.LocationShop.Phone != null ? location.LocationShop.Phone.Trim() : string.Empty);
                RestaurantNearby = location.LocationShop.RestaurantNearby;
                RoadServiceandFuel = location.LocationShop.RoadServiceandFuel;
                RoadServiceOnly = location.LocationShop.RoadServiceOnly;
                Showers = location.LocationShop.Showers;
                Hours = location.LocationShop.Hours;
                HoursOfOperation = location.LocationShop.HoursOfOperation;
                FuelServiceOnly = location.LocationShop.FuelServiceOnly;
                MaintenanceOnly = location.LocationShop.MaintenanceOnly;
            }
        }
    }

}
