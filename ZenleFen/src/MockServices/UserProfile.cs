/*
 * Maps the UserProfile SQLite table: one profile Data text per UserId, the primary key.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("UserProfile")]
    [ExcludeFromCodeCoverage]
    public class UserProfile
    {
        [PrimaryKeyAttribute]
        public int UserId { get; set; }
        public string Data { get; set; }
    }
}
