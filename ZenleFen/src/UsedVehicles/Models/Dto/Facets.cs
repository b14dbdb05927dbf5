/*
 * Price facet values, kept as a list of strings under unitprice_tl.
 */
using System.Collections.Generic;

namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class Facets
    {
        public List<string> unitprice_tl { get; set; }
    }
}
