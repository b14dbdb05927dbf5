/*
 * Maps the Locations SQLite table, pairing each unique LocationId primary key with a location
 * name.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("Locations")]
    [ExcludeFromCodeCoverage]
    public class Locations
    {
        [PrimaryKeyAttribute]
        public int LocationId { get; set; }
        public string LocationName { get; set; }
    }
}
