/*
 * SQLite table holding a kiosk location code, with no primary key.
 */
namespace ZenleFen.DBModels
{
    using SQLite;

    [Table(nameof(KioskLocation))]
    public class KioskLocation
    {
        public string locationCode { get; set; }
    }
}
