/*
 * SQLite row for one scanned vehicle, holding account number, vehicle number, VIN and type name;
 * no primary key.
 */
namespace ZenleFen.DBModels
{
    using SQLite;

    [Table(nameof(ScannedVechile))]
    public class ScannedVechile
    {
        public string accountNumber { get; set; }

        public string vehicleNumber { get; set; }

        public string vin { get; set; }

        public string vehicleTypeName { get; set; }


    }
}
