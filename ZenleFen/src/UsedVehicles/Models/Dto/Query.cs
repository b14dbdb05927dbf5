/*
 * Shape of a search request: text, facets, page number, result count and paging, with several
 * members left as untyped objects.
 */
namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class Query
    {
        public string QueryText { get; set; }
        public Facets Facets { get; set; }
        public object ExcludeFacets { get; set; }
        public object FieldNames { get; set; }
        public int Page { get; set; }
        public object SortBy { get; set; }
        public int NoOfResults { get; set; }
        public PagingSettings PagingSettings { get; set; }
        public object PreFilter { get; set; }
        public string DefaultFacets { get; set; }
        public bool ExcludeCanadian { get; set; }
        /// <summary>
        /// The lower-case property name is kept as the JSON key under Newtonsoft's default naming.
        /// </summary>
        public GeoFacets geoFacets { get; set; }
    }
}
