/*
 * Plain data classes that hold the JSON sent to and received from remote services, read and
 * written by Newtonsoft.Json through their public properties. Nested classes mirror the nesting of
 * the JSON: a unit result bundles its summary, detail, appointment and groups, and group, history,
 * location and update responses wrap their payload in a data object beside an errors list. Almost
 * every member is an auto-property. The exceptions are the Vehicle methods that decide which
 * properties get written, and the width properties on GroupInfo and History, which are computed
 * from the shared BaseContentPage.screenWidth each time they are read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Drawing;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
	[ExcludeFromCodeCoverage]
	public class UnitAppointment
	{
        /// <summary>
        /// Dates, times and work items stay as raw text here, so no date parsing happens when this
        /// object is read.
        /// </summary>
        public string appointmentId { get; set; }
        public string appointmentDate { get; set; }
        public string appointmentStatus { get; set; }
        public string appointmentStartTime { get; set; }
        public string appointmentEndTime { get; set; }
	    public string appointmentType { get; set; }
        public string appointmentLocation { get; set; }
        public string appointmentWorkItems { get; set; }
    }

	[ExcludeFromCodeCoverage]
    public class UnitResults
    {
        /// <summary>
        /// Newtonsoft matches JSON keys to property names without regard to case on reading, so
        /// these lower-case names also accept differently cased keys.
        /// </summary>
        public bool hasPendingTasks { get; set; }
        public bool hasAppointment { get; set; }
        public bool hasOpenDefects { get; set; }
        public string currentStatusStage { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Nullable so that a missing or null value in the JSON leaves null instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? openDefectDate { get; set; }
        public List<Group> groups { get; set; }
        public UnitSummary unitSummary { get; set; }
        public UnitDetail unitDetail { get; set; }
        public UnitAppointment unitAppointment { get; set; }
        public List<Workflow> workflows { get; set; }
        public ActiveStatusStep activeStatusStep { get; set; }

    }

    [ExcludeFromCodeCoverage]
	public class UnitDetail
    {
        /// <summary>
        /// Numeric-looking values such as horsepower, cylinder count and GVW are strings, so a JSON
        /// number is read in as text and no numeric check takes place.
        /// </summary>
        public string engineMake { get; set; }
        public string engineModel { get; set; }
        public string unitType { get; set; }
        public DateTime? vehicleLicenseDate { get; set; }
        public string vehicleLicenseTag { get; set; }
        public string accountMgrNational { get; set; }
        public string chassisAxleCount { get; set; }
        public string chassisGearRatio { get; set; }
        public string transMake { get; set; }
        public string transModel { get; set; }
        public string transNoSpeeds { get; set; }
        public string suspensionMake { get; set; }
        public string suspensionType { get; set; }
        public string vehicleGVWQty { get; set; }
        public string engineEstLife { get; set; }
        public string engineHP { get; set; }
        public string engineNumCylinders { get; set; }
        public DateTime? leaseExpirationDate { get; set; }
        public string leaseTermMonths { get; set; }
        public string tireSizeFront { get; set; }
        public string tireSizeRear { get; set; }
        public string SuspensionModel { get; set; }
        public string accountNumber { get; set; }
        public bool isShared { get; set; }
        public bool isScanned { get; set; }
        public string tTTUnitType { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class Units
    {
        /// <summary>
        /// Holds one page of results, with previous and next holding the neighbouring page
        /// references as text.
        /// </summary>
        public int count { get; set; }
        public string previous { get; set; }
        public string next { get; set; }
        public List<UnitResults> results { get; set; }
    }

    [ExcludeFromCodeCoverage]
	public class UnitSummary
	{
        /// <summary>
        /// The same summary shape also comes back inside VehicleSummary from a group update.
        /// </summary>
        public string locationName { get; set; }
        public string unitID { get; set; }
        public string unitNumber { get; set; }
        public string customerUnitNumber { get; set; }
        public string vehicleVin { get; set; }
        public string odometer { get; set; }
        public string locationNumber { get; set; }
        public DateTime? nextPM { get; set; }
        public string vehicleYear { get; set; }
        public DateTime? pMLastDate { get; set; }
        public DateTime? pMNextDate { get; set; }
        public string vehicleMake { get; set; }
        public string chassisModel { get; set; }
    }

    /// <summary>
    /// Its property names parallel fields split across UnitDetail and UnitSummary (for example
    /// engineMake and EngineMake), but in PascalCase. Every date is nullable, so a value that is
    /// not known stays null.
    /// </summary>
    public class VehicleDetailsData
    {
        public DateTime? LastServiceDate { get; set; }

        public DateTime? NextServiceDate { get; set; }

        public string Tag { get; set; }

        public DateTime? TagExpiration { get; set; }

        public string LeaseTerm { get; set; }

        public DateTime? LeaseExpirationDate { get; set; }

        public string AccountManager { get; set; }

        public string EngineMake { get; set; }

        public string EngineHP { get; set; }

        public string EngineModel { get; set; }

        public string Cylinders { get; set; }

        public string EstimatedEngineLife { get; set; }

        public string SuspensionMake { get; set; }

        public string SuspensionType { get; set; }

        public string SuspensionModel { get; set; }

        public string TransmissionMake { get; set; }

        public string TransmissionSpeed { get; set; }

        public string TransmissionModel { get; set; }

        public string GearRatio { get; set; }

        public string FrontTireSize { get; set; }

        public string RearTireSize { get; set; }

        public string AxleCount { get; set; }

        public string Gvw { get; set; }
    }

	public class WorkItem
	{
		public int id { get; set; }
		public bool isDefect { get; set; }
		public bool createdByCustomer { get; set; }
		public string display { get; set; }
		/// <summary>
		/// Decimal, so fractional values keep their exact decimal digits.
		/// </summary>
		public decimal estimateTimeOfCompletion { get; set; }
		public string locationNumber { get; set; }
		public bool sopTask { get; set; }
		public int skillId { get; set; }
		public string type { get; set; }
		public bool isRequired { get; set; }
	}

    public class WorkRequest
	{
		public int id { get; set; }
		public string name { get; set; }
	}

	public class Appointment
	{

        public string CustomerUnitNumber { get; set; }
        public string ETC { get; set; }
        public string EndDate { get; set; }
        public string Id { get; set; }
        public string LocationId { get; set; }
        public string LocationNumber { get; set; }
        /// <summary>
        /// Unlike the other fields of this class, this is a non-nullable DateTime, so a missing
        /// value leaves DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }
        public string Status { get; set; }
        public string TooltipText { get; set; }
        public string TotalAppointments { get; set; }
        public string Type { get; set; }
        public string UnitNumber { get; set; }
        public string WorkItems { get; set; }

    }

	public class ConfirmedBlockedTimes
	{
		public DateTime end { get; set; }
		public DateTime start { get; set; }
	}

	/// <summary>
	/// The top of a three-level tree: an area holds sub-areas, and each sub-area holds its own
	/// positions and complaints.
	/// </summary>
	public class Area
	{
		public int id { get; set; }
		public string name { get; set; }
		public List<SubArea> subAreas { get; set; }
	}

	public class SubArea
	{
		public int id { get; set; }
		public string name { get; set; }
		public List<PositionArea> positions { get; set; }
		public List<ComplaintArea> complaints { get; set; }
	}

	public class PositionArea
	{
		public int id { get; set; }
		public string name { get; set; }
	}

	public class ComplaintArea
	{
		public int id { get; set; }
		public string name { get; set; }
	}


	/// <summary>
	/// The request body pairs the query text with a variables object that carries the customer and
	/// the work request.
	/// </summary>
	public class WorkRequestQuery
	{
		public string query { get; set; }
		public WorkRequestVariables variables { get; set; }
	}
	public class WorkRequestVariables
	{
		public Customer customer { get; set; }
		public WorkRequestData workRequest { get; set; }
	}

	public class WorkRequestData
	{
		public string unitNumber { get; set; }
		/// <summary>
		/// These ids are long while the ids in the Area tree are int, so an int id widens into them
		/// without loss.
		/// </summary>
		public long subAreaId { get; set; }
		public long positionId { get; set; }
		public long complaintId { get; set; }
		public string comments { get; set; }
		public string locationCode { get; set; }
	}

	public class ExpressInterest
	{
		public string Company { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string City { get; set; }
		public string StateCode { get; set; }
		public string Country { get; set; }
		public string Language { get; set; }
		public string Region { get; set; }
		public string UTCLocationCode { get; set; }
		public string Comments { get; set; }
		public bool RigDig { get; set; }
		public bool RequestAppointment { get; set; }
		public string AppointmentDate { get; set; }
		public string AppointmentTime { get; set; }
		/// <summary>
		/// Typed as object, so any JSON shape is accepted, and the reader must check the runtime
		/// type before use.
		/// </summary>
		public object InquiryTopicCode { get; set; }
		public object Inquiry { get; set; }
		public string CSource { get; set; }
		public string CMedium { get; set; }
		public string CContent { get; set; }
		public string CTerm { get; set; }
		public string CCampaign { get; set; }
		public string HowSoon { get; set; }
		public string VehicleNumber { get; set; }
	}

	public class ExpressInterestResponse
	{
		public string Status { get; set; }
		public int StatusCode { get; set; }
		public string StatusMessage { get; set; }
		public int ObjectID { get; set; }
		/// <summary>
		/// Also object-typed, so the shape of the result is not fixed by this class.
		/// </summary>
		public object UpdatedResult { get; set; }
	}
	
	
	[ExcludeFromCodeCoverage]
	public class MapCoordinates
	{
		public string pinName { get; set; }
		public string pinAddress { get; set; }
		/// <summary>
		/// Double and double are the same type, so these behave like the double radius below.
		/// </summary>
		public Double latitudes { get; set; }
		public Double longitudes { get; set; }
		public string locationId { get; set; }
		public bool isShowRedoSearchButton { get; set; }
		public double radiusWhileZooming { get; set; }
	}

	public class EndShareResponse
	{
		public EndShareData data { get; set; }
	}
	
	public class EndShareData
	{
		public bool endSharedGroup { get; set; }
	}

	public class Group
	{
		public int id { get; set; }
		public string name { get; set; }
	}

	public class GroupInfo
	{
		public int id { get; set; }
		public string name { get; set; }
		/// <summary>
		/// Both widths subtract a 20 margin before scaling, e.g. a screenWidth of 400 gives (400 -
		/// 20) * 0.33 = 125.4 here and 190 for two elements. The values are recomputed on every
		/// read, so they follow later changes to the static width. Newtonsoft also writes
		/// getter-only properties when serializing.
		/// </summary>
		public double ButtonWidthThreeElements => (BaseContentPage.screenWidth - 20) * 0.33;
		public double ButtonWidthTwoElements => (BaseContentPage.screenWidth - 20) * 0.5;
		public double ScreenWidth => BaseContentPage.screenWidth;
		public string VerticaldotsAutomationId { get; set; }
		public string emailAutomationId { get; set; }
		public string groupAutomationId { get; set; }
	}

	public class Groups
	{
		public int count { get; set; }
		public string next { get; set; }
		public string previous { get; set; }
		public List<GroupsResult> results { get; set; }
	}

	public class GroupsResult
	{
		public string name { get; set; }
		public int id { get; set; }
		/// <summary>
		/// Each group carries both its vehicles and the history entries that go with it.
		/// </summary>
		public List<Vehicle> vehicles { get; set; }
		public List<History> history { get; set; }
	}

	public class Vehicle
	{
		public string accountNumber { get; set; }
		public string number { get; set; }
		public string vehicleNumber { get; set; }
		public string vin { get; set; }
		public string vehicleTypeName { get; set; }
		public string type { get; set; }

		/// <summary>
		/// Newtonsoft calls a public bool method named ShouldSerialize plus the exact property name
		/// before writing that property. Renaming the property without renaming the method makes
		/// the condition stop applying. A null or empty vehicleNumber is left out of the output.
		/// </summary>
		public bool ShouldSerializevehicleNumber()
		{
			return !string.IsNullOrEmpty(vehicleNumber);
		}

		/// <summary>
		/// A null or empty vin is left out of the output, in the same way.
		/// </summary>
		public bool ShouldSerializevin()
		{
			return !string.IsNullOrEmpty(vin);
		}

		/// <summary>
		/// A null or empty vehicleTypeName is left out of the output.
		/// </summary>
		public bool ShouldSerializevehicleTypeName()
		{
			return !string.IsNullOrEmpty(vehicleTypeName);
		}

		/// <summary>
		/// Always false, so type is never written on output, though it is still filled in when JSON
		/// is read. accountNumber and number have no such method and are always written, even when
		/// null.
		/// </summary>
		public bool ShouldSerializetype()
		{
			return false;
		}
	}

	public class GroupHistoryResponse
	{
		public GroupHistoryData data { get; set; }
		/// <summary>
		/// The errors list sits beside data, so a caller can get both a partial payload and error
		/// entries from one response.
		/// </summary>
		public List<Error> errors { get; set; }
	}

	public class GroupHistoryData
	{
		public Groups groups { get; set; }
	}

	public class GroupData
	{
		public int id { get; set; }
		public string name { get; set; }
		public List<History> history { get; set; }
	}

	public class History
	{
		public string userName { get; set; }
		public string userSSOId { get; set; }
		public string status { get; set; }
		public string role { get; set; }
		public string userNameAutomationId { get; set; }
		public string statusAutomationId { get; set; }
		public string roleAutomationId { get; set; }
		public double ScreenWidth => BaseContentPage.screenWidth;
		public string VerticaldotsAutomationId { get; set; }
		public int Id { get; set; }
		/// <summary>
		/// The margin is subtracted after scaling here, unlike GroupInfo: a screenWidth of 400
		/// gives 400 * 0.3 - 20 = 100, and the two-element width gives 380.
		/// </summary>
		public double ButtonWidthThreeElements => (BaseContentPage.screenWidth * 0.3) - 20;
		public double ButtonWidthTwoElements => BaseContentPage.screenWidth - 20;
	}

	public class UpdateGroupResponse
	{
		public UpdateGroupData data { get; set; }
		public List<Error> errors { get; set; }
	}

	public class UpdateGroupData
	{
		public UpdateGroup updateGroup { get; set; }
	}

	public class UpdateGroup
	{
		public int id { get; set; }
		public string name { get; set; }
		/// <summary>
		/// Each vehicle wraps a UnitSummary, so the updated group carries the same per-unit summary
		/// fields that UnitResults carries.
		/// </summary>
		public List<VehicleSummary> vehicles { get; set; }
	}

	public class VehicleSummary
	{
		public UnitSummary unitSummary { get; set; }
	}

	/// <summary>
	/// Each error gives a message, the line and column positions it refers to, and a path of
	/// segments as strings.
	/// </summary>
	public class Error
	{
		public string message { get; set; }
		public List<LocationError> locations { get; set; }
		public List<string> path { get; set; }
	}

	public class LocationError
	{
		public int line { get; set; }
		public int column { get; set; }
	}
	
	[ExcludeFromCodeCoverage]
	public class GetLocationByCodeResponse
	{
		public GetLocationByCodeResponseData data { get; set; }
		public List<Error> errors { get; set; }
	}

	public class GetLocationByCodeResponseData
	{
		/// <summary>
		/// The location payload uses a type from the ServiceModels namespace rather than one
		/// declared here.
		/// </summary>
		public ServiceModels.DomicileLocationResponse location { get; set; }
	}
}
