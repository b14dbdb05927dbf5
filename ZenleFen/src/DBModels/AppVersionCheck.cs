/*
 * Stored as a single SQLite row: a version-checked flag, which is the primary key, and a version
 * number.
 */
namespace ZenleFen.DBModels
{
    using SQLite;
    using ZenleFen.Utils;

    [ExcludeFromCodeCoverage]
    [Table(nameof(AppVersionCheck))]
    public class AppVersionCheck
    {
        [PrimaryKey]
        public bool IsAppVersionChecked { get; set; }

        public int VersionNumber { get; set; }
    }
}
