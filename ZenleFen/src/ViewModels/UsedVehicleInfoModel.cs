/*
 * Holds the bindable state for one used vehicle's page and its express-interest form: the vehicle
 * details, the contact fields with their error text, border colour and error visibility, and the
 * appointment choice with its dates and time slots. Each setter stores the value in its backing
 * field and then calls RaisePropertyChanged. No setter compares the new value with the old one, so
 * assigning the same value still raises a notice. NextButtonText is the only property here that
 * derives from another; it follows IsAppointmentCheckImageSelected.
 */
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
        /// <summary>
        /// Free text from the form, stored as given with no length or null check.
        /// </summary>
        string _additionalComments;
        public string AdditionalComments { get => _additionalComments; set { _additionalComments = value; RaisePropertyChanged(); } }
        string _appointmentCheckImage;
        public string AppointmentCheckImage { get => _appointmentCheckImage; set { _appointmentCheckImage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// AvailableDates and SpecialAvailableDates are separate, the second holding SpecialDate
        /// entries from XamForms.Controls, so filling one does not fill the other. Replacing either
        /// collection raises this class's notice, while adding or removing items relies on the
        /// collection's own change events.
        /// </summary>
        ObservableCollection<DateTime> _availableDates;
        public ObservableCollection<DateTime> AvailableDates { get => _availableDates; set { _availableDates = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Nothing here reloads these slots when SelectedDate changes; whoever changes the date
        /// also sets this list.
        /// </summary>
        ObservableCollection<string> _availableTimeSlotesBasedOnDate;
        public ObservableCollection<string> AvailableTimeSlotesBasedOnDate { get => _availableTimeSlotesBasedOnDate; set { _availableTimeSlotesBasedOnDate = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Shares its type with UsedVehicleSalesTypeDetails below, but the two have separate
        /// fields, so setting one leaves the other as it was.
        /// </summary>
        UsedVehicleSalesTypeDetails _currentUsedVehicleDetails;
        public UsedVehicleSalesTypeDetails CurrentUsedVehicleDetails { get => _currentUsedVehicleDetails; set { _currentUsedVehicleDetails = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds a ScrollView control itself, so the model keeps a reference to that view for as
        /// long as this property is set.
        /// </summary>
        ScrollView _customScroll;
        public ScrollView CustomScroll { get => _customScroll; set { _customScroll = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Is 0, the first slot, until set, and nothing here checks it against the count of
        /// AvailableTimeSlotesBasedOnDate.
        /// </summary>
        int _defaultTimeSlotIndex;
        public int DefaultTimeSlotIndex { get => _defaultTimeSlotIndex; set { _defaultTimeSlotIndex = value; RaisePropertyChanged(); } }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set { _emailAddress = value; RaisePropertyChanged(); } }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set { _emailBordercolor = value; RaisePropertyChanged(); } }
        string _emailError;
        public string EmailError { get => _emailError; set { _emailError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Each contact field has its own Error text, Bordercolor and IsErrorVisible flag, and
        /// nothing here ties them together, so showing or clearing an error means setting each of
        /// the three.
        /// </summary>
        string _firstName;
        public string FirstName { get => _firstName; set { _firstName = value; RaisePropertyChanged(); } }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set { _firstNameBordercolor = value; RaisePropertyChanged(); } }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set { _firstNameError = value; RaisePropertyChanged(); } }
        string _fullVehicleDetailsUrl;
        public string FullVehicleDetailsUrl { get => _fullVehicleDetailsUrl; set { _fullVehicleDetailsUrl = value; RaisePropertyChanged(); } }
        string _howSoonBordercolor;
        public string HowSoonBordercolor { get => _howSoonBordercolor; set { _howSoonBordercolor = value; RaisePropertyChanged(); } }
        string _howSoonError;
        public string HowSoonError { get => _howSoonError; set { _howSoonError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// An int that is 0 until set; this class gives no meaning to its values.
        /// </summary>
        int _howSoonType;
        public int HowSoonType { get => _howSoonType; set { _howSoonType = value; RaisePropertyChanged(); } }
        bool _isAppointmentCheckImageSelected;
        /// <summary>
        /// NextButtonText has no backing field or setter, so this second notice is what makes a
        /// bound button switch between Next and Submit. On a new instance the flag is false, so the
        /// button starts as Submit.
        /// </summary>
        public bool IsAppointmentCheckImageSelected { get => _isAppointmentCheckImageSelected; set { _isAppointmentCheckImageSelected = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(NextButtonText)); } }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set { _isEmailErrorVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Both express-interest flags start false, so the layout and its date and time view stay
        /// hidden until set to true.
        /// </summary>
        bool _isExpressInterestDateTimeviewVisible;
        public bool IsExpressInterestDateTimeviewVisible { get => _isExpressInterestDateTimeviewVisible; set { _isExpressInterestDateTimeviewVisible = value; RaisePropertyChanged(); } }
        bool _isExpressInterestlayoutVisible;
        public bool IsExpressInterestlayoutVisible { get => _isExpressInterestlayoutVisible; set { _isExpressInterestlayoutVisible = value; RaisePropertyChanged(); } }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set { _isFirstNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isFocused;
        public bool IsFocused { get => _isFocused; set { _isFocused = value; RaisePropertyChanged(); } }
        bool _isHowSoonErrorVisible;
        public bool IsHowSoonErrorVisible { get => _isHowSoonErrorVisible; set { _isHowSoonErrorVisible = value; RaisePropertyChanged(); } }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set { _isLastNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set { _isLoginInthisPage = value; RaisePropertyChanged(); } }
        bool _isPhoneErrorVisible;
        public bool IsPhoneErrorVisible { get => _isPhoneErrorVisible; set { _isPhoneErrorVisible = value; RaisePropertyChanged(); } }
        bool _isTrailer;
        public bool IsTrailer { get => _isTrailer; set { _isTrailer = value; RaisePropertyChanged(); } }
        string _lastName;
        public string LastName { get => _lastName; set { _lastName = value; RaisePropertyChanged(); } }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set { _lastNameBordercolor = value; RaisePropertyChanged(); } }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set { _lastNameError = value; RaisePropertyChanged(); } }
        // The form's button reads Next while an appointment is requested (the date and time step
        // follows), else Submit.
        public string NextButtonText => IsAppointmentCheckImageSelected ? ZenleFen.Resources.ResourceFile.Next : ZenleFen.Resources.ResourceFile.Submit;
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// This backing field is public, so writing it directly changes the value without a notice;
        /// only the PhoneNumberBordercolor property informs bindings.
        /// </summary>
        public string phoneNumberBordercolor;
        public string PhoneNumberBordercolor { get => phoneNumberBordercolor; set { phoneNumberBordercolor = value; RaisePropertyChanged(); } }
        string _phoneNumberError;
        public string PhoneNumberError { get => _phoneNumberError; set { _phoneNumberError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The chosen date and time are strings, not DateTime, so formatting and parsing are left
        /// to the code that sets or reads them.
        /// </summary>
        string _selectedDate;
        public string SelectedDate { get => _selectedDate; set { _selectedDate = value; RaisePropertyChanged(); } }
        string _selectedTime;
        public string SelectedTime { get => _selectedTime; set { _selectedTime = value; RaisePropertyChanged(); } }
        ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales _selectedUsedVehicleType;
        public ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales SelectedUsedVehicleType { get => _selectedUsedVehicleType; set { _selectedUsedVehicleType = value; RaisePropertyChanged(); } }
        string _selectTimeMessage;
        public string SelectTimeMessage { get => _selectTimeMessage; set { _selectTimeMessage = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        ObservableCollection<SpecialDate> _specialAvailableDates;
        public ObservableCollection<SpecialDate> SpecialAvailableDates { get => _specialAvailableDates; set { _specialAvailableDates = value; RaisePropertyChanged(); } }
        UsedVehicleSalesTypeDetails _usedVehicleSalesTypeDetails;
        public UsedVehicleSalesTypeDetails UsedVehicleSalesTypeDetails { get => _usedVehicleSalesTypeDetails; set { _usedVehicleSalesTypeDetails = value; RaisePropertyChanged(); } }
    }
}
