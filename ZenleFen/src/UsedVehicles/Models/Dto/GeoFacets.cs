/*
 * Geographic part of a query: a numeric distance, with the other parts left untyped.
 */
namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class GeoFacets
    {
        public object LatLon { get; set; }
        public object Place { get; set; }
        public double Distance { get; set; }
        public object Metric { get; set; }
    }
}
