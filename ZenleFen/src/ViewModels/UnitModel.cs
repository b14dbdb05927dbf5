/*
 * Holds bindable state for a vehicle's service details and appointment booking, and one instance
 * can also stand for a single service location on a map. The class nests: MapPageModels and
 * UnitModelList hold further UnitModel instances. The GeoLocation constructor fills an instance by
 * copying a location's code, name, street, city, address, phone and coordinates. Each settable
 * property stores its value and calls RaisePropertyChanged without comparing, so every assignment
 * notifies, including those in the constructor. The two demo database properties are looked up
 * from ViewModelLocator.Locator on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZenleFen.Utils;
using ZenleFen.Models;
using XamForms.Controls;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the service details of a vehicle, and one service location on its map: the work
    /// items, the appointment and the location.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UnitModel : ObservableBase
    {
        string _additionalComments;
        public string AdditionalComments { get => _additionalComments; set { _additionalComments = value; RaisePropertyChanged(); } }
        CustomPin _alrarelPin;
        public CustomPin AlrarelPin { get => _alrarelPin; set { _alrarelPin = value; RaisePropertyChanged(); } }
        string _appointmentDate;
        /// <summary>
        /// AppointmentDate and AppointmentTime are free strings, as are SelectedDate and
        /// SelectedTime. Nothing here parses or checks them, and they are separate from the
        /// DateTime values in AvailableDates.
        /// </summary>
        public string AppointmentDate { get => _appointmentDate; set { _appointmentDate = value; RaisePropertyChanged(); } }
        string _appointmentStatus;
        public string AppointmentStatus { get => _appointmentStatus; set { _appointmentStatus = value; RaisePropertyChanged(); } }
        string _appointmentTime;
        public string AppointmentTime { get => _appointmentTime; set { _appointmentTime = value; RaisePropertyChanged(); } }
        ObservableCollection<WorkRequest> _areaNodes;
        /// <summary>
        /// AreaNodes, ComplaintNodes, PositionNodes and SubAreaNodes pair with SelectedArea,
        /// SelectedComplaint, SelectedPosition and SelectedSubArea. The selections are independent
        /// properties. Nothing checks that a selected item is in its collection or clears a
        /// selection when its collection is replaced.
        /// </summary>
        public ObservableCollection<WorkRequest> AreaNodes { get => _areaNodes; set { _areaNodes = value; RaisePropertyChanged(); } }
        List<Area> _areas;
        /// <summary>
        /// Areas is a plain List, so in-place changes raise no notification and only assigning a
        /// new list does. The WorkRequest collections, by contrast, are observable.
        /// </summary>
        public List<Area> Areas { get => _areas; set { _areas = value; RaisePropertyChanged(); } }
        ObservableCollection<DateTime> _availableDates;
        /// <summary>
        /// Dates and slots come in two parallel sets. AvailableDates, SpecialAvailableDates and
        /// AvailableTimeSlotesBasedOnDate form one. RequestedAvailableDates,
        /// RequestedSpecialAvailableDates and ReAvailableTimeSlotesBasedOnDate form the other. Each
        /// is a separate collection, and none is derived from another here.
        /// </summary>
        public ObservableCollection<DateTime> AvailableDates { get => _availableDates; set { _availableDates = value; RaisePropertyChanged(); } }
        ObservableCollection<string> _availableTimeSlotesBasedOnDate;
        public ObservableCollection<string> AvailableTimeSlotesBasedOnDate { get => _availableTimeSlotesBasedOnDate; set { _availableTimeSlotesBasedOnDate = value; RaisePropertyChanged(); } }
        Color _cancelAppointmentBackgroundColor;
        public Color CancelAppointmentBackgroundColor { get => _cancelAppointmentBackgroundColor; set { _cancelAppointmentBackgroundColor = value; RaisePropertyChanged(); } }
        string _city;
        public string City { get => _city; set { _city = value; RaisePropertyChanged(); } }
        ObservableCollection<WorkRequest> _complaintNodes;
        public ObservableCollection<WorkRequest> ComplaintNodes { get => _complaintNodes; set { _complaintNodes = value; RaisePropertyChanged(); } }
        bool _createAppointment;
        /// <summary>
        /// CreateAppointment, IsAppointment, IsAppointmentBooked, IsDeletedAppointment,
        /// IsRescheduleAppointment and IsUpcomingAppointment are independent flags starting false.
        /// This class does not prevent more than one of them being true at once.
        /// </summary>
        public bool CreateAppointment { get => _createAppointment; set { _createAppointment = value; RaisePropertyChanged(); } }
        int _defaultTimeSlotIndex;
        /// <summary>
        /// Starts at 0 and is not tied to any time-slot collection here, so this class does not
        /// catch an index past a collection's end.
        /// </summary>
        public int DefaultTimeSlotIndex { get => _defaultTimeSlotIndex; set { _defaultTimeSlotIndex = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Both demo database properties are read from the shared locator each time. They have no
        /// setter, so they raise no change notification.
        /// </summary>
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationSearchDatabaseMethods => ViewModelLocator.Locator.DemoLocationsDatabaseMethods;
        public MockServices.IDemoScheduleMaintenanceDatabaseMethods DemoScheduleMaintenanceDatabaseMethods => ViewModelLocator.Locator.DemoScheduleMaintenanceDatabaseMethods;
        DomicileLocation _domicilelocation;
        public DomicileLocation Domicilelocation { get => _domicilelocation; set { _domicilelocation = value; RaisePropertyChanged(); } }
        string _edit;
        public string Edit { get => _edit; set { _edit = value; RaisePropertyChanged(); } }
        PendingWorkItemsAndAvailableDates _getPendingWorkItemsAndAvailableDates;
        /// <summary>
        /// Despite the Get prefix, this and the next two are stored properties, not calls. Reading
        /// them returns whatever was last assigned and fetches nothing.
        /// </summary>
        public PendingWorkItemsAndAvailableDates GetPendingWorkItemsAndAvailableDates { get => _getPendingWorkItemsAndAvailableDates; set { _getPendingWorkItemsAndAvailableDates = value; RaisePropertyChanged(); } }
        ObservableCollection<GetPendingWorkItemsResult> _getPendingWorkItemsList;
        public ObservableCollection<GetPendingWorkItemsResult> GetPendingWorkItemsList { get => _getPendingWorkItemsList; set { _getPendingWorkItemsList = value; RaisePropertyChanged(); } }
        ObservableCollection<GeoLocation> _getServiceLocationList;
        /// <summary>
        /// Holds GeoLocation records, the same type the second constructor copies from. This class
        /// does not convert between the two by itself.
        /// </summary>
        public ObservableCollection<GeoLocation> GetServiceLocationList { get => _getServiceLocationList; set { _getServiceLocationList = value; RaisePropertyChanged(); } }
        string _headerText;
        public string HeaderText { get => _headerText; set { _headerText = value; RaisePropertyChanged(); } }
        bool _isAddedOptionalWorkItem;
        public bool IsAddedOptionalWorkItem { get => _isAddedOptionalWorkItem; set { _isAddedOptionalWorkItem = value; RaisePropertyChanged(); } }
        bool _isAddServiceLayoutVisible;
        public bool IsAddServiceLayoutVisible { get => _isAddServiceLayoutVisible; set { _isAddServiceLayoutVisible = value; RaisePropertyChanged(); } }
        bool _isAppointment;
        public bool IsAppointment { get => _isAppointment; set { _isAppointment = value; RaisePropertyChanged(); } }
        bool _isAppointmentBooked;
        public bool IsAppointmentBooked { get => _isAppointmentBooked; set { _isAppointmentBooked = value; RaisePropertyChanged(); } }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set { _isBodyVisible = value; RaisePropertyChanged(); } }
        bool _isDateandTimelayoutVisible;
        public bool IsDateandTimelayoutVisible { get => _isDateandTimelayoutVisible; set { _isDateandTimelayoutVisible = value; RaisePropertyChanged(); } }
        bool _isDeletedAppointment;
        public bool IsDeletedAppointment { get => _isDeletedAppointment; set { _isDeletedAppointment = value; RaisePropertyChanged(); } }
        bool _isEditDatetime;
        public bool IsEditDatetime { get => _isEditDatetime; set { _isEditDatetime = value; RaisePropertyChanged(); } }
        bool _isEditServiceLocationVisible;
        public bool IsEditServiceLocationVisible { get => _isEditServiceLocationVisible; set { _isEditServiceLocationVisible = value; RaisePropertyChanged(); } }
        bool _isGrayHeaderVisible;
        public bool IsGrayHeaderVisible { get => _isGrayHeaderVisible; set { _isGrayHeaderVisible = value; RaisePropertyChanged(); } }
        bool _isLocationOn;
        public bool IsLocationOn { get => _isLocationOn; set { _isLocationOn = value; RaisePropertyChanged(); } }
        bool _isRequestedDatelayoutVisible;
        public bool IsRequestedDatelayoutVisible { get => _isRequestedDatelayoutVisible; set { _isRequestedDatelayoutVisible = value; RaisePropertyChanged(); } }
        bool _isRescheduleAppointment;
        public bool IsRescheduleAppointment { get => _isRescheduleAppointment; set { _isRescheduleAppointment = value; RaisePropertyChanged(); } }
        bool _isScanned;
        public bool IsScanned { get => _isScanned; set { _isScanned = value; RaisePropertyChanged(); } }
        bool _isShowMap;
        public bool IsShowMap { get => _isShowMap; set { _isShowMap = value; RaisePropertyChanged(); } }
        bool _isShowSelectedDateTime;
        public bool IsShowSelectedDateTime { get => _isShowSelectedDateTime; set { _isShowSelectedDateTime = value; RaisePropertyChanged(); } }
        bool _isUpcomingAppointment;
        public bool IsUpcomingAppointment { get => _isUpcomingAppointment; set { _isUpcomingAppointment = value; RaisePropertyChanged(); } }
        double _latitude;
        /// <summary>
        /// Latitude and Longitude are the location's coordinates, copied by the GeoLocation
        /// constructor; with the parameterless constructor they stay 0 and 0 until set.
        /// UserLocationLatitude and UserLocationLongitude are separate and are not filled from
        /// them.
        /// </summary>
        public double Latitude { get => _latitude; set { _latitude = value; RaisePropertyChanged(); } }
        string _locationaddress;
        public string Locationaddress { get => _locationaddress; set { _locationaddress = value; RaisePropertyChanged(); } }
        string _locationImage;
        public string LocationImage { get => _locationImage; set { _locationImage = value; RaisePropertyChanged(); } }
        string _locationName;
        public string LocationName { get => _locationName; set { _locationName = value; RaisePropertyChanged(); } }
        string _locationNumber;
        public string LocationNumber { get => _locationNumber; set { _locationNumber = value; RaisePropertyChanged(); } }
        double _longitude;
        public double Longitude { get => _longitude; set { _longitude = value; RaisePropertyChanged(); } }
        double _mapAltiude;
        public double MapAltiude { get => _mapAltiude; set { _mapAltiude = value; RaisePropertyChanged(); } }
        Rectangle _mapLayoutBounds;
        public Rectangle MapLayoutBounds { get => _mapLayoutBounds; set { _mapLayoutBounds = value; RaisePropertyChanged(); } }
        ObservableCollection<UnitModel> _mapPageModels;
        /// <summary>
        /// MapPageModels is observable, so adding or removing a location raises collection events.
        /// UnitModelList holds the same element type in a plain List, which only notifies when
        /// replaced.
        /// </summary>
        public ObservableCollection<UnitModel> MapPageModels { get => _mapPageModels; set { _mapPageModels = value; RaisePropertyChanged(); } }
        Map _myMap;
        /// <summary>
        /// Holds the Maps Map view object itself. MapAltiude and MapLayoutBounds sit alongside it,
        /// but this class never applies them to it.
        /// </summary>
        public Map MyMap { get => _myMap; set { _myMap = value; RaisePropertyChanged(); } }
        string _pencilBlackImage;
        public string PencilBlackImage { get => _pencilBlackImage; set { _pencilBlackImage = value; RaisePropertyChanged(); } }
        ObservableCollection<WorkRequest> _positionNodes;
        public ObservableCollection<WorkRequest> PositionNodes { get => _positionNodes; set { _positionNodes = value; RaisePropertyChanged(); } }
        ObservableCollection<string> _reAvailableTimeSlotesBasedOnDate;
        public ObservableCollection<string> ReAvailableTimeSlotesBasedOnDate { get => _reAvailableTimeSlotesBasedOnDate; set { _reAvailableTimeSlotesBasedOnDate = value; RaisePropertyChanged(); } }
        ObservableCollection<AvailableTimeSlot> _requestedAvailableDates;
        public ObservableCollection<AvailableTimeSlot> RequestedAvailableDates { get => _requestedAvailableDates; set { _requestedAvailableDates = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The only string that starts empty rather than null, so a binding or a length check on it
        /// works before anything is assigned.
        /// </summary>
        string _requestedDateTimeMessage = string.Empty;
        public string RequestedDateTimeMessage { get => _requestedDateTimeMessage; set { _requestedDateTimeMessage = value; RaisePropertyChanged(); } }
        ObservableCollection<SpecialDate> _requestedSpecialAvailableDates;
        public ObservableCollection<SpecialDate> RequestedSpecialAvailableDates { get => _requestedSpecialAvailableDates; set { _requestedSpecialAvailableDates = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        Rectangle _searchEntryLayoutBounds;
        public Rectangle SearchEntryLayoutBounds { get => _searchEntryLayoutBounds; set { _searchEntryLayoutBounds = value; RaisePropertyChanged(); } }
        string _searchServiceLocation;
        /// <summary>
        /// Only stored; setting it runs no search here.
        /// </summary>
        public string SearchServiceLocation { get => _searchServiceLocation; set { _searchServiceLocation = value; RaisePropertyChanged(); } }
        WorkRequest _selectedArea;
        public WorkRequest SelectedArea { get => _selectedArea; set { _selectedArea = value; RaisePropertyChanged(); } }
        WorkRequest _selectedComplaint;
        public WorkRequest SelectedComplaint { get => _selectedComplaint; set { _selectedComplaint = value; RaisePropertyChanged(); } }
        string _selectedDate;
        public string SelectedDate { get => _selectedDate; set { _selectedDate = value; RaisePropertyChanged(); } }
        WorkRequest _selectedPosition;
        public WorkRequest SelectedPosition { get => _selectedPosition; set { _selectedPosition = value; RaisePropertyChanged(); } }
        WorkRequest _selectedSubArea;
        public WorkRequest SelectedSubArea { get => _selectedSubArea; set { _selectedSubArea = value; RaisePropertyChanged(); } }
        string _selectedTime;
        public string SelectedTime { get => _selectedTime; set { _selectedTime = value; RaisePropertyChanged(); } }
        string _selectTimeMessage;
        public string SelectTimeMessage { get => _selectTimeMessage; set { _selectTimeMessage = value; RaisePropertyChanged(); } }
        Thickness _serviceLocationListMargin;
        public Thickness ServiceLocationListMargin { get => _serviceLocationListMargin; set { _serviceLocationListMargin = value; RaisePropertyChanged(); } }
        string _shopPhone;
        public string ShopPhone { get => _shopPhone; set { _shopPhone = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        ObservableCollection<SpecialDate> _specialAvailableDates;
        public ObservableCollection<SpecialDate> SpecialAvailableDates { get => _specialAvailableDates; set { _specialAvailableDates = value; RaisePropertyChanged(); } }
        string _street;
        public string Street { get => _street; set { _street = value; RaisePropertyChanged(); } }
        ObservableCollection<WorkRequest> _subAreaNodes;
        public ObservableCollection<WorkRequest> SubAreaNodes { get => _subAreaNodes; set { _subAreaNodes = value; RaisePropertyChanged(); } }
        string _submitButtonText;
        public string SubmitButtonText { get => _submitButtonText; set { _submitButtonText = value; RaisePropertyChanged(); } }
        string _totalTime;
        public string TotalTime { get => _totalTime; set { _totalTime = value; RaisePropertyChanged(); } }
        string _truckImage;
        public string TruckImage { get => _truckImage; set { _truckImage = value; RaisePropertyChanged(); } }
        UnitInformation _unitInfo;
        /// <summary>
        /// UnitInfo, VehicleInformation, the VehicleInfo string and VehicleNumber are separate
        /// values; setting one does not fill the others.
        /// </summary>
        public UnitInformation UnitInfo { get => _unitInfo; set { _unitInfo = value; RaisePropertyChanged(); } }
        List<UnitModel> _unitModelList;
        public List<UnitModel> UnitModelList { get => _unitModelList; set { _unitModelList = value; RaisePropertyChanged(); } }
        double _userLocationLatitude;
        public double UserLocationLatitude { get => _userLocationLatitude; set { _userLocationLatitude = value; RaisePropertyChanged(); } }
        double _userLocationLongitude;
        public double UserLocationLongitude { get => _userLocationLongitude; set { _userLocationLongitude = value; RaisePropertyChanged(); } }
        string _userName;
        public string UserName { get => _userName; set { _userName = value; RaisePropertyChanged(); } }
        string _vehicleInfo;
        public string VehicleInfo { get => _vehicleInfo; set { _vehicleInfo = value; RaisePropertyChanged(); } }
        VehicleInformation _vehicleInformation;
        public VehicleInformation VehicleInformation { get => _vehicleInformation; set { _vehicleInformation = value; RaisePropertyChanged(); } }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set { _vehicleNumber = value; RaisePropertyChanged(); } }
        bool _workRequestResultStatus;
        public bool WorkRequestResultStatus { get => _workRequestResultStatus; set { _workRequestResultStatus = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Declaring the GeoLocation constructor removes the implicit parameterless one, so this
        /// empty constructor keeps new UnitModel() available. It leaves every property at its
        /// default.
        /// </summary>
        public UnitModel()
        {
        }

        /// <summary>
        /// A service location on the map, from the location it stands for.
        /// </summary>
        public UnitModel(GeoLocation location)
        {
            // A null location throws NullReferenceException here, before any property is set. Each
            // assignment goes through a property setter, so the copy raises one change
            // notification per property.
            LocationNumber = location.LocationCode;
            LocationName = location.LocationName;
            // Street is taken from Street2. Locationaddress holds the location's own address
            // string, and neither is assembled from the other.
            Street = location.Street2;
            City = location.City;
            Locationaddress = location.LocationAddress;
            // The location's phone number becomes ShopPhone, as its code became LocationNumber.
            // Properties not copied here, such as UnitInfo, VehicleNumber and the appointment
            // fields, keep their defaults.
            ShopPhone = location.PhoneNumber;
            // Coordinates are copied unchanged, for example 41.5 and -81.7 stay 41.5 and -81.7,
            // and no range check is made.
            Latitude = location.Latitude;
            Longitude = location.Longitude;
        }
    }
}
