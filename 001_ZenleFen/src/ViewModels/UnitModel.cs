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
        public string AdditionalComments { get => _additionalComments; set => SetProperty(ref _additionalComments, value); }
        CustomPin _alrarelPin;
        public CustomPin AlrarelPin { get => _alrarelPin; set => SetProperty(ref _alrarelPin, value); }
        string _appointmentDate;
        public string AppointmentDate { get => _appointmentDate; set => SetProperty(ref _appointmentDate, value); }
        string _appointmentStatus;
        public string AppointmentStatus { get => _appointmentStatus; set => SetProperty(ref _appointmentStatus, value); }
        string _appointmentTime;
        public string AppointmentTime { get => _appointmentTime; set => SetProperty(ref _appointmentTime, value); }
        ObservableCollection<WorkRequest> _areaNodes;
        public ObservableCollection<WorkRequest> AreaNodes { get => _areaNodes; set => SetProperty(ref _areaNodes, value); }
        List<Area> _areas;
        public List<Area> Areas { get => _areas; set => SetProperty(ref _areas, value); }
        ObservableCollection<DateTime> _availableDates;
        public ObservableCollection<DateTime> AvailableDates { get => _availableDates; set => SetProperty(ref _availableDates, value); }
        ObservableCollection<string> _availableTimeSlotesBasedOnDate;
        public ObservableCollection<string> AvailableTimeSlotesBasedOnDate { get => _availableTimeSlotesBasedOnDate; set => SetProperty(ref _availableTimeSlotesBasedOnDate, value); }
        Color _cancelAppointmentBackgroundColor;
        public Color CancelAppointmentBackgroundColor { get => _cancelAppointmentBackgroundColor; set => SetProperty(ref _cancelAppointmentBackgroundColor, value); }
        string _city;
        public string City { get => _city; set => SetProperty(ref _city, value); }
        ObservableCollection<WorkRequest> _complaintNodes;
        public ObservableCollection<WorkRequest> ComplaintNodes { get => _complaintNodes; set => SetProperty(ref _complaintNodes, value); }
        bool _createAppointment;
        public bool CreateAppointment { get => _createAppointment; set => SetProperty(ref _createAppointment, value); }
        int _defaultTimeSlotIndex;
        public int DefaultTimeSlotIndex { get => _defaultTimeSlotIndex; set => SetProperty(ref _defaultTimeSlotIndex, value); }
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationSearchDatabaseMethods => ViewModelLocator.Locator.DemoLocationsDatabaseMethods;
        public MockServices.IDemoScheduleMaintenanceDatabaseMethods DemoScheduleMaintenanceDatabaseMethods => ViewModelLocator.Locator.DemoScheduleMaintenanceDatabaseMethods;
        DomicileLocation _domicilelocation;
        public DomicileLocation Domicilelocation { get => _domicilelocation; set => SetProperty(ref _domicilelocation, value); }
        string _edit;
        public string Edit { get => _edit; set => SetProperty(ref _edit, value); }
        PendingWorkItemsAndAvailableDates _getPendingWorkItemsAndAvailableDates;
        public PendingWorkItemsAndAvailableDates GetPendingWorkItemsAndAvailableDates { get => _getPendingWorkItemsAndAvailableDates; set => SetProperty(ref _getPendingWorkItemsAndAvailableDates, value); }
        ObservableCollection<GetPendingWorkItemsResult> _getPendingWorkItemsList;
        public ObservableCollection<GetPendingWorkItemsResult> GetPendingWorkItemsList { get => _getPendingWorkItemsList; set => SetProperty(ref _getPendingWorkItemsList, value); }
        ObservableCollection<GeoLocation> _getServiceLocationList;
        public ObservableCollection<GeoLocation> GetServiceLocationList { get => _getServiceLocationList; set => SetProperty(ref _getServiceLocationList, value); }
        string _headerText;
        public string HeaderText { get => _headerText; set => SetProperty(ref _headerText, value); }
        bool _isAddedOptionalWorkItem;
        public bool IsAddedOptionalWorkItem { get => _isAddedOptionalWorkItem; set => SetProperty(ref _isAddedOptionalWorkItem, value); }
        bool _isAddServiceLayoutVisible;
        public bool IsAddServiceLayoutVisible { get => _isAddServiceLayoutVisible; set => SetProperty(ref _isAddServiceLayoutVisible, value); }
        bool _isAppointment;
        public bool IsAppointment { get => _isAppointment; set => SetProperty(ref _isAppointment, value); }
        bool _isAppointmentBooked;
        public bool IsAppointmentBooked { get => _isAppointmentBooked; set => SetProperty(ref _isAppointmentBooked, value); }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set => SetProperty(ref _isBodyVisible, value); }
        bool _isDateandTimelayoutVisible;
        public bool IsDateandTimelayoutVisible { get => _isDateandTimelayoutVisible; set => SetProperty(ref _isDateandTimelayoutVisible, value); }
        bool _isDeletedAppointment;
        public bool IsDeletedAppointment { get => _isDeletedAppointment; set => SetProperty(ref _isDeletedAppointment, value); }
        bool _isEditDatetime;
        public bool IsEditDatetime { get => _isEditDatetime; set => SetProperty(ref _isEditDatetime, value); }
        bool _isEditServiceLocationVisible;
        public bool IsEditServiceLocationVisible { get => _isEditServiceLocationVisible; set => SetProperty(ref _isEditServiceLocationVisible, value); }
        bool _isGrayHeaderVisible;
        public bool IsGrayHeaderVisible { get => _isGrayHeaderVisible; set => SetProperty(ref _isGrayHeaderVisible, value); }
        bool _isLocationOn;
        public bool IsLocationOn { get => _isLocationOn; set => SetProperty(ref _isLocationOn, value); }
        bool _isRequestedDatelayoutVisible;
        public bool IsRequestedDatelayoutVisible { get => _isRequestedDatelayoutVisible; set => SetProperty(ref _isRequestedDatelayoutVisible, value); }
        bool _isRescheduleAppointment;
        public bool IsRescheduleAppointment { get => _isRescheduleAppointment; set => SetProperty(ref _isRescheduleAppointment, value); }
        bool _isScanned;
        public bool IsScanned { get => _isScanned; set => SetProperty(ref _isScanned, value); }
        bool _isShowMap;
        public bool IsShowMap { get => _isShowMap; set => SetProperty(ref _isShowMap, value); }
        bool _isShowSelectedDateTime;
        public bool IsShowSelectedDateTime { get => _isShowSelectedDateTime; set => SetProperty(ref _isShowSelectedDateTime, value); }
        bool _isUpcomingAppointment;
        public bool IsUpcomingAppointment { get => _isUpcomingAppointment; set => SetProperty(ref _isUpcomingAppointment, value); }
        double _latitude;
        public double Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }
        string _locationaddress;
        public string Locationaddress { get => _locationaddress; set => SetProperty(ref _locationaddress, value); }
        string _locationImage;
        public string LocationImage { get => _locationImage; set => SetProperty(ref _locationImage, value); }
        string _locationName;
        public string LocationName { get => _locationName; set => SetProperty(ref _locationName, value); }
        string _locationNumber;
        public string LocationNumber { get => _locationNumber; set => SetProperty(ref _locationNumber, value); }
        double _longitude;
        public double Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }
        double _mapAltiude;
        public double MapAltiude { get => _mapAltiude; set => SetProperty(ref _mapAltiude, value); }
        Rectangle _mapLayoutBounds;
        public Rectangle MapLayoutBounds { get => _mapLayoutBounds; set => SetProperty(ref _mapLayoutBounds, value); }
        ObservableCollection<UnitModel> _mapPageModels;
        public ObservableCollection<UnitModel> MapPageModels { get => _mapPageModels; set => SetProperty(ref _mapPageModels, value); }
        Map _myMap;
        public Map MyMap { get => _myMap; set => SetProperty(ref _myMap, value); }
        string _pencilBlackImage;
        public string PencilBlackImage { get => _pencilBlackImage; set => SetProperty(ref _pencilBlackImage, value); }
        ObservableCollection<WorkRequest> _positionNodes;
        public ObservableCollection<WorkRequest> PositionNodes { get => _positionNodes; set => SetProperty(ref _positionNodes, value); }
        ObservableCollection<string> _reAvailableTimeSlotesBasedOnDate;
        public ObservableCollection<string> ReAvailableTimeSlotesBasedOnDate { get => _reAvailableTimeSlotesBasedOnDate; set => SetProperty(ref _reAvailableTimeSlotesBasedOnDate, value); }
        ObservableCollection<AvailableTimeSlot> _requestedAvailableDates;
        public ObservableCollection<AvailableTimeSlot> RequestedAvailableDates { get => _requestedAvailableDates; set => SetProperty(ref _requestedAvailableDates, value); }
        string _requestedDateTimeMessage;
        public string RequestedDateTimeMessage { get => _requestedDateTimeMessage; set => SetProperty(ref _requestedDateTimeMessage, value); }
        ObservableCollection<SpecialDate> _requestedSpecialAvailableDates;
        public ObservableCollection<SpecialDate> RequestedSpecialAvailableDates { get => _requestedSpecialAvailableDates; set => SetProperty(ref _requestedSpecialAvailableDates, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        Rectangle _searchEntryLayoutBounds;
        public Rectangle SearchEntryLayoutBounds { get => _searchEntryLayoutBounds; set => SetProperty(ref _searchEntryLayoutBounds, value); }
        string _searchServiceLocation;
        public string SearchServiceLocation { get => _searchServiceLocation; set => SetProperty(ref _searchServiceLocation, value); }
        WorkRequest _selectedArea;
        public WorkRequest SelectedArea { get => _selectedArea; set => SetProperty(ref _selectedArea, value); }
        WorkRequest _selectedComplaint;
        public WorkRequest SelectedComplaint { get => _selectedComplaint; set => SetProperty(ref _selectedComplaint, value); }
        string _selectedDate;
        public string SelectedDate { get => _selectedDate; set => SetProperty(ref _selectedDate, value); }
        WorkRequest _selectedPosition;
        public WorkRequest SelectedPosition { get => _selectedPosition; set => SetProperty(ref _selectedPosition, value); }
        WorkRequest _selectedSubArea;
        public WorkRequest SelectedSubArea { get => _selectedSubArea; set => SetProperty(ref _selectedSubArea, value); }
        string _selectedTime;
        public string SelectedTime { get => _selectedTime; set => SetProperty(ref _selectedTime, value); }
        string _selectTimeMessage;
        public string SelectTimeMessage { get => _selectTimeMessage; set => SetProperty(ref _selectTimeMessage, value); }
        Thickness _serviceLocationListMargin;
        public Thickness ServiceLocationListMargin { get => _serviceLocationListMargin; set => SetProperty(ref _serviceLocationListMargin, value); }
        string _shopPhone;
        public string ShopPhone { get => _shopPhone; set => SetProperty(ref _shopPhone, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        ObservableCollection<SpecialDate> _specialAvailableDates;
        public ObservableCollection<SpecialDate> SpecialAvailableDates { get => _specialAvailableDates; set => SetProperty(ref _specialAvailableDates, value); }
        string _street;
        public string Street { get => _street; set => SetProperty(ref _street, value); }
        ObservableCollection<WorkRequest> _subAreaNodes;
        public ObservableCollection<WorkRequest> SubAreaNodes { get => _subAreaNodes; set => SetProperty(ref _subAreaNodes, value); }
        string _submitButtonText;
        public string SubmitButtonText { get => _submitButtonText; set => SetProperty(ref _submitButtonText, value); }
        string _totalTime;
        public string TotalTime { get => _totalTime; set => SetProperty(ref _totalTime, value); }
        string _truckImage;
        public string TruckImage { get => _truckImage; set => SetProperty(ref _truckImage, value); }
        UnitInformation _unitInfo;
        public UnitInformation UnitInfo { get => _unitInfo; set => SetProperty(ref _unitInfo, value); }
        List<UnitModel> _unitModelList;
        public List<UnitModel> UnitModelList { get => _unitModelList; set => SetProperty(ref _unitModelList, value); }
        double _userLocationLatitude;
        public double UserLocationLatitude { get => _userLocationLatitude; set => SetProperty(ref _userLocationLatitude, value); }
        double _userLocationLongitude;
        public double UserLocationLongitude { get => _userLocationLongitude; set => SetProperty(ref _userLocationLongitude, value); }
        string _userName;
        public string UserName { get => _userName; set => SetProperty(ref _userName, value); }
        string _vehicleInfo;
        public string VehicleInfo { get => _vehicleInfo; set => SetProperty(ref _vehicleInfo, value); }
        VehicleInformation _vehicleInformation;
        public VehicleInformation VehicleInformation { get => _vehicleInformation; set => SetProperty(ref _vehicleInformation, value); }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set => SetProperty(ref _vehicleNumber, value); }
        bool _workRequestResultStatus;
        public bool WorkRequestResultStatus { get => _workRequestResultStatus; set => SetProperty(ref _workRequestResultStatus, value); }

        public UnitModel()
        {
        }

        /// <summary>
        /// A service location on the map, from the location it stands for.
        /// </summary>
        public UnitModel(GeoLocation location)
        {
            LocationNumber = location.LocationCode;
            LocationName = location.LocationName;
            Street = location.Street2;
            City = location.City;
            Locationaddress = location.LocationAddress;
            ShopPhone = location.PhoneNumber;
            Latitude = location.Latitude;
            Longitude = location.Longitude;
        }
    }
}
