/*
 * Holds one used vehicle's raw field values, each usually paired with a caption property, and
 * derives the text, prices, image lists and Xamarin.Forms image views shown for it. Image data
 * takes one path: the DetailImages JSON string is parsed by Images, reduced to URLs by ImageUrls,
 * guarded by DisplayDetailImages, and then read by DisplayFullImage and DisplayDetailImagesSource.
 * The derived members keep no cache and recompute on every read, so repeated reads parse the JSON
 * again. The only collection kept between reads is _myItemsSource, which the
 * DisplayDetailImagesSource getter clears and refills.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ZenleFen.UsedVehicles.Models.Dto
{
    /// <summary>
    /// Most fields come as a pair, a value property and a matching Label property holding its
    /// caption text, and the Display properties combine the values into ready-to-show strings.
    /// </summary>
    public class UsedVehicleSalesTypeDetails
    {
        /// <summary>
        /// The single collection returned by DisplayDetailImagesSource; anything bound to it sees
        /// it emptied and refilled on each read of that property rather than receiving a new
        /// instance.
        /// </summary>
        private ObservableCollection<View> _myItemsSource = new ObservableCollection<View>();
        private string _displayYearMake;

        public int Year { get; set; }
        public string PhysicalLocationHierarchy { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleMakeLabel { get; set; }
        public string OdometerLabel { get; set; }
        /// <summary>
        /// Stored as a double and formatted with no decimals by DisplayOdometer and DisplayMileage,
        /// so fractional readings are rounded only for display.
        /// </summary>
        public double Odometer { get; set; }
        public string PriceLabel { get; set; }
        /// <summary>
        /// Kept as text; CurrencyPrice formats it as currency only if it parses as a number under
        /// the invariant culture, and otherwise shows it unchanged.
        /// </summary>
        public string Price { get; set; }
        public string PriceCurrency { get; set; }
        public string VehicleNumberLabel { get; set; }
        public string VehicleNumber { get; set; }
        public string VehicleTypeLabel { get; set; }
        public string VehicleType { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Expected to hold a JSON array that the Images property deserializes; every image-related
        /// display member starts from this string.
        /// </summary>
        public string DetailImages { get; set; }
        public string ManufacturerNameLabel { get; set; }
        public string ManufacturerName { get; set; }
        public string EngineManufacturerLabel { get; set; }
        public string EngineManufacturer { get; set; }
        public string EngineModelLabel { get; set; }
        public string EngineModel { get; set; }
        public string TransmissionTypeLabel { get; set; }
        public string TransmissionType { get; set; }
        public string TransmissionSpeedsLabel { get; set; }
        public string TransmissionSpeeds { get; set; }
        public string LiftGateLabel { get; set; }
        public string LiftGate { get; set; }
        public string ModelLabel { get; set; }
        public string Model { get; set; }
        public string SpecialPriceLabel { get; set; }
        public string SpecialPrice { get; set; }
        public string VinNumberLabel { get; set; }
        public string VinNumber { get; set; }
        public string EngineHpLabel { get; set; }
        public string EngineHp { get; set; }
        public string SuspensionLabel { get; set; }
        public string Suspension { get; set; }
        public string ReeferLabel { get; set; }
        public string Reefer { get; set; }
        public string IsSpecialPriceLabel { get; set; }
        public string IsSpecialPrice { get; set; }
        public string ProductTypeName { get; set; }
        public string ProductGroupName1 { get; set; }
        public string ProductGroupName2 { get; set; }
        public string ProductGroupName3 { get; set; }
        public string ProductGroupName4 { get; set; }
        public string ProductGroupName5 { get; set; }
        public string ProductTypeNames { get; set; }
        public string SalesBranchNameLabel { get; set; }
        public string SalesBranchName { get; set; }
        public string SalesAddressLabel { get; set; }
        public string SalesAddress { get; set; }
        public string SalesSalesCityLabel { get; set; }
        public string SalesSalesCity { get; set; }
        public string SalesStateLabel { get; set; }
        public string SalesState { get; set; }
        public string SalesZipLabel { get; set; }
        public string SalesZip { get; set; }
        public string SalesLocationCodeLabel { get; set; }
        public string SalesLocationCode { get; set; }
        public string VehicleColorLabel { get; set; }
        public string VehicleColor { get; set; }
        public string GVWLabel { get; set; }
        public string GVW { get; set; }
        public string CALabel { get; set; }
        public string CA { get; set; }
        public string LiftGateTypeLabel { get; set; }
        public string LiftGateType { get; set; }
        public string LiftGateExtendedLabel { get; set; }
        public string LiftGateExtended { get; set; }
        public string LiftGateSideGateLabel { get; set; }
        public string LiftGateSideGate { get; set; }
        public string RampLabel { get; set; }
        public string Ramp { get; set; }
        public string RefrigeratorMakeLabel { get; set; }
        public string RefrigeratorMake { get; set; }
        public string RefrigeratorModelLabel { get; set; }
        public string RefrigeratorModel { get; set; }
        public string ReeferMlTipTempLabel { get; set; }
        public string ReeferMlTipTemp { get; set; }
        public string ReeferElectricStandbyLabel { get; set; }
        public string ReeferElectricStandby { get; set; }
        public string ReeferEngineHoursLabel { get; set; }
        public string ReeferEngineHours { get; set; }
        public string ColdPlateLabel { get; set; }
        public string ColdPlate { get; set; }
        public string BodyLengthLabel { get; set; }
        public string BodyLength { get; set; }
        public string BodyHeightLabel { get; set; }
        public string BodyHeight { get; set; }
        public string BodyWidthLabel { get; set; }
        public string BodyWidth { get; set; }
        public string RearDoorLabel { get; set; }
        public string RearDoor { get; set; }
        public string TransmissionManufacturerLabel { get; set; }
        public string TransmissionManufacturer { get; set; }
        public string TransmissionModelLabel { get; set; }
        public string TransmissionModel { get; set; }
        public string GearRatioLabel { get; set; }
        public string GearRatio { get; set; }
        public string WetKitLabel { get; set; }
        public string WetKit { get; set; }
        public string PtoPumpLabel { get; set; }
        public string PtoPump { get; set; }
        public string SuspensionManufacturerLabel { get; set; }
        public string SuspensionManufacturer { get; set; }
        public string SuspensionModelLabel { get; set; }
        public string SuspensionModel { get; set; }
        public string AirRideSlidingRearAxleLabel { get; set; }
        public string AirRideSlidingRearAxle { get; set; }
        public string AirConditionerLabel { get; set; }
        public string AirConditioner { get; set; }
        public string SeatTypeLabel { get; set; }
        public string SeatType { get; set; }
        public string EtracLabel { get; set; }
        public string Etrac { get; set; }
        public string LogisticPostLabel { get; set; }
        public string LogisticPost { get; set; }
        public string RoadSideDoorLabel { get; set; }
        public string RoadSideDoor { get; set; }
        public string DoubleSideDoorLabel { get; set; }
        public string DoubleSideDoor { get; set; }
        public string CurbSideDoorLabel { get; set; }
        public string CurbSideDoor { get; set; }
        public string CurtainSideDoorLabel { get; set; }
        public string CurtainSideDoor { get; set; }
        public string WheelbaseLabel { get; set; }
        public string Wheelbase { get; set; }
        public string BreakTypeLabel { get; set; }
        public string BreakType { get; set; }
        public string RearAxleManufacturerLabel { get; set; }
        public string RearAxleManufacturer { get; set; }
        public string RearAxleModelLabel { get; set; }
        public string RearAxleModel { get; set; }
        public string RearAxleTypeLabel { get; set; }
        public string RearAxleType { get; set; }
        public string WheelsLabel { get; set; }
        public string Wheels { get; set; }
        public string LiterEngineLabel { get; set; }
        public string LiterEngine { get; set; }
        public string SleeperSizeLabel { get; set; }
        public string SleeperSize { get; set; }
        public string SleeperTypeLabel { get; set; }
        public string SleeperType { get; set; }
        public string FifthWheelTypeLabel { get; set; }
        public string FifthWheelType { get; set; }
        public string AluminumFuelTankLabel { get; set; }
        public string AluminumFuelTank { get; set; }
        public string SingleFuelTankLabel { get; set; }
        public string SingleFuelTank { get; set; }
        public string AirFairingLabel { get; set; }
        public string AirFairing { get; set; }
        public string AirRideCabLabel { get; set; }
        public string AirRideCab { get; set; }
        public string DoubleBunkLabel { get; set; }
        public string DoubleBunk { get; set; }
        public string PowerLockLabel { get; set; }
        public string PowerLock { get; set; }
        public string PowerMirrorLabel { get; set; }
        public string PowerMirror { get; set; }
        public string PowerWindowLabel { get; set; }
        public string PowerWindow { get; set; }
        public string ApuLabel { get; set; }
        public string Apu { get; set; }
        public string PlywoodLiningLabel { get; set; }
        public string PlywoodLining { get; set; }
        public string TranslucentRoofLabel { get; set; }
        public string TranslucentRoof { get; set; }
        public string WoodSlatsLabel { get; set; }
        public string WoodSlats { get; set; }
        public string FloorTypeLabel { get; set; }
        public string FloorType { get; set; }
        public string DropDeckLabel { get; set; }
        public string DropDeck { get; set; }
        public string BellyBoxLabel { get; set; }
        public string BellyBox { get; set; }
        public string MOTUntilLabel { get; set; }
        public string MOTUntil { get; set; }
        /// <summary>
        /// Plain concatenation with null parts turned into empty text, e.g. city Dallas, state TX
        /// and zip 75201 give "Dallas, TX 75201", while all three null give ",  " with the comma
        /// and spaces still present.
        /// </summary>
        public string SalesCityStateZip => SalesSalesCity + ", " + SalesState + " " + SalesZip;
        /// <summary>
        /// Builds a new Uri on each read; a null Image throws ArgumentNullException and a string
        /// that is not an absolute URI throws UriFormatException.
        /// </summary>
        public Uri DisplayImage => new Uri(Image);
        public string DisplayVehicleNumber => "Vehicle #" + VehicleNumber;
        public string DisplayVehicleName => ManufacturerName + " " + Model;
        /// <summary>
        /// The n0 format uses the current culture's group separator and rounds to a whole number,
        /// so 123456.7 becomes "123,457" in an English culture, followed by a space and the unit
        /// text.
        /// </summary>
        public string DisplayOdometer => string.Format("{0,0:n0} {1}", Odometer, ZenleFen.Resources.ResourceFile.OdometerUnitText);
        /// <summary>
        /// Only a positive reading is formatted; zero or a negative value shows the hyphen resource
        /// instead.
        /// </summary>
        public string DisplayMileage => (Odometer > 0) ? string.Format("{0,0:n0}", Odometer) : ZenleFen.Resources.ResourceFile.Hyphen;
        public string DisplayModelType => Model + " " + VehicleType;
        /// <summary>
        /// A special price wins when it is not empty and, trimmed, is not "0", and it is returned
        /// as raw text without currency formatting. Otherwise an empty Price gives the call text,
        /// and e.g. Price "45000" gives "$45,000.00" under a US culture.
        /// </summary>
        public string DisplayPrice => !string.IsNullOrEmpty(SpecialPrice) && SpecialPrice?.Trim() != "0" ? SpecialPrice : ((string.IsNullOrEmpty(Price)) ? ZenleFen.Resources.ResourceFile.Calltext : CurrencyPrice);
        /// <summary>
        /// A numeric Price in the currency format; any other text as it stands.
        /// </summary>
        private string CurrencyPrice => decimal.TryParse(Price, NumberStyles.Number, CultureInfo.InvariantCulture, out var price) ? string.Format("{0,0:C}", price) : Price;
        /// <summary>
        /// Same choice as DisplayPrice, differing only in the resource text used when Price is
        /// empty.
        /// </summary>
        public string DisplayPriceForDetails => !string.IsNullOrEmpty(SpecialPrice) && SpecialPrice?.Trim() != "0" ? SpecialPrice : ((string.IsNullOrEmpty(Price)) ? ZenleFen.Resources.ResourceFile.CallForPricing : CurrencyPrice);
        /// <summary>
        /// Any non-empty Reefer value gives the yes text; only null or empty gives the no text.
        /// </summary>
        public string DisplayReefer => string.IsNullOrEmpty(Reefer) ? ZenleFen.Resources.ResourceFile.AlertNoText : ZenleFen.Resources.ResourceFile.AlertYesText;
        /// <summary>
        /// E.g. type "Automatic" and speeds "10" give "Automatic 10-" followed by the speed text; a
        /// null part leaves its spot empty.
        /// </summary>
        public string DisplayTransmissionType => TransmissionType + " " + TransmissionSpeeds + "-" + ZenleFen.Resources.ResourceFile.SpeedText;
        /// <summary>
        /// Compares with "YES" exactly and case-sensitively, so "yes" or "Yes" give false.
        /// </summary>
        public bool DisplayIsSpecialPrice => !string.IsNullOrEmpty(IsSpecialPrice) && IsSpecialPrice == "YES";
        /// <summary>
        /// Reads Images once for the count and ImageUrls parses again, so the JSON is parsed twice
        /// per read; a JSON "null" makes Images null, the count test fails and an empty list is
        /// returned.
        /// </summary>
        public List<string> DisplayDetailImages => Images?.Count > 0 ? ImageUrls : new List<string>();
        /// <summary>
        /// With no parsed image URLs this returns the DetailImages string itself, e.g. "[]" or
        /// null, instead of a URL; otherwise the first URL, which may be null if that item has
        /// none.
        /// </summary>
        public string DisplayFullImage => DisplayDetailImages.Count > 0 ? DisplayDetailImages.FirstOrDefault() : DetailImages;
        public string DisplayEngineName => EngineManufacturer + " " + EngineModel;
        /// <summary>
        /// Creates a new CachedImage on every read, so two bindings never share one view; the Image
        /// string becomes its source.
        /// </summary>
        public CachedImage DisplayCachedImage => new CachedImage
        {
            Source = Image,
            LoadingPlaceholder = "loading.png",
            ErrorPlaceholder = "error.png",
            Aspect = Aspect.Fill
        };

        /// <summary>
        /// Parsed again from the DetailImages JSON on every read, so each caller gets a new list.
        /// DetailImages must hold a JSON array of Images objects. A null string gives an empty
        /// list, and malformed JSON throws a reader exception.
        /// </summary>
        public List<Images> Images => DetailImages == null ? new List<Images>() : JsonConvert.DeserializeObject<List<Images>>(DetailImages);
        /// <summary>
        /// Items with no URL give null entries, and the conditional access passes through a null
        /// Images as a null list.
        /// </summary>
        public List<string> ImageUrls => Images?.Select(item => item.URL).ToList();
        /// <summary>
        /// The getter always builds the text from the four fields, e.g. 2019, Freightliner, M2 and
        /// Box give "2019 Freightliner M2 Box".
        /// </summary>
        public string DisplayYearMake { get => $"{Year} {VehicleMake} {Model} {VehicleType}";  set => _displayYearMake = value; }
        public ObservableCollection<View> DisplayDetailImagesSource
        {
            // Reading mutates shared state: the held collection is cleared, the JSON reparsed, and
            // a new CachedImage made per URL, so each read costs a parse and a full set of views.
            get
            {
                // Each pass clears the collection it already holds and then refills it.
                _myItemsSource.Clear();
                // Enumerating DisplayDetailImages triggers the JSON parsing, and an empty result
                // leaves the collection empty.
                foreach (var Url in DisplayDetailImages)
                {
                    // All images share the AutomationId "auImage" and use AspectFit so the whole
                    // picture stays visible inside its bounds.
                    _myItemsSource.Add(new CachedImage { Source = Url, LoadingPlaceholder = "loading.gif", ErrorPlaceholder = "error.png",AutomationId="auImage",Aspect=Aspect.AspectFit });
                }
                return _myItemsSource;
            }
            // A replaced collection is still cleared and refilled by the next get, so content
            // assigned here does not survive a read.
            set { _myItemsSource = value; }
        }

        /// <summary>
        /// Contains is an ordinal, case-sensitive match, so "Canada/Alberta/Calgary" gives true
        /// while "alberta" gives false.
        /// </summary>
        public bool IsAMVICVavailable => !string.IsNullOrEmpty(PhysicalLocationHierarchy) && PhysicalLocationHierarchy.Contains("Alberta");

        /// <summary>
        /// These automation identifiers are plain settable strings that nothing in this class
        /// assigns or reads.
        /// </summary>
        public string AutomationIdVehicleNumber { get; set; }
        public string AutomationIdVehicleName { get; set; }
        public string AutomationIdPrice { get; set; }
        public string AutomationIdMileage { get; set; }

        /// <summary>
        /// Both trailer flags start false and change only when set from outside.
        /// </summary>
        public bool IsTrailerLabel { get; set; } = false;
        public bool IsTrailer { get; set; } = false;
        private bool _isAMVICVavailable;
    }
}
