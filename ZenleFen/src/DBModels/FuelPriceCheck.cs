/*
 * SQLite row recording whether fuel rates matched and when that was updated, keyed on the match
 * flag.
 */
namespace ZenleFen.DBModels
{
    using ZenleFen.Utils;
    using SQLite;
    using System;

    [ExcludeFromCodeCoverage]
    [Table(nameof(FuelPriceCheck))]
    public class FuelPriceCheck
    {
        [PrimaryKey]
        public bool IsMatchingRates { get; set; }

        public DateTime UpdatedDate { get; set; }
    }
}
