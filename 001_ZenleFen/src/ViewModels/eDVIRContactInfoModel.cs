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
        public UnitAppointment Appointment { get => _appointment; set => SetProperty(ref _appointment, value); }
        ObservableCollection<DateTime> _availableDates;
        public ObservableCollection<DateTime> AvailableDates { get => _availableDates; set => SetProperty(ref _availableDates, value); }
        ObservableCollection<AvailableTimeSlot> _availableTimeSlots;
        public ObservableCollection<AvailableTimeSlot> AvailableTimeSlots { get => _availableTimeSlots; set => SetProperty(ref _availableTimeSlots, value); }
        string _businessName;
        public string BusinessName { get => _businessName; set => SetProperty(ref _businessName, value); }
        string _cellPhoneBordercolor;
        public string CellPhoneBordercolor { get => _cellPhoneBordercolor; set => SetProperty(ref _cellPhoneBordercolor, value); }
        string _cellPhoneError;
        public string CellPhoneError { get => _cellPhoneError; set => SetProperty(ref _cellPhoneError, value); }
        ObservableCollection<Defect> _currentInspectionDefects;
        public ObservableCollection<Defect> CurrentInspectionDefects { get => _currentInspectionDefects; set => SetProperty(ref _currentInspectionDefects, value); }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set => SetProperty(ref _driverMailId, value); }
        string _driverName;
        public string DriverName { get => _driverName; set => SetProperty(ref _driverName, value); }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set => SetProperty(ref _driverVehicleInfoList, value); }
        List<EldDefect> _eldDefects;
        public List<EldDefect> EldDefects { get => _eldDefects; set => SetProperty(ref _eldDefects, value); }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set => SetProperty(ref _emailBordercolor, value); }
        string _emailError;
        public string EmailError { get => _emailError; set => SetProperty(ref _emailError, value); }
        Entry _entryFirstName;
        public Entry EntryFirstName { get => _entryFirstName; set => SetProperty(ref _entryFirstName, value); }
        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set => SetProperty(ref _firstNameBordercolor, value); }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set => SetProperty(ref _firstNameError, value); }
        bool _isCellPhoneErrorVisible;
        public bool IsCellPhoneErrorVisible { get => _isCellPhoneErrorVisible; set => SetProperty(ref _isCellPhoneErrorVisible, value); }
        bool _isDriverWaiting;
        public bool IsDriverWaiting { get => _isDriverWaiting; set => SetProperty(ref _isDriverWaiting, value); }
        bool _isDriverWaitingAnswered;
        public bool IsDriverWaitingAnswered { get => _isDriverWaitingAnswered; set => SetProperty(ref _isDriverWaitingAnswered, value); }
        bool _isDriverWaitingErrorVisible;
        public bool IsDriverWaitingErrorVisible { get => _isDriverWaitingErrorVisible; set => SetProperty(ref _isDriverWaitingErrorVisible, value); }
        bool _isDriverWaitingStackVisible;
        public bool IsDriverWaitingStackVisible { get => _isDriverWaitingStackVisible; set => SetProperty(ref _isDriverWaitingStackVisible, value); }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set => SetProperty(ref _isEmailErrorVisible, value); }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set => SetProperty(ref _isFirstNameErrorVisible, value); }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set => SetProperty(ref _isLastNameErrorVisible, value); }
        bool _isNewDefectsAdded;
        public bool IsNewDefectsAdded { get => _isNewDefectsAdded; set => SetProperty(ref _isNewDefectsAdded, value); }
        bool _isPickupDateSelected;
        public bool IsPickupDateSelected { get => _isPickupDateSelected; set => SetProperty(ref _isPickupDateSelected, value); }
        bool _isRequestedDatelayoutVisible;
        public bool IsRequestedDatelayoutVisible { get => _isRequestedDatelayoutVisible; set => SetProperty(ref _isRequestedDatelayoutVisible, value); }
        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set => SetProperty(ref _lastNameBordercolor, value); }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set => SetProperty(ref _lastNameError, value); }
        double _latitude;
        public double Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }
        double _longitude;
        public double Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }
        string _mileage;
        public string Mileage { get => _mileage; set => SetProperty(ref _mileage, value); }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set => SetProperty(ref _nextButtonColor, value); }
        string _noDriverWaitingButtonSelected;
        public string NoDriverWaitingButtonSelected { get => _noDriverWaitingButtonSelected; set => SetProperty(ref _noDriverWaitingButtonSelected, value); }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set => SetProperty(ref _noRadioButtonSelected, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        DateTime _pickupDate;
        public DateTime PickupDate { get => _pickupDate; set => SetProperty(ref _pickupDate, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        string _selectedDate;
        public string SelectedDate { get => _selectedDate; set => SetProperty(ref _selectedDate, value); }
        string _selectedTime;
        public string SelectedTime { get => _selectedTime; set => SetProperty(ref _selectedTime, value); }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set => SetProperty(ref _showBusinessName, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        ObservableCollection<SpecialDate> _specialAvailableDates;
        public ObservableCollection<SpecialDate> SpecialAvailableDates { get => _specialAvailableDates; set => SetProperty(ref _specialAvailableDates, value); }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set => SetProperty(ref _submitButtonColor, value); }
        string _userCellPhone;
        public string UserCellPhone { get => _userCellPhone; set => SetProperty(ref _userCellPhone, value); }
        string _userEmail;
        public string UserEmail { get => _userEmail; set => SetProperty(ref _userEmail, value); }
        bool _useUpcomingAppointment;
        public bool UseUpcomingAppointment { get => _useUpcomingAppointment; set => SetProperty(ref _useUpcomingAppointment, value); }
        List<VehiclePMTask> _vehiclePMTasks;
        public List<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set => SetProperty(ref _vehiclePMTasks, value); }
        string _yesDriverWaitingButtonSelected;
        public string YesDriverWaitingButtonSelected { get => _yesDriverWaitingButtonSelected; set => SetProperty(ref _yesDriverWaitingButtonSelected, value); }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set => SetProperty(ref _yesRadioButtonSelected, value); }
    }
}
