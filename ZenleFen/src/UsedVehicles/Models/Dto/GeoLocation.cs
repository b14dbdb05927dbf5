/*
 * Latitude and longitude read from JSON keys that contain a dot, which JsonProperty maps onto
 * dotless property names.
 */
using Newtonsoft.Json;

namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class GeoLocation
    {
        [JsonProperty("Coordinate.Latitude")]
        public double CoordinateLatitude { get; set; }

        [JsonProperty("Coordinate.Longitude")]
        public double CoordinateLongitude { get; set; }

    }
}
