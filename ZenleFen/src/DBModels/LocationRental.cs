/*
 * Holds a location's rental hours text, phone, open-days flags and services flag as an SQLite row,
 * filled from the GeoLocation's LocationRentals object. It declares no primary key, so each insert
 * for the same LocationId adds another row.
 */
using SQLite;
using ZenleFen.Models;
using ZenleFen.Utils;

namespace ZenleFen.DBModels
{
    [ExcludeFromCodeCoverage]
    [Table(nameof(LocationRental))]
    public class LocationRental
    {
        public int LocationId { get; set; }

        public string Hours { get; set; }

        public string HoursOfOperation { get; set; }

        public string Phone { get; set; }

        public bool IsOpen24Hours { get; set; }

        public bool IsOpen7Days { get; set; }

        public bool IsOpe6Days { get; set; }

        public bool IsOpen5Days { get; set; }

        public bool Services { get; set; }

        public LocationRental()
        {

        }

        public LocationRental(GeoLocation location)
        {
            if (location != null)
            {
                LocationId = location.LocationId;
                IsOpe6Days = location.LocationRentals.IsOpe6Days;
                IsOpen24Hours = location.LocationRentals.IsOpen24Hours;
                IsOpen5Days = location.LocationRentals.IsOpen5Days;
                IsOpen7Days = location.LocationRentals.IsOpen7Days;
                Hours = location.LocationRentals.Hours;
                HoursOfOperation = location.LocationRentals.HoursOfOperation;
                // Trims surrounding spaces and turns a missing phone into an empty string, so "
                // 123 " is stored as "123" and null as "".
                Phone = (location.LocationRentals.Phone != null ? location.LocationRentals.Phone.Trim() : string.Empty);
                Services = location.LocationRentals.Services;
            }
        }
    }
}
