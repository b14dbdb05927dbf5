/*
 * Maps the User SQLite table, holding a demo login name and password for each unique UserId key.
 */
using SQLite;
using ZenleFen.Models;
using ZenleFen.Utils;

namespace ZenleFen.MockServices
{
    [TableAttribute("User")]
    [ExcludeFromCodeCoverage]
    public class User
    {
        [PrimaryKeyAttribute]
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
