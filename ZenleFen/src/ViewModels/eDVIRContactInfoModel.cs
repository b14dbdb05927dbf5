/*
 * Holds the bindable state of the eDVIR contact step. It covers the name, email and phone fields
 * with their error text, border color and error visibility, the driver-waiting answer, the pickup
 * date and time choices, and the vehicle, defect and PM task data. Every property stores into its
 * own field and then calls RaisePropertyChanged, without comparing the old and new values.
 * Properties are independent: setting an error text does not show it, and setting PickupDate
 * changes neither IsPickupDateSelected nor SelectedDate, so callers set each related property
 * themselves. Collections and references start null and flags start false until assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;
using XamForms.Controls;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the eDVIR contact page: the driver contact, pickup date and the inspection so far.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class eDVIRContactInfoModel : ObservableBase
    {
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set { _appointment = value; RaisePropertyChanged(); } }
        /// <summary>
        /// AvailableDates holds plain DateTime values while SpecialAvailableDates holds SpecialDate
        /// objects. The two are separate, and assigning one leaves the other as it was.
        /// </summary>
        ObservableCollection<DateTime> _availableDates;
        public ObservableCollection<DateTime> AvailableDates { get => _availableDates; set { _availableDates = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The time slots are kept apart from SelectedTime, which is a string. Choosing a slot does
        /// not fill SelectedTime through this class.
        /// </summary>
        ObservableCollection<AvailableTimeSlot> _availableTimeSlots;
        public ObservableCollection<AvailableTimeSlot> AvailableTimeSlots { get => _availableTimeSlots; set { _availableTimeSlots = value; RaisePropertyChanged(); } }
        string _businessName;
        public string BusinessName { get => _businessName; set { _businessName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Border colors are strings here, while the button colors use Color. This class does no
        /// conversion, so a value must be assigned in whatever format the view binding expects.
        /// </summary>
        string _cellPhoneBordercolor;
        public string CellPhoneBordercolor { get => _cellPhoneBordercolor; set { _cellPhoneBordercolor = value; RaisePropertyChanged(); } }
        string _cellPhoneError;
        public string CellPhoneError { get => _cellPhoneError; set { _cellPhoneError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// CurrentInspectionDefects is an ObservableCollection, so items added to it raise the
        /// collection's own events, even though this setter runs only when the collection is
        /// replaced.
        /// </summary>
        ObservableCollection<Defect> _currentInspectionDefects;
        public ObservableCollection<Defect> CurrentInspectionDefects { get => _currentInspectionDefects; set { _currentInspectionDefects = value; RaisePropertyChanged(); } }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set { _driverMailId = value; RaisePropertyChanged(); } }
        string _driverName;
        public string DriverName { get => _driverName; set { _driverName = value; RaisePropertyChanged(); } }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set { _driverVehicleInfoList = value; RaisePropertyChanged(); } }
        /// <summary>
        /// EldDefects is a List, not an ObservableCollection. Adding to the existing list triggers
        /// no notification; only assigning a new list goes through RaisePropertyChanged.
        /// </summary>
        List<EldDefect> _eldDefects;
        public List<EldDefect> EldDefects { get => _eldDefects; set { _eldDefects = value; RaisePropertyChanged(); } }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set { _emailBordercolor = value; RaisePropertyChanged(); } }
        string _emailError;
        public string EmailError { get => _emailError; set { _emailError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds a Xamarin.Forms Entry control rather than text, and it is null until assigned.
        /// FirstName below is a separate string that this property does not keep in step with.
        /// </summary>
        Entry _entryFirstName;
        public Entry EntryFirstName { get => _entryFirstName; set { _entryFirstName = value; RaisePropertyChanged(); } }
        string _firstName;
        public string FirstName { get => _firstName; set { _firstName = value; RaisePropertyChanged(); } }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set { _firstNameBordercolor = value; RaisePropertyChanged(); } }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set { _firstNameError = value; RaisePropertyChanged(); } }
        bool _isCellPhoneErrorVisible;
        public bool IsCellPhoneErrorVisible { get => _isCellPhoneErrorVisible; set { _isCellPhoneErrorVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsDriverWaiting starts false, so a false value on its own cannot be told apart from one
        /// that was never set. IsDriverWaitingAnswered is a separate flag, and no setter here keeps
        /// it in step with IsDriverWaiting.
        /// </summary>
        bool _isDriverWaiting;
        public bool IsDriverWaiting { get => _isDriverWaiting; set { _isDriverWaiting = value; RaisePropertyChanged(); } }
        bool _isDriverWaitingAnswered;
        public bool IsDriverWaitingAnswered { get => _isDriverWaitingAnswered; set { _isDriverWaitingAnswered = value; RaisePropertyChanged(); } }
        bool _isDriverWaitingErrorVisible;
        public bool IsDriverWaitingErrorVisible { get => _isDriverWaitingErrorVisible; set { _isDriverWaitingErrorVisible = value; RaisePropertyChanged(); } }
        bool _isDriverWaitingStackVisible;
        public bool IsDriverWaitingStackVisible { get => _isDriverWaitingStackVisible; set { _isDriverWaitingStackVisible = value; RaisePropertyChanged(); } }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set { _isEmailErrorVisible = value; RaisePropertyChanged(); } }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged(); } }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set { _isFirstNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set { _isLastNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isNewDefectsAdded;
        public bool IsNewDefectsAdded { get => _isNewDefectsAdded; set { _isNewDefectsAdded = value; RaisePropertyChanged(); } }
        bool _isPickupDateSelected;
        public bool IsPickupDateSelected { get => _isPickupDateSelected; set { _isPickupDateSelected = value; RaisePropertyChanged(); } }
        bool _isRequestedDatelayoutVisible;
        public bool IsRequestedDatelayoutVisible { get => _isRequestedDatelayoutVisible; set { _isRequestedDatelayoutVisible = value; RaisePropertyChanged(); } }
        string _lastName;
        public string LastName { get => _lastName; set { _lastName = value; RaisePropertyChanged(); } }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set { _lastNameBordercolor = value; RaisePropertyChanged(); } }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set { _lastNameError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Latitude and Longitude default to 0 until assigned. Because 0,0 is itself a valid
        /// coordinate pair, a zero here cannot be told apart from unset.
        /// </summary>
        double _latitude;
        public double Latitude { get => _latitude; set { _latitude = value; RaisePropertyChanged(); } }
        double _longitude;
        public double Longitude { get => _longitude; set { _longitude = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Mileage is kept as text, so any numeric check or parsing happens outside this class.
        /// </summary>
        string _mileage;
        public string Mileage { get => _mileage; set { _mileage = value; RaisePropertyChanged(); } }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set { _nextButtonColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// These four string properties store whatever the view binds for the yes/no choices.
        /// Setting one does not clear its partner.
        /// </summary>
        string _noDriverWaitingButtonSelected;
        public string NoDriverWaitingButtonSelected { get => _noDriverWaitingButtonSelected; set { _noDriverWaitingButtonSelected = value; RaisePropertyChanged(); } }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set { _noRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Nullable, so null means no date has been picked. IsPickupDateSelected and SelectedDate
        /// are separate and are not updated when this value changes.
        /// </summary>
        DateTime? _pickupDate;
        public DateTime? PickupDate { get => _pickupDate; set { _pickupDate = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        string _selectedDate;
        public string SelectedDate { get => _selectedDate; set { _selectedDate = value; RaisePropertyChanged(); } }
        string _selectedTime;
        public string SelectedTime { get => _selectedTime; set { _selectedTime = value; RaisePropertyChanged(); } }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set { _showBusinessName = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        /// <summary>
        /// This is the only property typed from XamForms.Controls, which is imported above for
        /// SpecialDate.
        /// </summary>
        ObservableCollection<SpecialDate> _specialAvailableDates;
        public ObservableCollection<SpecialDate> SpecialAvailableDates { get => _specialAvailableDates; set { _specialAvailableDates = value; RaisePropertyChanged(); } }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set { _submitButtonColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// UserCellPhone and UserEmail sit beside PhoneNumber and DriverMailId. Each has its own
        /// field, and none is copied into another.
        /// </summary>
        string _userCellPhone;
        public string UserCellPhone { get => _userCellPhone; set { _userCellPhone = value; RaisePropertyChanged(); } }
        string _userEmail;
        public string UserEmail { get => _userEmail; set { _userEmail = value; RaisePropertyChanged(); } }
        bool _useUpcomingAppointment;
        public bool UseUpcomingAppointment { get => _useUpcomingAppointment; set { _useUpcomingAppointment = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A List rather than an ObservableCollection, as in the inspection model.
        /// eDVIRVehicleModel holds these tasks as an ObservableCollection, so moving them between
        /// the models needs a conversion.
        /// </summary>
        List<VehiclePMTask> _vehiclePMTasks;
        public List<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set { _vehiclePMTasks = value; RaisePropertyChanged(); } }
        string _yesDriverWaitingButtonSelected;
        public string YesDriverWaitingButtonSelected { get => _yesDriverWaitingButtonSelected; set { _yesDriverWaitingButtonSelected = value; RaisePropertyChanged(); } }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set { _yesRadioButtonSelected = value; RaisePropertyChanged(); } }
    }
}
