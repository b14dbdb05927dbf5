/*
 * Flattens a GeoLocation into one SQLite row keyed by LocationId, holding its address,
 * coordinates, business-unit and operating-region fields, distances and flags. The copying
 * constructor assigns every property straight across without conversion or trimming, and the
 * parameterless one leaves all of them at their defaults.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.DBModels
{
    [ExcludeFromCodeCoverage]
    [Table(nameof(CoordinatesInformation))]
    public class CoordinatesInformation
    {
        /// <summary>
        /// Primary key: inserting a second row with the same LocationId fails with a constraint
        /// error instead of adding a duplicate.
        /// </summary>
        [PrimaryKey]
        public int LocationId { get; set; }

        public string TimeZone { get; set; }

        public string LocationCode { get; set; }

        public string LocationName { get; set; }

        public string BuNumber { get; set; }

        public string BuName { get; set; }

        public int OperatingRegionNo { get; set; }

        public string OperatingRegion { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Country { get; set; }

        public string OnDemand { get; set; }

        public double ProximityDistance { get; set; }

        public double DrivingDistance { get; set; }

        public bool IsCaptive { get; set; }

        public bool IsAlrarel { get; set; }

        /// <summary>
        /// Parameterless constructor that SQLite uses to build instances when reading rows of this
        /// table back.
        /// </summary>
        public CoordinatesInformation()
        {

        }

        public CoordinatesInformation(GeoLocation location)
        {
            // A null location is not an error; it yields a row whose LocationId is 0, coordinates
            // are 0.0 and strings are null.
            if (location != null)
            {
                Latitude = location.Latitude;
                Longitude = location.Longitude;
                City = location.City;
                Country = location.Country;
                LocationCode = location.LocationCode;
                LocationName = location.LocationName;
                State = location.State;
                Street2 = location.Street2;
                Zip = location.Zip;
                LocationId = location.LocationId;
                ProximityDistance = location.ProximityDistance;
                BuName = location.BuName;
                BuNumber = location.BuNumber;
                DrivingDistance = location.DrivingDistance;
                OnDemand = location.OnDemand;
                OperatingRegion = location.OperatingRegion;
                OperatingRegionNo = location.OperatingRegionNo;
                Street1 = location.Street1;
                TimeZone = location.TimeZone;
                IsCaptive = location.IsCaptive;
                IsAlrarel = location.IsAlrarel;
            }
        }

    }
}
