/*
 * Maps the DomicileLocation SQLite table: one text Data value per location, keyed by a unique
 * LocationNumber.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("DomicileLocation")]
    [ExcludeFromCodeCoverage]
    public class DomicileLocation
    {
        [PrimaryKeyAttribute]
        public int LocationNumber { get; set; }
        public string Data { get; set; }
    }
}
