/*
 * Maps the UserVehicles SQLite table, storing one Data text per UserId, which is the primary key.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("UserVehicles")]
    [ExcludeFromCodeCoverage]
    public class UserVehicles
    {
        [PrimaryKeyAttribute]
        public int UserId { get; set; }
        public string Data { get; set; }
    }
}
