using Xamarin.Forms.Maps;

namespace ZenleFen.Views
{
    /// <summary>
    /// A map pin with what the location offers, for the map renderer's marker and popup.
    /// </summary>
    public class CustomPin
    {
        public Pin pin { get; set; }
        public string Id { get; set; }
        public string LocationId { get; set; }
        public bool IsAlrarel { get; set; }
        public bool IsRentalAvailable { get; set; }
        public bool IsFuelAvailable { get; set; }
        public bool IsServiceAvailable { get; set; }
        public bool IsUVSAvailable { get; set; }
        public bool IsDieselAvailable { get; set; }
        /// <summary>
        /// Driving distance in miles from the searched position.
        /// </summary>
        public double Distance { get; set; }
        public string dieselPrice { get; set; }
        public string effectiveDate { get; set; }
        public bool IsAvailableFuelPrice { get; set; }
        public string FuelPrice { get; set; }
    }
}
