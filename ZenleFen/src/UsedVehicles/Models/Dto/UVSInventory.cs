/*
 * Models a used-vehicle inventory search response and turns it into listing view models. The
 * payload nests as UVSInventory.Data, then Data.Results (a DataParentResult with paging numbers),
 * then its Results (a DataChildResult), which holds the vehicle hits and the per-facet aggregate
 * counts. MapToUsedVehicleDto reads only the facet counts and builds one summary entry per
 * displayed vehicle type. MapToUsedVehicleDetailsDto reads only the hits and builds one listing
 * row for each. Captions come from static ResourceFile members, either read live through
 * UVSVehicleResult's label properties or copied into rows during mapping. The two methods share no
 * state and can be called in either order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZalvoLix.UsedVehicles.Models.Dto;

namespace ZenleFen.UsedVehicles.Models.Dto
{
	/// <summary>
	/// One inventory search hit as sent by the service, plus localized labels that item templates
	/// can bind to directly. Count is a string here, while the paging and aggregate counts
	/// elsewhere are ints.
	/// </summary>
	public class UVSVehicleResult
	{
		public string Count { get; set; }
		public string Distance { get; set; }
		public string Language { get; set; }
		public string Brand { get; set; }
		public string EngineModel { get; set; }
		/// <summary>
		/// Year, ListPrice, OdometerReading and StrikethroughPrice are ints, so a missing JSON
		/// member leaves 0. By default Newtonsoft.Json throws a JsonSerializationException when the
		/// payload sends null for a non-nullable int, double, bool or DateTime member.
		/// </summary>
		public int Year { get; set; }
		public string CityName { get; set; }
		/// <summary>
		/// Listing rows take their price from here. MapToUsedVehicleDetailsDto treats 0 or below as
		/// no price, so 0 becomes an empty string while 45900 becomes "45900".
		/// </summary>
		public int ListPrice { get; set; }
		public string Currency { get; set; }
		public string CommerceSearchItemType { get; set; }
		public string ItemName { get; set; }
		public double BodyHeight { get; set; }
		/// <summary>
		/// Bool members like this one read false both when the service sends false and when the
		/// member is missing, so the listing rows cannot tell the two apart.
		/// </summary>
		public bool AluminiumFuelTanks { get; set; }
		public string ChassisType { get; set; }
		public string FloorType { get; set; }
		public string BodyManufacturer { get; set; }
		public bool AirRideCab { get; set; }
		public string ProductName { get; set; }
		public string SuspensionModel { get; set; }
		public string InsulatedBody { get; set; }
		public string SupplierName { get; set; }
		public string BodyType { get; set; }
		public string TranslucentRoof { get; set; }
		public string SeatType { get; set; }
		public string TransmissionManufacturer { get; set; }
		public double EngineHorsePower { get; set; }
		public string Model { get; set; }
		public string DisplayName { get; set; }
		public double WheelBase { get; set; }
		public string Liftgate { get; set; }
		public bool DoubleBunk { get; set; }
		public bool SteelConstruction { get; set; }
		public double CabToAxle { get; set; }
		public bool AllAluminium { get; set; }
		public bool Etrac { get; set; }
		public double AluminiumWheels { get; set; }
		public bool HeadBoard { get; set; }
		public string BrakeType { get; set; }
		public double GVW { get; set; }
		public string GVWClass { get; set; }
		/// <summary>
		/// No JsonProperty attribute maps this member, so renaming it would change the JSON name it
		/// is read from. It feeds the row's ReeferEngineHours text.
		/// </summary>
		public double RefeerEngineHours { get; set; }
		public double Length { get; set; }
		public string ZipCode { get; set; }
		public double ProductTypeCode { get; set; }
		public bool WetKit { get; set; }
		public string Color { get; set; }
		public string Tier { get; set; }
		public bool Sidegate { get; set; }
		public double BodyWidth { get; set; }
		public bool AirRideSlidingRearAxle { get; set; }
		public string RoadSideDoor { get; set; }
		public string BodyModel { get; set; }
		public bool ExtendedVan { get; set; }
		public bool SingleFuelTank { get; set; }
		public bool CabAndChassisOnly { get; set; }
		public string RearAxleType { get; set; }
		public string AirConditioner { get; set; }
		public double SamClass { get; set; }
		public string ElectricStandby { get; set; }
		public string Country { get; set; }
		public string SamClassName { get; set; }
		/// <summary>
		/// Copied into a row twice, once as VehicleType and once as ProductTypeName.
		/// </summary>
		public string ProductTypeName { get; set; }
		public string ProductTypeName_Original { get; set; }
		public string CommerceUrl { get; set; }
		public string TransmissionModel { get; set; }
		public string LiftgateType { get; set; }
		public bool SideKitTarp { get; set; }
		public string Status { get; set; }
		public double Width { get; set; }
		public string EngineManufacturer { get; set; }
		public string TransmissionType { get; set; }
		public bool WoodSlats { get; set; }
		public bool LogisticPosts { get; set; }
		public string RearAxleManufacturer { get; set; }
		/// <summary>
		/// Copied into each row twice, as VehicleMake and as ManufacturerName.
		/// </summary>
		public string ManufacturerName { get; set; }
		public string WheelType { get; set; }
		public bool MultiTemp { get; set; }
		public bool HasLayout { get; set; }
		public bool BellyBox { get; set; }
		public double Weight { get; set; }
		public string ManufacturerCode { get; set; }
		public bool FixedTandem { get; set; }
		public bool DoubleSideDoor { get; set; }
		public string FuelType { get; set; }
		public string SuspensionType { get; set; }
		public string SuspensionManufacturer { get; set; }
		public double TransmissionSpeeds { get; set; }
		/// <summary>
		/// Copied as an int into the row's Odometer. OdometerReadingUnitCode is not carried along,
		/// so the row holds no unit.
		/// </summary>
		public int OdometerReading { get; set; }
		public string OdometerReadingUnitCode { get; set; }
		public bool PlywoodLining { get; set; }
		public bool CurtainSideDoor { get; set; }
		public string LiftgateModel { get; set; }
		public string CurbSideDoor { get; set; }
		public double LiterEngine { get; set; }
		/// <summary>
		/// Becomes the row's VehicleNumber, the value that UVSVehicleNumberLabel captions.
		/// </summary>
		public string ProductId { get; set; }
		public bool AirRideSpreadAxle { get; set; }
		public bool Ramp { get; set; }
		/// <summary>
		/// Only the int OdometerReading reaches the listing rows. The range strings are
		/// deserialized but not mapped.
		/// </summary>
		public string OdometerReadingRange { get; set; }
		public bool RoadReadyPackage { get; set; }
		public string RearDoorType { get; set; }
		public bool ColdPlate { get; set; }
		public bool DropDeck { get; set; }
		public string ProductStatus { get; set; }
		public bool PtoPump { get; set; }
		public string VinNumber { get; set; }
		public double Height { get; set; }
		public string RearAxleModel { get; set; }
		public bool Apu { get; set; }
		/// <summary>
		/// Feeds both SalesState and PhysicalLocationHierarchy in the listing rows.
		/// </summary>
		public string StateName { get; set; }
		public bool EngineBrake { get; set; }
		/// <summary>
		/// Feeds the row's LiftGateExtended text, and Sidegate feeds LiftGateSideGate.
		/// </summary>
		public bool Extended { get; set; }
		public double BodyLength { get; set; }
		/// <summary>
		/// GearRatio and the other double measures become row text through Convert.ToString, which
		/// formats with the current culture. Under a culture that uses a decimal comma, 3.55 shows
		/// as "3,55".
		/// </summary>
		public double GearRatio { get; set; }
		public string AirFairings { get; set; }
		public string FifthWheelType { get; set; }
		public string PowerLocks { get; set; }
		public string PowerMirrors { get; set; }
		public string PowerWindows { get; set; }
		public string RefrigeratorManufacturer { get; set; }
		public string RefrigeratorModel { get; set; }
		public double SleeperSize { get; set; }
		public string SleeperSizeType { get; set; }
		public double ProductCode { get; set; }
		public string SpecialEquipmentCategoryName { get; set; }
		public string SpecialEquipmentCategoryCode { get; set; }
		public string OdometerReadingRangeAsis { get; set; }
		public string OdometerReadingRangeSpecialized { get; set; }
		public string EngineBrakeType { get; set; }
		public string WheelPlan { get; set; }
		public string RecentChanges { get; set; }
		public bool CdlRequired { get; set; }
		/// <summary>
		/// Not copied into the listing rows. There, pricing comes only from ListPrice and from
		/// IsManagerSpecial, rendered as "YES" or "NO".
		/// </summary>
		public int StrikethroughPrice { get; set; }
		public bool IsManagerSpecial { get; set; }
		public string CampaignName { get; set; }
		/// <summary>
		/// Because this is a double, Convert.ToString in MapToUsedVehicleDetailsDto turns 412.0
		/// into "412" but keeps any fractional part.
		/// </summary>
		public double SalesContactLocationCode { get; set; }
		public string SalesContactLocationName { get; set; }
		/// <summary>
		/// The lower-case name stays as it is, so that it matches the incoming member name exactly.
		/// </summary>
		public string salescontactlocationfriendlyname { get; set; }
		/// <summary>
		/// Images are stored as a raw JSON string. The Images property turns it into a list on
		/// demand.
		/// </summary>
		public string ImagesJson { get; set; }
		public GeoLocation GeoLocation { get; set; }
		public string InventoryStatus { get; set; }
		public string Checksum { get; set; }
		/// <summary>
		/// Parsed from the payload's date text. A missing value leaves DateTime.MinValue.
		/// </summary>
		public DateTime CreatedDate { get; set; }
		public string Url { get; set; }
		public string Datasource { get; set; }
		public string CreatedBy { get; set; }
		public string ItemId { get; set; }
		public string Name { get; set; }
		public string Path { get; set; }
		/// <summary>
		/// Null, not empty, when the payload has no Paths member.
		/// </summary>
		public List<string> Paths { get; set; }
		public string Parent { get; set; }
		public string TemplateId { get; set; }
		public string TemplateName { get; set; }
		public string DatabaseName { get; set; }
		public DateTime Updated { get; set; }
		public string UpdatedBy { get; set; }
		public string Content { get; set; }
		public string Semantics { get; set; }
		public string LockOwner { get; set; }
		public string Location { get; set; }
		public bool IsPointOfInterest { get; set; }
		public UVSUri Uri { get; set; }
		public string Version { get; set; }
		/// <summary>
		/// The JSON is parsed again on every read, so each access returns a new list and repeated
		/// binding reads pay the parse cost each time. A null ImagesJson gives an empty list,
		/// and malformed JSON throws a JsonReaderException.
		/// </summary>
		public List<Images> Images
		{
			get
			{
				// The null check and the parse both run on every read. MapToUsedVehicleDetailsDto
				// screens out empty strings itself before it calls this getter.
				return ImagesJson == null ? new List<Images>() : JsonConvert.DeserializeObject<List<Images>>(ImagesJson);
			}
		}
		/// <summary>
		/// The label properties below read ResourceFile on every access and never cache a value. A
		/// view bound to a vehicle item can therefore show the text for the resources' current
		/// culture without reaching outside the item's binding context.
		/// </summary>
		public string UVSVinNumberLabel
		{
			get
			{
				// These getters have no setters, so Newtonsoft.Json does not overwrite them when
				// reading, even if the payload has a member with the same name.
				return ResourceFile.UVSVinNumberLabel;
			}
		}
		public string UVSEngineHpLabel
		{
			get
			{
				return ResourceFile.UVSEngineHpLabel;
			}
		}
		public string UVSReeferLabel
		{
			get
			{
				// In listing rows this captions the Reefer text, which MapToUsedVehicleDetailsDto
				// fills from RefrigeratorManufacturer, the same value that RefrigeratorMake holds.
				return ResourceFile.UVSReeferLabel;
			}
		}
		public string UVSSuspensionLabel
		{
			get
			{
				return ResourceFile.UVSSuspensionLabel;
			}
		}
		public string UVSVehicleColorLabel
		{
			get
			{
				return ResourceFile.UVSVehicleColorLabel;
			}
		}
		public string UVSGVWLabel
		{
			get
			{
				return ResourceFile.UVSGVWLabel;
			}
		}
		public string UVSCALabel
		{
			get
			{
				// Captions the row's CA text, which is CabToAxle formatted with Convert.ToString.
				return ResourceFile.UVSCALabel;
			}
		}
		public string UVSLiftGateTypeLabel
		{
			get
			{
				return ResourceFile.UVSLiftGateTypeLabel;
			}
		}
		public string UVSLiftGateExtendedLabel
		{
			get
			{
				return ResourceFile.UVSLiftGateExtendedLabel;
			}
		}
		public string UVSLiftGateSideGateLabel
		{
			get
			{
				return ResourceFile.UVSLiftGateSideGateLabel;
			}
		}
		public string UVSRampLabel
		{
			get
			{
				return ResourceFile.UVSRampLabel;
			}
		}
		public string UVSRefrigeratorMakeLabel
		{
			get
			{
				return ResourceFile.UVSRefrigeratorMakeLabel;
			}
		}
		public string UVSRefrigeratorModelLabel
		{
			get
			{
				return ResourceFile.UVSRefrigeratorModelLabel;
			}
		}
		public string UVSReeferMlTipTempLabel
		{
			get
			{
				return ResourceFile.UVSReeferMlTipTempLabel;
			}
		}
		public string UVSReeferElectricStandbyLabel
		{
			get
			{
				return ResourceFile.UVSReeferElectricStandbyLabel;
			}
		}
		public string UVSReeferEngineHoursLabel
		{
			get
			{
				return ResourceFile.UVSReeferEngineHoursLabel;
			}
		}
		public string UVSColdPlateLabel
		{
			get
			{
				return ResourceFile.UVSColdPlateLabel;
			}
		}
		public string UVSBodyLengthLabel
		{
			get
			{
				return ResourceFile.UVSBodyLengthLabel;
			}
		}
		public string UVSBodyHeightLabel
		{
			get
			{
				return ResourceFile.UVSBodyHeightLabel;
			}
		}
		public string UVSBodyWidthLabel
		{
			get
			{
				return ResourceFile.UVSBodyWidthLabel;
			}
		}
		public string UVSRearDoorLabel
		{
			get
			{
				return ResourceFile.UVSRearDoorLabel;
			}
		}
		public string UVSTransmissionManufacturerLabel
		{
			get
			{
				return ResourceFile.UVSTransmissionManufacturerLabel;
			}
		}
		public string UVSTransmissionModelLabel
		{
			get
			{
				return ResourceFile.UVSTransmissionModelLabel;
			}
		}
		public string UVSGearRatioLabel
		{
			get
			{
				return ResourceFile.UVSGearRatioLabel;
			}
		}
		public string UVSWetKitLabel
		{
			get
			{
				return ResourceFile.UVSWetKitLabel;
			}
		}
		public string UVSPtoPumpLabel
		{
			get
			{
				return ResourceFile.UVSPtoPumpLabel;
			}
		}
		public string UVSSuspensionManufacturerLabel
		{
			get
			{
				return ResourceFile.UVSSuspensionManufacturerLabel;
			}
		}
		public string UVSSuspensionModelLabel
		{
			get
			{
				return ResourceFile.UVSSuspensionModelLabel;
			}
		}
		public string UVSAirRideSlidingRearAxleLabel
		{
			get
			{
				return ResourceFile.UVSAirRideSlidingRearAxleLabel;
			}
		}
		public string UVSSeatTypeLabel
		{
			get
			{
				return ResourceFile.UVSSeatTypeLabel;
			}
		}
		public string UVSEtracLabel
		{
			get
			{
				return ResourceFile.UVSEtracLabel;
			}
		}
		public string UVSLogisticPostLabel
		{
			get
			{
				return ResourceFile.UVSLogisticPostLabel;
			}
		}
		public string UVSRoadSideDoorLabel
		{
			get
			{
				return ResourceFile.UVSRoadSideDoorLabel;
			}
		}
		public string UVSCurbSideDoorLabel
		{
			get
			{
				return ResourceFile.UVSCurbSideDoorLabel;
			}
		}
		public string UVSCurtainSideDoorLabel
		{
			get
			{
				return ResourceFile.UVSCurtainSideDoorLabel;
			}
		}
		public string UVSVehicleNumberLabel
		{
			get
			{
				// Captions the row's VehicleNumber, which comes from ProductId.
				return ResourceFile.UVSVehicleNumberLabel;
			}
		}
		public string UVSWheelbaseLabel
		{
			get
			{
				return ResourceFile.UVSWheelbaseLabel;
			}
		}
		public string UVSBreakTypeLabel
		{
			get
			{
				// Captions the row's BreakType text, which is filled from BrakeType.
				return ResourceFile.UVSBreakTypeLabel;
			}
		}
		public string UVSLiterEngineLabel
		{
			get
			{
				return ResourceFile.UVSLiterEngineLabel;
			}
		}
		public string UVSRearAxleManufacturerLabel
		{
			get
			{
				return ResourceFile.UVSRearAxleManufacturerLabel;
			}
		}
		public string UVSRearAxleModelLabel
		{
			get
			{
				return ResourceFile.UVSRearAxleModelLabel;
			}
		}
		public string UVSRearAxleTypeLabel
		{
			get
			{
				return ResourceFile.UVSRearAxleTypeLabel;
			}
		}
		public string UVSWheelsLabel
		{
			get
			{
				// Captions the row's Wheels text, which is filled from WheelType and not from
				// AluminiumWheels.
				return ResourceFile.UVSWheelsLabel;
			}
		}
		public string UVSSleeperSizeLabel
		{
			get
			{
				return ResourceFile.UVSSleeperSizeLabel;
			}
		}
		public string UVSSleeperTypeLabel
		{
			get
			{
				// Captions the row's SleeperType text, which is filled from SleeperSizeType.
				return ResourceFile.UVSSleeperTypeLabel;
			}
		}
		public string UVSFifthWheelTypeLabel
		{
			get
			{
				return ResourceFile.UVSFifthWheelTypeLabel;
			}
		}
		public string UVSAluminumFuelTankLabel
		{
			get
			{
				return ResourceFile.UVSAluminumFuelTankLabel;
			}
		}
		public string UVSSingleFuelTankLabel
		{
			get
			{
				return ResourceFile.UVSSingleFuelTankLabel;
			}
		}
		public string UVSAirFairingLabel
		{
			get
			{
				return ResourceFile.UVSAirFairingLabel;
			}
		}
		public string UVSAirRideCabLabel
		{
			get
			{
				return ResourceFile.UVSAirRideCabLabel;
			}
		}
		public string UVSDoubleBunkLabel
		{
			get
			{
				return ResourceFile.UVSDoubleBunkLabel;
			}
		}
		public string UVSAirConditionerLabel
		{
			get
			{
				return ResourceFile.UVSAirConditionerLabel;
			}
		}
		public string UVSPowerLockLabel
		{
			get
			{
				return ResourceFile.UVSPowerLockLabel;
			}
		}
		public string UVSPowerMirrorLabel
		{
			get
			{
				return ResourceFile.UVSPowerMirrorLabel;
			}
		}
		public string UVSPowerWindowLabel
		{
			get
			{
				return ResourceFile.UVSPowerWindowLabel;
			}
		}
		public string UVSApuLabel
		{
			get
			{
				return ResourceFile.UVSApuLabel;
			}
		}
		public string UVSPlywoodLiningLabel
		{
			get
			{
				return ResourceFile.UVSPlywoodLiningLabel;
			}
		}
		public string UVSTranslucentRoofLabel
		{
			get
			{
				return ResourceFile.UVSTranslucentRoofLabel;
			}
		}
		public string UVSWoodSlatsLabel
		{
			get
			{
				return ResourceFile.UVSWoodSlatsLabel;
			}
		}
		public string UVSFloorTypeLabel
		{
			get
			{
				return ResourceFile.UVSFloorTypeLabel;
			}
		}
		public string UVSDropDeckLabel
		{
			get
			{
				return ResourceFile.UVSDropDeckLabel;
			}
		}
		public string UVSBellyBoxLabel
		{
			get
			{
				return ResourceFile.UVSBellyBoxLabel;
			}
		}
		/// <summary>
		/// The MOT label has no matching vehicle property in this class.
		/// </summary>
		public string UVSMOTUntilLabel
		{
			get
			{
				return ResourceFile.UVSMOTUntilLabel;
			}
		}
		public string UVSProductTypeNameLabel
		{
			// MapToUsedVehicleDetailsDto does not copy this caption into rows, so only views bound
			// to the UVSVehicleResult itself reach it.
			get
			{
				return ResourceFile.UVSProductTypeNameLabel;
			}
		}
	}

	/// <summary>
	/// This is one page of search results. Page, FirstPage, LastPage and the counts are taken from
	/// the payload as they are. Nothing here checks that they agree with each other or with the
	/// length of the Results list.
	/// </summary>
	public class DataParentResult
	{
		/// <summary>
		/// Despite its name this is a single DataChildResult, not a list. The hits sit one level
		/// further down, in that object's own Results.
		/// </summary>
		public DataChildResult Results { get; set; }
		public string Query { get; set; }
		/// <summary>
		/// Kept as a string. The facet data used in mapping is the typed Count list on
		/// DataChildResult, not this member.
		/// </summary>
		public string Facets { get; set; }
		/// <summary>
		/// Left as object, so Newtonsoft.Json fills it with a JToken for an object or array payload
		/// and with a primitive for a plain value.
		/// </summary>
		public object GeoFacets { get; set; }
		public int Page { get; set; }
		public int TotalResults { get; set; }
		public int ResultsOnPage { get; set; }
		public int VisiblePagesCount { get; set; }
		public int TotalPagesCount { get; set; }
		public int FirstPage { get; set; }
		public int LastPage { get; set; }
	}

	/// <summary>
	/// This holds the hits together with the total hit count. Count holds per-facet aggregates,
	/// which are used for things such as category totals.
	/// </summary>
	public class DataChildResult
	{
		public Query Query { get; set; }
		/// <summary>
		/// Null when the payload omits it. MapToUsedVehicleDetailsDto then returns an empty
		/// collection.
		/// </summary>
		public List<UVSVehicleResult> Results { get; set; }
		public int TotalNumberOfResults { get; set; }
		/// <summary>
		/// Only MapToUsedVehicleDto reads this list. It flattens every facet's Values into one list
		/// before it matches type names.
		/// </summary>
		public List<Count> Count { get; set; }
	}

	/// <summary>
	/// This is one facet bucket: a name and the number of hits that fall under it.
	/// </summary>
	public class Value
	{
		public string Name { get; set; }
		/// <summary>
		/// A missing AggregateCount stays 0, and MapToUsedVehicleDto treats that the same as a type
		/// with no vehicles.
		/// </summary>
		public int AggregateCount { get; set; }
	}

	/// <summary>
	/// This is one facet, identified by Name, with its buckets in Values.
	/// </summary>
	public class Count
	{
		/// <summary>
		/// Facet names play no part in matching. MapToUsedVehicleDto looks only at Value names, so
		/// a bucket under any facet can supply a type's count.
		/// </summary>
		public string Name { get; set; }
		public List<Value> Values { get; set; }
	}

	/// <summary>
	/// Data wraps the result page together with a separate integer Count.
	/// </summary>
	public class Data
	{
		public DataParentResult Results { get; set; }
		/// <summary>
		/// This Count is separate from the facet Count lists, and neither mapping method reads it.
		/// </summary>
		public int Count { get; set; }
	}

	/// <summary>
	/// This is the outer envelope of the inventory response. Only Data carries the payload. The
	/// other members are shaped like a serialized server-side JSON result wrapper and are left
	/// untyped as object.
	/// </summary>
	public class UVSInventory
	{
		public object ContentEncoding { get; set; }
		public object ContentType { get; set; }
		/// <summary>
		/// Both mapping methods start here. A null Data gives every type a count of 0 in
		/// MapToUsedVehicleDto and no rows in MapToUsedVehicleDetailsDto, and neither case throws.
		/// </summary>
		public Data Data { get; set; }
		public int JsonRequestBehavior { get; set; }
		public object MaxJsonLength { get; set; }
		public object RecursionLimit { get; set; }

		/// <summary>
		/// One entry per displayed vehicle type (ResourceFile.UsedVehicleDisplayedTypes), with the
		/// number of vehicles the facet counts give for that type at the searched location.
		/// </summary>
		public List<UsedVehicleSales> MapToUsedVehicleDto(string locationAlias = null)
		{
			// If any level from Data down to the Count list is missing, the null-conditional chain
			// falls back to an empty list. Facets that are null or have null Values are dropped,
			// and buckets from all remaining facets are merged into one list in facet order.
			var facetValues = Data?.Results?.Results?.Count?.Where(facet => facet?.Values != null).SelectMany(facet => facet.Values).ToList() ?? new List<Value>();
			var usedVehicleSales = new List<UsedVehicleSales>();
			// Types keep the order of the '|'-separated resource string. For example,
			// "Truck|Tractor" gives two entries with Truck first, and a name listed twice gives
			// two entries.
			foreach (var type in ResourceFile.UsedVehicleDisplayedTypes.Split('|'))
			{
				// The first bucket whose name equals the type, ignoring case, supplies the count,
				// so an earlier facet wins over a later one. If nothing matches, the count is 0.
				// For example, the bucket {Name "TRUCK", AggregateCount 12} gives type "Truck" a
				// count of 12, and "Tractor" gets 0.
				var count = facetValues.FirstOrDefault(value => string.Equals(value.Name, type, StringComparison.OrdinalIgnoreCase))?.AggregateCount ?? 0;
				// HasCount mirrors count > 0. Image and display text are looked up by the
				// lower-cased type name, so every listed type must be a key in both
				// CommonExtentions lookups. A null locationAlias becomes an empty string, and
				// FirstPageUrl always starts empty.
				usedVehicleSales.Add(new UsedVehicleSales
				{
					Type = type,
					Count = count,
					HasCount = count > 0,
					Image = CommonExtentions.VehicleImageSelector[type.ToLower()],
					FormattedVehicleTypeDisplay = CommonExtentions.VehicleDisplay[type.ToLower()],
					CurrentLocationAlias = locationAlias ?? string.Empty,
					FirstPageUrl = string.Empty
				});
			}
			// The first type that has vehicles is the one the search shows.
			var shown = usedVehicleSales.FirstOrDefault(sales => sales.HasCount);
			// If no type has a count above 0, nothing is selected. With counts 0, 12 and 5, only
			// the second entry gets IsSelected.
			if (shown != null)
				shown.IsSelected = true;
			// The list always holds one entry per displayed type, whatever the response contained.
			return usedVehicleSales;
		}

		/// <summary>
		/// The vehicles of one result page as listing rows, each with its captions.
		/// </summary>
		public UsedVehicleDetailsWithSorting MapToUsedVehicleDetailsDto()
		{
			// A null at any level from Data down to the hit list gives an empty collection instead
			// of an exception. Rows follow the order of the hits in the payload, and each hit is
			// mapped once, so the Images getter parses its JSON at most once per row.
			var vehicles = Data?.Results?.Results?.Results ?? new List<UVSVehicleResult>();
			// Price text stays empty unless ListPrice is above 0. Image is null when ImagesJson is
			// null or empty, or when it parses to no entries; otherwise it is the first entry's
			// URL, while DetailImages keeps the raw JSON. Bools become "True" or "False", and
			// IsManagerSpecial becomes "YES" or "NO". Doubles go through Convert.ToString in the
			// current culture. Captions are copied at mapping time, so rows keep the resource text
			// of that moment and do not follow later culture changes.
			return new UsedVehicleDetailsWithSorting
			{
				UsedVehicleSalesTypeDetails = new ObservableCollection<UsedVehicleSalesTypeDetails>(vehicles.Select(vehicle => new UsedVehicleSalesTypeDetails
				{
					Year = vehicle.Year,
					VehicleMake = vehicle.ManufacturerName,
					Odometer = vehicle.OdometerReading,
					Price = vehicle.ListPrice > 0 ? Convert.ToString(vehicle.ListPrice) : string.Empty,
					PriceCurrency = vehicle.Currency,
					VehicleNumber = vehicle.ProductId,
					VehicleType = vehicle.ProductTypeName,
					Image = string.IsNullOrEmpty(vehicle.ImagesJson) ? null : vehicle.Images?.FirstOrDefault()?.URL,
					DetailImages = vehicle.ImagesJson,
					ManufacturerName = vehicle.ManufacturerName,
					EngineManufacturer = vehicle.EngineManufacturer,
					EngineModel = vehicle.EngineModel,
					TransmissionType = vehicle.TransmissionType,
					TransmissionSpeeds = Convert.ToString(vehicle.TransmissionSpeeds),
					LiftGate = vehicle.Liftgate,
					Model = vehicle.Model,
					VinNumber = vehicle.VinNumber,
					EngineHp = Convert.ToString(vehicle.EngineHorsePower),
					Suspension = vehicle.SuspensionType,
					IsSpecialPrice = vehicle.IsManagerSpecial ? "YES" : "NO",
					ProductTypeName = vehicle.ProductTypeName,
					SalesBranchName = vehicle.SalesContactLocationName,
					SalesSalesCity = vehicle.CityName,
					SalesState = vehicle.StateName,
					SalesZip = vehicle.ZipCode,
					SalesLocationCode = Convert.ToString(vehicle.SalesContactLocationCode),
					VehicleColor = vehicle.Color,
					GVW = Convert.ToString(vehicle.GVW),
					CA = Convert.ToString(vehicle.CabToAxle),
					LiftGateType = vehicle.LiftgateType,
					LiftGateExtended = Convert.ToString(vehicle.Extended),
					LiftGateSideGate = Convert.ToString(vehicle.Sidegate),
					Ramp = Convert.ToString(vehicle.Ramp),
					RefrigeratorMake = vehicle.RefrigeratorManufacturer,
					RefrigeratorModel = vehicle.RefrigeratorModel,
					ReeferElectricStandby = vehicle.ElectricStandby,
					ReeferEngineHours = Convert.ToString(vehicle.RefeerEngineHours),
					ColdPlate = Convert.ToString(vehicle.ColdPlate),
					BodyLength = Convert.ToString(vehicle.BodyLength),
					BodyHeight = Convert.ToString(vehicle.BodyHeight),
					BodyWidth = Convert.ToString(vehicle.BodyWidth),
					RearDoor = vehicle.RearDoorType,
					TransmissionManufacturer = vehicle.TransmissionManufacturer,
					TransmissionModel = vehicle.TransmissionModel,
					GearRatio = Convert.ToString(vehicle.GearRatio),
					WetKit = Convert.ToString(vehicle.WetKit),
					PtoPump = Convert.ToString(vehicle.PtoPump),
					SuspensionManufacturer = vehicle.SuspensionManufacturer,
					SuspensionModel = vehicle.SuspensionModel,
					AirRideSlidingRearAxle = Convert.ToString(vehicle.AirRideSlidingRearAxle),
					AirConditioner = vehicle.AirConditioner,
					SeatType = vehicle.SeatType,
					Etrac = Convert.ToString(vehicle.Etrac),
					LogisticPost = Convert.ToString(vehicle.LogisticPosts),
					RoadSideDoor = vehicle.RoadSideDoor,
					DoubleSideDoor = Convert.ToString(vehicle.DoubleSideDoor),
					CurbSideDoor = vehicle.CurbSideDoor,
					CurtainSideDoor = Convert.ToString(vehicle.CurtainSideDoor),
					Wheelbase = Convert.ToString(vehicle.WheelBase),
					BreakType = vehicle.BrakeType,
					RearAxleManufacturer = vehicle.RearAxleManufacturer,
					RearAxleModel = vehicle.RearAxleModel,
					RearAxleType = vehicle.RearAxleType,
					Wheels = vehicle.WheelType,
					LiterEngine = Convert.ToString(vehicle.LiterEngine),
					SleeperSize = Convert.ToString(vehicle.SleeperSize),
					SleeperType = vehicle.SleeperSizeType,
					FifthWheelType = vehicle.FifthWheelType,
					AluminumFuelTank = Convert.ToString(vehicle.AluminiumFuelTanks),
					SingleFuelTank = Convert.ToString(vehicle.SingleFuelTank),
					AirFairing = vehicle.AirFairings,
					AirRideCab = Convert.ToString(vehicle.AirRideCab),
					DoubleBunk = Convert.ToString(vehicle.DoubleBunk),
					PowerLock = vehicle.PowerLocks,
					PowerMirror = vehicle.PowerMirrors,
					PowerWindow = vehicle.PowerWindows,
					Apu = Convert.ToString(vehicle.Apu),
					PlywoodLining = Convert.ToString(vehicle.PlywoodLining),
					TranslucentRoof = vehicle.TranslucentRoof,
					WoodSlats = Convert.ToString(vehicle.WoodSlats),
					FloorType = vehicle.FloorType,
					DropDeck = Convert.ToString(vehicle.DropDeck),
					BellyBox = Convert.ToString(vehicle.BellyBox),
					Reefer = vehicle.RefrigeratorManufacturer,
					PhysicalLocationHierarchy = vehicle.StateName,
					VinNumberLabel = vehicle.UVSVinNumberLabel,
					EngineHpLabel = vehicle.UVSEngineHpLabel,
					ReeferLabel = vehicle.UVSReeferLabel,
					SuspensionLabel = vehicle.UVSSuspensionLabel,
					VehicleColorLabel = vehicle.UVSVehicleColorLabel,
					GVWLabel = vehicle.UVSGVWLabel,
					CALabel = vehicle.UVSCALabel,
					LiftGateTypeLabel = vehicle.UVSLiftGateTypeLabel,
					LiftGateExtendedLabel = vehicle.UVSLiftGateExtendedLabel,
					LiftGateSideGateLabel = vehicle.UVSLiftGateSideGateLabel,
					RampLabel = vehicle.UVSRampLabel,
					RefrigeratorMakeLabel = vehicle.UVSRefrigeratorMakeLabel,
					RefrigeratorModelLabel = vehicle.UVSRefrigeratorModelLabel,
					ReeferMlTipTempLabel = vehicle.UVSReeferMlTipTempLabel,
					ReeferElectricStandbyLabel = vehicle.UVSReeferElectricStandbyLabel,
					ReeferEngineHoursLabel = vehicle.UVSReeferEngineHoursLabel,
					ColdPlateLabel = vehicle.UVSColdPlateLabel,
					BodyLengthLabel = vehicle.UVSBodyLengthLabel,
					BodyHeightLabel = vehicle.UVSBodyHeightLabel,
					BodyWidthLabel = vehicle.UVSBodyWidthLabel,
					RearDoorLabel = vehicle.UVSRearDoorLabel,
					TransmissionManufacturerLabel = vehicle.UVSTransmissionManufacturerLabel,
					TransmissionModelLabel = vehicle.UVSTransmissionModelLabel,
					GearRatioLabel = vehicle.UVSGearRatioLabel,
					WetKitLabel = vehicle.UVSWetKitLabel,
					PtoPumpLabel = vehicle.UVSPtoPumpLabel,
					SuspensionManufacturerLabel = vehicle.UVSSuspensionManufacturerLabel,
					SuspensionModelLabel = vehicle.UVSSuspensionModelLabel,
					AirRideSlidingRearAxleLabel = vehicle.UVSAirRideSlidingRearAxleLabel,
					SeatTypeLabel = vehicle.UVSSeatTypeLabel,
					EtracLabel = vehicle.UVSEtracLabel,
					LogisticPostLabel = vehicle.UVSLogisticPostLabel,
					RoadSideDoorLabel = vehicle.UVSRoadSideDoorLabel,
					CurbSideDoorLabel = vehicle.UVSCurbSideDoorLabel,
					CurtainSideDoorLabel = vehicle.UVSCurtainSideDoorLabel,
					VehicleNumberLabel = vehicle.UVSVehicleNumberLabel,
					WheelbaseLabel = vehicle.UVSWheelbaseLabel,
					BreakTypeLabel = vehicle.UVSBreakTypeLabel,
					LiterEngineLabel = vehicle.UVSLiterEngineLabel,
					RearAxleManufacturerLabel = vehicle.UVSRearAxleManufacturerLabel,
					RearAxleModelLabel = vehicle.UVSRearAxleModelLabel,
					RearAxleTypeLabel = vehicle.UVSRearAxleTypeLabel,
					WheelsLabel = vehicle.UVSWheelsLabel,
					SleeperSizeLabel = vehicle.UVSSleeperSizeLabel,
					SleeperTypeLabel = vehicle.UVSSleeperTypeLabel,
					FifthWheelTypeLabel = vehicle.UVSFifthWheelTypeLabel,
					AluminumFuelTankLabel = vehicle.UVSAluminumFuelTankLabel,
					SingleFuelTankLabel = vehicle.UVSSingleFuelTankLabel,
					AirFairingLabel = vehicle.UVSAirFairingLabel,
					AirRideCabLabel = vehicle.UVSAirRideCabLabel,
					DoubleBunkLabel = vehicle.UVSDoubleBunkLabel,
					AirConditionerLabel = vehicle.UVSAirConditionerLabel,
					PowerLockLabel = vehicle.UVSPowerLockLabel,
					PowerMirrorLabel = vehicle.UVSPowerMirrorLabel,
					PowerWindowLabel = vehicle.UVSPowerWindowLabel,
					ApuLabel = vehicle.UVSApuLabel,
					PlywoodLiningLabel = vehicle.UVSPlywoodLiningLabel,
					TranslucentRoofLabel = vehicle.UVSTranslucentRoofLabel,
					WoodSlatsLabel = vehicle.UVSWoodSlatsLabel,
					FloorTypeLabel = vehicle.UVSFloorTypeLabel,
					DropDeckLabel = vehicle.UVSDropDeckLabel,
					BellyBoxLabel = vehicle.UVSBellyBoxLabel,
					MOTUntilLabel = vehicle.UVSMOTUntilLabel,
				}))
			};
		}
	}
	/// <summary>
	/// An image entry parsed from UVSVehicleResult.ImagesJson.
	/// </summary>
	public class Images
	{
		/// <summary>
		/// In MapToUsedVehicleDetailsDto the first entry's URL becomes a row's Image. AlternateText
		/// is not mapped.
		/// </summary>
		public string URL { get; set; }
		public string AlternateText { get; set; }
	}
}
