using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.UsedVehicles.Models.Dto;
using XamForms.Controls;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of a used vehicle's page and its express-interest form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UsedVehicleInfoModel : ObservableBase
    {
        string _additionalComments;
        public string AdditionalComments { get => _additionalComments; set => SetProperty(ref _additionalComments, value); }
        string _appointmentCheckImage;
        public string AppointmentCheckImage { get => _appointmentCheckImage; set => SetProperty(ref _appointmentCheckImage, value); }
        ObservableCollection<DateTime> _availableDates;
        public ObservableCollection<DateTime> AvailableDates { get => _availableDates; set => SetProperty(ref _availableDates, value); }
        ObservableCollection<string> _availableTimeSlotesBasedOnDate;
        public ObservableCollection<string> AvailableTimeSlotesBasedOnDate { get => _availableTimeSlotesBasedOnDate; set => SetProperty(ref _availableTimeSlotesBasedOnDate, value); }
        UsedVehicleSalesTypeDetails _currentUsedVehicleDetails;
        public UsedVehicleSalesTypeDetails CurrentUsedVehicleDetails { get => _currentUsedVehicleDetails; set => SetProperty(ref _currentUsedVehicleDetails, value); }
        ScrollView _customScroll;
        public ScrollView CustomScroll { get => _customScroll; set => SetProperty(ref _customScroll, value); }
        int _defaultTimeSlotIndex;
        public int DefaultTimeSlotIndex { get => _defaultTimeSlotIndex; set => SetProperty(ref _defaultTimeSlotIndex, value); }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set => SetProperty(ref _emailAddress, value); }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set => SetProperty(ref _emailBordercolor, value); }
        string _emailError;
        public string EmailError { get => _emailError; set => SetProperty(ref _emailError, value); }
        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set => SetProperty(ref _firstNameBordercolor, value); }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set => SetProperty(ref _firstNameError, value); }
        string _fullVehicleDetailsUrl;
        public string FullVehicleDetailsUrl { get => _fullVehicleDetailsUrl; set => SetProperty(ref _fullVehicleDetailsUrl, value); }
        string _howSoonBordercolor;
        public string HowSoonBordercolor { get => _howSoonBordercolor; set => SetProperty(ref _howSoonBordercolor, value); }
        string _howSoonError;
        public string HowSoonError { get => _howSoonError; set => SetProperty(ref _howSoonError, value); }
        int _howSoonType;
        public int HowSoonType { get => _howSoonType; set => SetProperty(ref _howSoonType, value); }
        bool _isAppointmentCheckImageSelected;
        public bool IsAppointmentCheckImageSelected { get => _isAppointmentCheckImageSelected; set => SetProperty(ref _isAppointmentCheckImageSelected, value); }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set => SetProperty(ref _isEmailErrorVisible, value); }
        bool _isExpressInterestDateTimeviewVisible;
        public bool IsExpressInterestDateTimeviewVisible { get => _isExpressInterestDateTimeviewVisible; set => SetProperty(ref _isExpressInterestDateTimeviewVisible, value); }
        bool _isExpressInterestlayoutVisible;
        public bool IsExpressInterestlayoutVisible { get => _isExpressInterestlayoutVisible; set => SetProperty(ref _isExpressInterestlayoutVisible, value); }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set => SetProperty(ref _isFirstNameErrorVisible, value); }
        bool _isFocused;
        public bool IsFocused { get => _isFocused; set => SetProperty(ref _isFocused, value); }
        bool _isHowSoonErrorVisible;
        public bool IsHowSoonErrorVisible { get => _isHowSoonErrorVisible; set => SetProperty(ref _isHowSoonErrorVisible, value); }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set => SetProperty(ref _isLastNameErrorVisible, value); }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set => SetProperty(ref _isLoginInthisPage, value); }
        bool _isPhoneErrorVisible;
        public bool IsPhoneErrorVisible { get => _isPhoneErrorVisible; set => SetProperty(ref _isPhoneErrorVisible, value); }
        bool _isTrailer;
        public bool IsTrailer { get => _isTrailer; set => SetProperty(ref _isTrailer, value); }
        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set => SetProperty(ref _lastNameBordercolor, value); }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set => SetProperty(ref _lastNameError, value); }
        string _nextButtonText;
        public string NextButtonText { get => _nextButtonText; set => SetProperty(ref _nextButtonText, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        public string phoneNumberBordercolor;
        public string PhoneNumberBordercolor { get => phoneNumberBordercolor; set => SetProperty(ref phoneNumberBordercolor, value); }
        string _phoneNumberError;
        public string PhoneNumberError { get => _phoneNumberError; set => SetProperty(ref _phoneNumberError, value); }
        string _selectedDate;
        public string SelectedDate { get => _selectedDate; set => SetProperty(ref _selectedDate, value); }
        string _selectedTime;
        public string SelectedTime { get => _selectedTime; set => SetProperty(ref _selectedTime, value); }
        ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales _selectedUsedVehicleType;
        public ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales SelectedUsedVehicleType { get => _selectedUsedVehicleType; set => SetProperty(ref _selectedUsedVehicleType, value); }
        string _selectTimeMessage;
        public string SelectTimeMessage { get => _selectTimeMessage; set => SetProperty(ref _selectTimeMessage, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        ObservableCollection<SpecialDate> _specialAvailableDates;
        public ObservableCollection<SpecialDate> SpecialAvailableDates { get => _specialAvailableDates; set => SetProperty(ref _specialAvailableDates, value); }
        UsedVehicleSalesTypeDetails _usedVehicleSalesTypeDetails;
        public UsedVehicleSalesTypeDetails UsedVehicleSalesTypeDetails { get => _usedVehicleSalesTypeDetails; set => SetProperty(ref _usedVehicleSalesTypeDetails, value); }
    }
}
