/*
 * Pairs a Xamarin.Forms.Maps Pin with the data shown for that location, such as prices, distance,
 * ids and availability flags. It is a plain class with auto-properties and no change notification,
 * so edits made after binding are not pushed to views on their own.
 */
using Xamarin.Forms.Maps;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// A map pin and the location facts its callout shows.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CustomPin
    {
        public string dieselPrice { get; set; }
        public double Distance { get; set; }
        public string effectiveDate { get; set; }
        public string FuelPrice { get; set; }
        public string Id { get; set; }
        public bool IsAlrarel { get; set; }
        public bool IsAvailableFuelPrice { get; set; }
        public bool IsDieselAvailable { get; set; }
        public bool IsFuelAvailable { get; set; }
        public bool IsRentalAvailable { get; set; }
        public bool IsServiceAvailable { get; set; }
        public bool IsUVSAvailable { get; set; }
        public string LocationId { get; set; }
        public Pin pin { get; set; }
    }
}
