/*
 * Holds a location's used-vehicle-sales hours text, phone and open-days flags as an SQLite row,
 * filled from the GeoLocation's LocationUsedVehicleSales object. With no primary key declared,
 * each insert for the same LocationId adds another row.
 */
using SQLite;
using ZenleFen.Models;
using ZenleFen.Utils;

namespace ZenleFen.DBModels
{
    [ExcludeFromCodeCoverage]
    [Table(nameof(LocationUsedVehicleSales))]
    public class LocationUsedVehicleSales
    {
        public int LocationId { get; set; }

        public string Hours { get; set; }

        public string HoursOfOperation { get; set; }

        public string Phone { get; set; }

        public bool IsOpen24Hours { get; set; }

        public bool IsOpen7Days { get; set; }

        public bool IsOpe6Days { get; set; }

        public bool IsOpen5Days { get; set; }

        public LocationUsedVehicleSales()
        {

        }

        public LocationUsedVehicleSales(GeoLocation location)
        {
            if (location != null)
            {
                LocationId = location.LocationId;
                Hours = location.LocationUsedVehicleSales.Hours;
                HoursOfOperation = location.LocationUsedVehicleSales.HoursOfOperation;
                IsOpen24Hours = location.LocationUsedVehicleSales.IsOpen24Hours;
                IsOpe6Days = location.LocationUsedVehicleSales.IsOpe6Days;
                IsOpen5Days = location.LocationUsedVehicleSales.IsOpen5Days;
                IsOpen7Days = location.LocationUsedVehicleSales.IsOpen7Days;
                // A null phone becomes an empty string, but unlike the rental and shop tables the
                // phone is not trimmed, so " 123 " is kept with its spaces.
                Phone = location.LocationUsedVehicleSales.Phone ?? string.Empty;
            }
        }
    }

}
