/*
 * Holds one fuel receipt row of the history list as plain properties; none of them raise change
 * notices, so a bound row keeps the values it had when it was bound.
 */
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A fuel receipt of the history list (driver.fuelReceipts.results).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Result
    {
        /// <summary>
        /// The AutomationId strings give UI elements of the row ids to be found by, apart from the
        /// values they show.
        /// </summary>
        public string DateAutomationId { get; set; }
        public string GallonAutomationId { get; set; }
        public int Id { get; set; }
        public string PricePerGallonAutomationId { get; set; }
        public int receiptID { get; set; }
        public string StateAutomationId { get; set; }
        public string TotalCostAutomationId { get; set; }
        public string VehicleAutomationId { get; set; }
        public string vehicleMake { get; set; }
        public string vehicleModel { get; set; }
        public string vehicleNumber { get; set; }
        public string vehicleVIN { get; set; }
        public string vehicleYear { get; set; }
        public string Vehicle { get; set; }
        public string VerticaldotsAutomationId { get; set; }
        public string date { get; set; }
        public string state { get; set; }
        /// <summary>
        /// gallons and total are numbers, while pricePerGallon is text, so any sum that uses the
        /// price must parse it first.
        /// </summary>
        public double gallons { get; set; }
        public string pricePerGallon { get; set; }
        public double total { get; set; }
    }
}
