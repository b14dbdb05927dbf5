/*
 * Models for a GraphQL-style service: GraphqlResponse wraps a Data envelope whose properties hold
 * the possible result fields, and the request classes pair a query string with a variables object.
 * Several location types have copy constructors that turn a DBModels record, or a Locations
 * response, into a flat object for the app. A null source leaves every property at its default.
 * DomicileLocation can also turn a pipe-separated opening-hours string into one StoreTimes per
 * day, by chaining GetShopTimings, GetDayTimings and GetDate. None of these types share state, and
 * no call order is needed beyond building each object before reading it.
 */
using Rg.Plugins.Popup.Pages;
using ZenleFen.Interfaces;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenleFen.Models
{

	/// <summary>
	/// Each property is one result field a response may carry. Whatever a given response does not
	/// include stays at its default (null, false, or an empty value), so readers check the field
	/// they asked for.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class Data
	{
		public Driver driver { get; set; }
		public FuelReceipt fuelReceipt { get; set; }
		public List<WorkItem> pendingWorkItems { get; set; }
		public List<WorkItem> workItems { get; set; }
		public List<ConfirmedBlockedTimes> confirmedBlockedTimes { get; set; }
		public CreateNewAppointment createNewAppointment { get; set; }
		/// <summary>
		/// The property is named updateAppointment, while its type is UpdatedAppointment; the
		/// property name is the key matched in the payload.
		/// </summary>
		public UpdatedAppointment updateAppointment { get; set; }
		public bool AddWorkRequest { get; set; }
		public ObservableCollection<WorkRequest> workRequest { get; set; }
		public bool CancelAppointment { get; set; }
		public bool DeleteWorkItem { get; set; }
		public Groups groups { get; set; }
		public CreateRoadsideCase createRoadsideCase { get; set; }
		public InitVehicleInspection initVehicleInspection { get; set; }
		public List<AvailableTimeSlot> availableTimeSlots { get; set; }
		public CreateInspection createInspection { get; set; }
		public Inspection inspection { get; set; }
		public InspectionHistory inspectionHistory { get; set; }
		public Defects defects { get; set; }
		public string shareEdvirPDF { get; set; }
		public string inspectionPDFUrl { get; set; }
		public Defer defer { get; set; }
		public List<UpdateDefect> updateDefects { get; set; }
		public Locations availableCheckIn { get; set; }
		public Locations location { get; set; }
		public bool deferEldDefects { get; set; }
		public List<Area> areas { get; set; }
		public List<AvailableTimeSlot> workingHoursByLocation { get; set; }
		public RecheduleServiceResponse rescheduleServiceDetails { get; set; }
		public global::ZalvoLix.ScheduleMaintenance.Models.ScheduleServiceDetails scheduleServiceDetails { get; set; }

	}

	/// <summary>
	/// Signed-in driver record. Its lists and nested objects stay null until they are filled.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class Driver
	{
		public string id { get; set; }
		public string name { get; set; }
		public bool authenticated { get; set; }
		public List<string> accounts { get; set; }
		public List<string> sharedAccounts { get; set; }
		public List<string> sharedVehicles { get; set; }
		public double latitude { get; set; }
		public double longitude { get; set; }
		public string roadAssistancePhoneNumber { get; set; }
		public Contract contract { get; set; }
		public Units units { get; set; }
		public FuelReceiptResults fuelReceipts { get; set; }
		public List<ScannedVehicles> scannedVehicles { get; set; }

		/// <summary>
		/// Returns true only when accounts is non-null. It reads no other member.
		/// </summary>
		public bool ShouldSerializeLessee_NR()
		{
			return accounts != null;
		}
	}

	/// <summary>
	/// Trimmed driver shape. Its only nullable flag is authenticated, so a missing value stays
	/// distinguishable from false.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class DriverDetails
	{
		public string roadAssistancePhoneNumber { get; set; }
		public bool? authenticated { get; set; }
		public ContractDetails contract { get; set; }
		public List<string> sharedAccounts { get; set; }
		public List<string> sharedVehicles { get; set; }
		public List<ScannedVehicles> scannedVehicles { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class Fuel
	{
		public DateTime effectiveDate { get; set; }
		public double dieselUnitPrice { get; set; }
		public double defUnitPrice { get; set; }
		public string displayDieselPrice { get; set; }
		public string displayDefPrice { get; set; }

		public Fuel()
		{

		}

		/// <summary>
		/// Copies the five price fields from the stored record. With a null record the prices stay
		/// 0, effectiveDate stays DateTime.MinValue and both display strings stay null.
		/// </summary>
		public Fuel(DBModels.LocationFuel locationFuel)
		{
			if (locationFuel != null)
			{
				defUnitPrice = locationFuel.defUnitPrice;
				effectiveDate = locationFuel.effectiveDate;
				dieselUnitPrice = locationFuel.dieselUnitPrice;
				displayDieselPrice = locationFuel.displayDieselPrice;
				displayDefPrice = locationFuel.displayDefPrice;
			}
		}
	}

	/// <summary>
	/// Flat location view, built either from a Locations response or from a stored coordinates
	/// record. Address, LocationAddress, PhoneNumber and the AutomationId strings are set by
	/// neither constructor.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class GeoLocation
	{
		public int Id { get; set; }
		public double ProximityDistance { get; set; }
		public int LocationId { get; set; }
		public double DrivingDistance { get; set; }
		public string LocationCode { get; set; }
		public string LocationName { get; set; }
		public string BuNumber { get; set; }
		public string BuName { get; set; }
		public int OperatingRegionNo { get; set; }
		public string OperatingRegion { get; set; }
		public string Street1 { get; set; }
		public string Street2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string Zip { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public string Country { get; set; }
		public string TimeZone { get; set; }
		public string OnDemand { get; set; }
		public Rental LocationRentals { get; set; }
		public Shop LocationShop { get; set; }
		public UsedVehicleSales LocationUsedVehicleSales { get; set; }
		public Fuel Fuel { get; set; }
		public string Address { get; set; }
		public bool IsCaptive { get; set; }
		public bool IsAlrarel { get; set; }
		public string LocationAddress { get; set; }
		public string PhoneNumber { get; set; }
		public string LocationNameAutomationId { get; set; }
		public string Street2AutomationId { get; set; }
		public string LocationAddressAutomationId { get; set; }
		public string PhoneNumberAutomationId { get; set; }
		public string SearchPlusAutomationId { get; set; }

		public GeoLocation()
		{
		}

		/// <summary>
		/// A non-null location must also carry a LocationSummary, because every summary field is
		/// read from it. Convert.ToString turns a null Zip or Country into an empty string and the
		/// bool OnDemand into "True" or "False". Convert.ToInt32 on a null OperatingRegionNo boxes
		/// it to null and yields 0. The rental, shop, used-sales and fuel objects are shared by
		/// reference, not copied.
		/// </summary>
		public GeoLocation(Locations location)
		{
			if (location != null)
			{
				Latitude = location.LocationSummary.Latitude;
				Longitude = location.LocationSummary.Longitude;
				City = location.LocationSummary.City;
				Country = Convert.ToString(location.LocationSummary.Country);
				LocationCode = location.LocationSummary.LocationCode;
				LocationName = location.LocationSummary.LocationName;
				State = location.LocationSummary.State;
				Street2 = location.LocationSummary.Street2;
				Zip = Convert.ToString(location.LocationSummary.Zip);
				LocationRentals = location.Rental;
				LocationShop = location.Shop;
				LocationUsedVehicleSales = location.UsedVehicleSales;
				BuName = location.LocationSummary.BuName;
				BuNumber = location.LocationSummary.BuNumber;
				DrivingDistance = location.LocationSummary.DrivingDistance;
				OnDemand = Convert.ToString(location.LocationSummary.OnDemand);
				OperatingRegion = location.LocationSummary.OperatingRegion;
				OperatingRegionNo = Convert.ToInt32(location.LocationSummary.OperatingRegionNo);
				Street1 = location.LocationSummary.Street1;
				TimeZone = location.LocationSummary.TimeZone;
				ProximityDistance = location.LocationSummary.ProximityDistance;
				LocationId = location.LocationSummary.LocationId;
				IsCaptive = location.LocationSummary.IsCaptive;
				Fuel = location.Fuel;
				IsAlrarel = location.IsAlrarel;
			}
		}

		/// <summary>
		/// The field types already match, so values copy straight across. LocationRentals,
		/// LocationShop, LocationUsedVehicleSales and Fuel stay null on this path.
		/// </summary>
		public GeoLocation(DBModels.CoordinatesInformation location)
		{
			if (location != null)
			{
				Latitude = location.Latitude;
				Longitude = location.Longitude;
				City = location.City;
				Country = location.Country;
				LocationCode = location.LocationCode;
				LocationName = location.LocationName;
				State = location.State;
				Street2 = location.Street2;
				Zip = location.Zip;
				LocationId = location.LocationId;
				ProximityDistance = location.ProximityDistance;
				BuName = location.BuName;
				BuNumber = location.BuNumber;
				DrivingDistance = location.DrivingDistance;
				OnDemand = location.OnDemand;
				OperatingRegion = location.OperatingRegion;
				OperatingRegionNo = location.OperatingRegionNo;
				Street1 = location.Street1;
				TimeZone = location.TimeZone;
				IsCaptive = location.IsCaptive;
				IsAlrarel = location.IsAlrarel;
			}
		}
	}

	/// <summary>
	/// Same shape as Locations but with no Fuel or IsAlrarel. Here OnDemand is a string, not part
	/// of the summary.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class GeoLocationResponse
	{
		public LocationSummary LocationSummary { get; set; }
		public Rental Rental { get; set; }
		public Shop Shop { get; set; }
		public UsedVehicleSales UsedVehicleSales { get; set; }
		public string OnDemand { get; set; }
	}

	/// <summary>
	/// Outer wrapper of a response; the payload sits under data.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class GraphqlResponse
	{
		public Data data { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class Locations
	{
		public LocationSummary LocationSummary { get; set; }
		public Rental Rental { get; set; }
		public Shop Shop { get; set; }
		public UsedVehicleSales UsedVehicleSales { get; set; }
		public Fuel Fuel { get; set; }
		public bool IsAlrarel { get; set; }
	}

	/// <summary>
	/// Zip and Country are object, so any JSON shape deserializes into them. GeoLocation turns them
	/// into strings with Convert.ToString.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class LocationSummary
    {
        public string TimeZone { get; set; }
        public string LocationCode { get; set; }
        public string LocationName { get; set; }
        public string BuNumber { get; set; }
        public string BuName { get; set; }
        public int? OperatingRegionNo { get; set; }
        public string OperatingRegion { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public object Zip { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public object Country { get; set; }
        public bool OnDemand { get; set; }
        public double ProximityDistance { get; set; }
        public double DrivingDistance { get; set; }
        public int LocationId { get; set; }
        public bool IsCaptive { get; set; }
        public string MarketingName { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class Rental
	{
		public string Hours { get; set; }
		public string HoursOfOperation { get; set; }
		public string Phone { get; set; }
		public bool IsOpen24Hours { get; set; }
		public bool IsOpen7Days { get; set; }
		public bool IsOpe6Days { get; set; }
		public bool IsOpen5Days { get; set; }
		public bool Services { get; set; }

		public Rental()
		{

		}

		/// <summary>
		/// Phone is trimmed, and a null Phone becomes an empty string, so callers can show it
		/// without a null check. HoursOfOperation is not copied and stays null.
		/// </summary>
		public Rental(DBModels.LocationRental locationRental)
		{
			if (locationRental != null)
			{
				IsOpe6Days = locationRental.IsOpe6Days;
				IsOpen24Hours = locationRental.IsOpen24Hours;
				IsOpen5Days = locationRental.IsOpen5Days;
				IsOpen7Days = locationRental.IsOpen7Days;
				Hours = locationRental.Hours;
				Phone = locationRental.Phone != null? locationRental.Phone.Trim() : string.Empty;
				Services = locationRental.Services;
			}
		}
	}

	[ExcludeFromCodeCoverage]
	public class Shop
	{
		public string Hours { get; set; }
		public string HoursOfOperation { get; set; }
		public string Phone { get; set; }
		public string FaxShop { get; set; }
		public bool IsOpen24Hours { get; set; }
		public bool IsOpen7Days { get; set; }
		public bool IsOpen6Days { get; set; }
		public bool IsOpen5Days { get; set; }
		public bool RoadServiceOnly { get; set; }
		public bool MaintenanceOnly { get; set; }
		public bool FuelServiceOnly { get; set; }
		public bool RoadServiceandFuel { get; set; }
		public bool DieselOnly { get; set; }
		public bool FuelNone { get; set; }
		public bool DieselNearby { get; set; }
		public bool Showers { get; set; }
		public bool RestaurantNearby { get; set; }
		public bool MotelNearby { get; set; }
		public bool DriverLounge { get; set; }
		/// <summary>
		/// sqlite-net skips this property when it maps Shop to a table, so working hours are never
		/// stored with the row.
		/// </summary>
		[SQLite.Ignore]
		public List<WorkingHours> workingHours { get; set; }

		public Shop()
		{
		}

		/// <summary>
		/// Phone is trimmed and a null becomes empty, as in Rental. HoursOfOperation and
		/// workingHours are not copied.
		/// </summary>
		public Shop(DBModels.LocationShop locationShop)
		{
			if (locationShop != null)
			{
				DieselNearby = locationShop.DieselNearby;
				DieselOnly = locationShop.DieselOnly;
				DriverLounge = locationShop.DriverLounge;
				FaxShop = locationShop.FaxShop;
				FuelNone = locationShop.FuelNone;
				IsOpen24Hours = locationShop.IsOpen24Hours;
				IsOpen5Days = locationShop.IsOpen5Days;
				IsOpen6Days = locationShop.IsOpen6Days;
				IsOpen7Days = locationShop.IsOpen7Days;
				MotelNearby = locationShop.MotelNearby;
				Phone = locationShop.Phone != null ? locationShop.Phone.Trim() : string.Empty;
				RestaurantNearby = locationShop.RestaurantNearby;
				RoadServiceandFuel = locationShop.RoadServiceandFuel;
				RoadServiceOnly = locationShop.RoadServiceOnly;
				Showers = locationShop.Showers;
				Hours = locationShop.Hours;
				FuelServiceOnly = locationShop.FuelServiceOnly;
				MaintenanceOnly = locationShop.MaintenanceOnly;
			}
		}
	}

	[ExcludeFromCodeCoverage]
	public class UsedVehicleSales
	{
        public string Hours { get; set; }

		public string HoursOfOperation { get; set; }
        public string Phone { get; set; }
        public bool IsOpen24Hours { get; set; }
        public bool IsOpen7Days { get; set; }
        public bool IsOpe6Days { get; set; }
        public bool IsOpen5Days { get; set; }

		public UsedVehicleSales()
		{

		}

		/// <summary>
		/// A null Phone becomes an empty string, but a non-null one is copied as is, without
		/// trimming. HoursOfOperation is not copied.
		/// </summary>
		public UsedVehicleSales(DBModels.LocationUsedVehicleSales locationUsedVehicleSales)
		{
			if (locationUsedVehicleSales != null)
			{
                this.Hours = locationUsedVehicleSales.Hours;
                this.IsOpen24Hours = locationUsedVehicleSales.IsOpen24Hours;
                this.IsOpe6Days = locationUsedVehicleSales.IsOpe6Days;
                this.IsOpen5Days = locationUsedVehicleSales.IsOpen5Days;
                this.IsOpen7Days = locationUsedVehicleSales.IsOpen7Days;
                this.Phone = locationUsedVehicleSales.Phone != null ? locationUsedVehicleSales.Phone : string.Empty;
			}
		}

		/// <summary>
		/// The constructor does not fill these three, so they keep their defaults unless set
		/// elsewhere.
		/// </summary>
		public string Alias { get; set; }
		public bool HasVehiclesForSale { get; set; }
		public List<UsedVehicleType> VehicleTypes { get; set; }
	}

	public class CreateRoadsideCase
	{
		public List<string> caseNumbers { get; set; }
	}

	public class AppointmentData
	{
		public string locationNumber { get; set; }
		public string unitNumber { get; set; }
		public string startDate { get; set; }
		public int appointmentId { get; set; }
	}

	/// <summary>
	/// Variables for an appointment call. The work items travel as an ObservableCollection and are
	/// sent with the appointment and customer.
	/// </summary>
	public class AppointmentRequestVariables
	{
		public Customer customer { get; set; }
		public AppointmentData appointment { get; set; }
		public ObservableCollection<WorkItem> workItems { get; set; }
	}

	/// <summary>
	/// Request body: query holds the operation text and variables its arguments, the same pairing
	/// BlockedTime uses.
	/// </summary>
	public class AppointmentRequest
	{
		public string query { get; set; }
		public AppointmentRequestVariables variables { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class AvailableDates
	{
		public List<ServiceDay> AvailableDateAndTimings {get;set;}
		public decimal ETC { get; set; }
	}

	/// <summary>
	/// One bookable day. date is the parsed value, formattedDate is ready-made display text, and
	/// timeSlots lists the slots for that day.
	/// </summary>
	public class AvailableTimeSlot
	{
		public DateTime date { get; set; }
		public string formattedDate { get; set; }
		public string locationTimeZone { get; set; }
		public List<TimeSlot> timeSlots { get; set; }
	}

	public class TimeSlot
	{
		public string start { get; set; }
		public string end { get; set; }
		public string formattedSlot { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class BlockedServiceSlots
	{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public List<ServiceSlots> BlockedServiceSlot {get;set;}
	}

	public class Tentative
	{
		public string locationNumber { get; set; }
		public string unitNumber { get; set; }
	}

	/// <summary>
	/// Arguments for the blocked-time query: the tentative location and unit, plus the work items
	/// to fit.
	/// </summary>
	public class BlockedTimeVariables
	{
		public Tentative tentative { get; set; }
		public ObservableCollection<WorkItem> workItems { get; set; }
	}

	public class BlockedTime
	{
		public string query { get; set; }
		public BlockedTimeVariables variables { get; set; }
	}

	/// <summary>
	/// Result of a create call. appointmentId is meaningful only when appointmentCreated is true.
	/// </summary>
	public class CreateNewAppointment
	{
		public bool appointmentCreated { get; set; }
		public int appointmentId { get; set; }
	}

	public class UpdatedAppointment
	{
		public bool appointmentUpdated { get; set; }
	}

	/// <summary>
	/// Home-location view. storeTimes is not filled by either constructor; GetShopTimings returns a
	/// list, and storing it is up to the caller.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class DomicileLocation
	{
		public int LocationId { get; set; }
		public string TimeZone { get; set; }
		public string LocationCode { get; set; }
		public string LocationName { get; set; }
		public string BuNumber { get; set; }
		public string BuName { get; set; }
		public int OperatingRegionNo { get; set; }
		public string OperatingRegion { get; set; }
		public string Street1 { get; set; }
		public string Street2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string Zip { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public string Country { get; set; }
		public bool OnDemand { get; set; }
		/// <summary>
		/// ProximityDistance and DrivingDistance are object, so they keep whatever value the source
		/// carries, unlike GeoLocation's doubles.
		/// </summary>
		public object ProximityDistance { get; set; }
		public object DrivingDistance { get; set; }
		public bool IsCaptive { get; set; }
		public string PhoneNumber { get; set; }
		public List<StoreTimes> storeTimes { get; set; }

		public DomicileLocation()
		{
		}

		/// <summary>
		/// Copies only when both the response and its LocationSummary are non-null; otherwise every
		/// field keeps its default. PhoneNumber comes from the shop record and becomes an empty
		/// string when there is no Shop.
		/// </summary>
		public DomicileLocation(DomicileLocationResponse locationsResponse)
		{
			if (locationsResponse != null && locationsResponse.LocationSummary != null)
			{
				TimeZone = locationsResponse.LocationSummary.TimeZone;
				LocationCode = locationsResponse.LocationSummary.LocationCode;
				LocationName = locationsResponse.LocationSummary.LocationName;
				BuNumber = locationsResponse.LocationSummary.BuNumber;
				BuName = locationsResponse.LocationSummary.BuName;
				OperatingRegionNo = locationsResponse.LocationSummary.OperatingRegionNo;
				OperatingRegion = locationsResponse.LocationSummary.OperatingRegion;
				Street1 = locationsResponse.LocationSummary.Street1;
				Street2 = locationsResponse.LocationSummary.Street2;
				City = locationsResponse.LocationSummary.City;
				State = locationsResponse.LocationSummary.State;
				Zip = locationsResponse.LocationSummary.Zip;
				Latitude = locationsResponse.LocationSummary.Latitude;
				Longitude = locationsResponse.LocationSummary.Longitude;
				Country = locationsResponse.LocationSummary.Country;
				OnDemand = locationsResponse.LocationSummary.OnDemand;
				ProximityDistance = locationsResponse.LocationSummary.ProximityDistance;
				DrivingDistance = locationsResponse.LocationSummary.DrivingDistance;
				LocationId = locationsResponse.LocationSummary.LocationId;
				IsCaptive = locationsResponse.LocationSummary.IsCaptive;
				PhoneNumber = locationsResponse.Shop != null ? locationsResponse.Shop.Phone : string.Empty;
			}
		}

		/// <summary>
		/// Input is one segment per day, separated by '|', for example "Monday: 08:00-17:00|Sunday:
		/// Closed". A null string throws at Split.
		/// </summary>
		public List<StoreTimes> GetShopTimings(string timings)
		{
			var shopTimings = new List<StoreTimes>();
			var weekTimings =timings.Split('|');
			foreach(var timing in weekTimings)
			{
				// Day defaults to Sunday, the first DayOfWeek value, so a segment that names no
				// weekday is recorded as Sunday. If a segment names several days, the last
				// matching check below wins.
				var storeTime = new StoreTimes();
				string startDate = string.Empty;
				string endDate = string.Empty;
				string date = string.Empty;
				// Matching is on the upper-cased text, so "monday", "Monday" and "MONDAY" all
				// match.
				if (timing.ToUpper().Contains("SUNDAY"))
				{
					storeTime.Day = DayOfWeek.Sunday;
				}
				if (timing.ToUpper().Contains("MONDAY"))
				{
					storeTime.Day = DayOfWeek.Monday;
				}
				if (timing.ToUpper().Contains("TUESDAY"))
				{
					storeTime.Day = DayOfWeek.Tuesday;
				}
				if (timing.ToUpper().Contains("WEDNESDAY"))
				{
					storeTime.Day = DayOfWeek.Wednesday;
				}
				if (timing.ToUpper().Contains("THURSDAY"))
				{
					storeTime.Day = DayOfWeek.Thursday;
				}
				if (timing.ToUpper().Contains("FRIDAY"))
				{
					storeTime.Day = DayOfWeek.Friday;
				}
				if (timing.ToUpper().Contains("SATURDAY"))
				{
					storeTime.Day = DayOfWeek.Saturday;
				}
				// GetDayTimings removes the "Monday:" prefix, leaving " 08:00-17:00". Because the
				// outer split already removed every '|', index 0 is the whole remainder.
				var dayTimings = GetDayTimings(timing);
				if (dayTimings?.Length > 0)
				{
					// The hours part needs a '-' between open and close. Without one, the segment
					// is left without hours.
					var shopHours = dayTimings[0].Split('-');
					if (shopHours.Length > 1)
					{
						//formatted as per calendar
						startDate = GetDate(shopHours[0]);
						// Example: " 08:00" becomes "08:00 AM" and "17:00" becomes "05:00 PM".
						// Text that TimeSpan.Parse rejects throws out of this method.
						endDate = GetDate(shopHours[1]);
					}
				}
				// Equal times, such as "12:00-12:00", or a segment with no hours at all, where
				// both strings are still empty, mark the day "Closed". EndTime then stays null.
				if(startDate== endDate)
				{
					storeTime.StartTime = "Closed"; 
				}
				else
				{
					storeTime.StartTime = startDate;
					storeTime.EndTime = endDate;
				}
				if(!string.IsNullOrEmpty(storeTime.StartTime))
				{
					shopTimings.Add(storeTime);
				}

			}
			return shopTimings;
		}
		/// <summary>
		/// Removes everything up to and including the first ':'. When there is no ':', IndexOf
		/// gives -1, so nothing is removed: "Sunday Closed" comes back whole. Null or empty input
		/// returns null, which the ?.Length check in GetShopTimings handles.
		/// </summary>
		public string[] GetDayTimings(string weekdayTimings)
		{
			if (!string.IsNullOrEmpty(weekdayTimings))
			{
				var shopHours = weekdayTimings.Remove(0, weekdayTimings.IndexOf(':') + 1);
				var shopArr = shopHours.Split('|');
				return shopArr;
			}
			return null;
		}

		/// <summary>
		/// Normalizes a time to 12-hour text. TimeSpan.Parse("17:00") gives 17:00:00, "hh\\:mm"
		/// formats it as "17:00", ParseExact reads that as today at 17:00, and "hh:mm tt" plus
		/// ToUpper yield "05:00 PM". The AM/PM designator comes from the current culture.
		/// </summary>
		public string GetDate(string timing)
		{
			return DateTime.ParseExact(TimeSpan.Parse(timing.Trim()).ToString("hh\\:mm"), "HH:mm", System.Globalization.CultureInfo.CurrentCulture).ToString("hh:mm tt").ToUpper();
		}
	}

	/// <summary>
	/// Day entry built by GetShopTimings. StartTime holds either a formatted time or "Closed".
	/// EndTime is set only when the day is open.
	/// </summary>
	public class StoreTimes
	{
		public DayOfWeek Day { get; set; }
		public string StartTime { get; set; }
		public string EndTime { get; set; }
	}

	/// <summary>
	/// Hours and Phone are object, so any JSON value type deserializes into them.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class DomicileLocationRental
	{
		public object Hours { get; set; }
		public object Phone { get; set; }
		public bool IsOpen24Hours { get; set; }
		public bool IsOpen7Days { get; set; }
		public bool IsOpe6Days { get; set; }
		public bool IsOpen5Days { get; set; }
		public bool Services { get; set; }
	}
	[ExcludeFromCodeCoverage]
	public class DomicileLocationShop
	{
		public object Hours { get; set; }
		public string Phone { get; set; }
		public string FaxShop { get; set; }
		public bool IsOpen24Hours { get; set; }
		public bool IsOpen7Days { get; set; }
		public bool IsOpen6Days { get; set; }
		public bool IsOpen5Days { get; set; }
		public bool RoadServiceOnly { get; set; }
		public bool MaintenanceOnly { get; set; }
		public bool FuelServiceOnly { get; set; }
		public bool RoadServiceandFuel { get; set; }
		public bool DieselOnly { get; set; }
		public bool FuelNone { get; set; }
		public bool DieselNearby { get; set; }
		public bool Showers { get; set; }
		public bool RestaurantNearby { get; set; }
		public bool MotelNearby { get; set; }
		public bool DriverLounge { get; set; }
	}

	/// <summary>
	/// Summary shape for a home location. OperatingRegionNo is a plain int here, while
	/// LocationSummary allows null.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class DomicileLocationSummary
    {
        public int LocationId { get; set; }
        public string TimeZone { get; set; }
        public string LocationCode { get; set; }
        public string LocationName { get; set; }
        public string BuNumber { get; set; }
        public string BuName { get; set; }
        public int OperatingRegionNo { get; set; }
        public string OperatingRegion { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Country { get; set; }
        public bool OnDemand { get; set; }
        public object ProximityDistance { get; set; }
        public object DrivingDistance { get; set; }
        public bool IsCaptive { get; set; }
    }

	/// <summary>
	/// startDate and endDate are string arrays, not single values, and workItems arrives as one
	/// string. Callers parse them as needed.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class GetAppointmentsDefaultResult
	{
		public string customerUnitNumber { get; set; }
		public string[] endDate { get; set; }
		public int id { get; set; }
		public int locationId { get; set; }
		public string locationNumber { get; set; }
		public string[] startDate { get; set; }
		public string status { get; set; }
		public string type { get; set; }
		public string unitNumber { get; set; }
		public string workItems { get; set; }
	}
}
