/*
 * Maps the UserLocations SQLite table, which links a UserId to a LocationId with Data text, each
 * row keyed by its own Id.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("UserLocations")]
    [ExcludeFromCodeCoverage]
    public class UserLocations
    {
        [PrimaryKeyAttribute]
        public int Id { get; set; }
        public int LocationId { get; set; }
        public int UserId { get; set; }
        public string Data { get; set; }
    }
}
