/*
 * Stores one location's fuel prices as an SQLite row keyed by LocationId: the effective date, the
 * diesel and def unit prices and their preformatted display strings, all taken from the
 * GeoLocation's Fuel object.
 */
using SQLite;
using ZenleFen.Models;
using System;
using ZenleFen.Utils;

namespace ZenleFen.DBModels
{
    [ExcludeFromCodeCoverage]
    [Table(nameof(LocationFuel))]
    public class LocationFuel
    {
        [PrimaryKey]
        public int LocationId { get; set; }

        public DateTime effectiveDate { get; set; }

        public double dieselUnitPrice { get; set; }

        public double defUnitPrice { get; set; }

        public string displayDieselPrice { get; set; }

        public string displayDefPrice { get; set; }

        public LocationFuel()
        {

        }

        public LocationFuel(GeoLocation location)
        {
            // With a null location every value stays at its default, so LocationId is 0 and both
            // prices are 0.0.
            if (location != null)
            {
                LocationId = location.LocationId;
                defUnitPrice = location.Fuel.defUnitPrice;
                dieselUnitPrice = location.Fuel.dieselUnitPrice;
                effectiveDate = location.Fuel.effectiveDate;
                displayDieselPrice = location.Fuel.displayDieselPrice;
                displayDefPrice = location.Fuel.displayDefPrice;
            }
        }
    }
}
