/*
 * Deserialization shapes for a Google geocoding-style reply: a status string and a list of
 * results, each with address components, formatted address, place id, type tags and a geometry
 * holding the location.
 */
using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.ServiceModels
{
    [ExcludeFromCodeCoverage]
    public class GoogleAPIResponse
    {
        public List<Results> Results { get; set; }

        public string status { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class Results
    {
        public List<AddressComponent> address_components { get; set; }

        public string formatted_address { get; set; }

        public Geometry Geometry { get; set; }

        public string place_id { get; set; }

        public List<string> types { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class AddressComponent
    {
        public string long_name { get; set; }

        public string short_name { get; set; }

        public List<string> types { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class Geometry
    {
        public Location Location { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class Location
    {
        /// <summary>
        /// Latitude and longitude are typed as strings, so callers parse them to get numeric
        /// coordinates.
        /// </summary>
        public string lat { get; set; }

        public string lng { get; set; }
    }
}
