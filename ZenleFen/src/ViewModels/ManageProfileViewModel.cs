/*
 * Loads the signed-in user's profile into a ManageProfileModel, validates and saves the edited
 * contact fields, and opens the role editor and the password change. MvvmCross builds it with a
 * fresh model; Prepare may then swap in the caller's model, and Initialize starts GetUserProfile
 * without awaiting it. GetUserProfile prefers an entry in
 * Application.Current.Properties["Entitlements"] over the server's entitlements, and both
 * DeleteClicked and a successful save set that entry to null. Reads and saves go to the demo
 * tables when CheckEnvironment is true; otherwise they go to ApiService after a connectivity
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Helpers.Extensions;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using ZenleFen.ZalvoLix;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// My Profile: shows the signed-in user's profile, lets the contact fields be edited and
    /// saved, and leads to the role/lessee editor (registration step two) and the password change.
    /// </summary>
    public class ManageProfileViewModel : BaseViewModel<ManageProfileModel>
    {
        /// <summary>
        /// Dependencies from the constructor. NavigationService is also passed to the base class,
        /// and this public field is what the click handlers use to navigate and close.
        /// </summary>
        IUserDatabaseMethods userDatabaseMethods;
        public IMvxNavigationService NavigationService;
        private IUserRegistration userRegistration;
        private IDialog dialog;

        /// <summary>
        /// MvvmCross calls this first, then Prepare with the navigation parameter, then Initialize.
        /// A fresh model is created here so the page starts enabled with white borders even when no
        /// parameter is passed.
        /// </summary>
        public ManageProfileViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUserRegistration userRegistration, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.userRegistration = userRegistration;
            this.NavigationService = navigationService;
            Model = new ManageProfileModel();
            InitializeModel();
        }

        IMvxCommand deleteCommand;
        /// <summary>
        /// Each command is built on first read and reused for the rest of this view model's life.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteClicked));

        IMvxCommand saveCommand;
        public IMvxCommand SaveCommand => saveCommand ?? (saveCommand = new MvxCommand(SaveClicked));

        IMvxCommand editRolesCommand;
        public IMvxCommand EditRolesCommand => editRolesCommand ?? (editRolesCommand = new MvxCommand(EditRolesClicked));

        IMvxCommand changePasswordCommand;
        public IMvxCommand ChangePasswordCommand => changePasswordCommand ?? (changePasswordCommand = new MvxCommand(ChangePasswordClicked));

        public override void Prepare(ManageProfileModel parameter)
        {
            // The caller's model replaces the one made in the constructor. If it already has
            // UserProfileResponse set, GetUserProfile skips the read and only refreshes the roles
            // and numbers. A null parameter makes InitializeModel throw at its first Model access.
            Model = parameter;
            InitializeModel();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // GetUserProfile is async void, so Initialize returns before the profile arrives. Any
            // failure is handled inside GetUserProfile, not passed up through this await.
            GetUserProfile();
        }

        void InitializeModel()
        {
            // Runs after every model replacement (in the constructor and in Prepare), so even a
            // reused model starts enabled with all six entry borders white.
            Model.IsEnabled = true;
            Model.FirstNameBordercolor = Model.LastNameBordercolor = Model.EmailBordercolor = Model.PhoneNumberBordercolor = Model.ZipCodeBordercolor = Model.BusinessNameBordercolor = ResourceFile.WhiteBordercolor;
        }

        /// <summary>
        /// Reads the profile once (demo table or server) and fills the form; on later calls (back
        /// from the role editor, which leaves its entitlements in Properties["Entitlements"]) only
        /// the roles and numbers are refreshed, so unsaved edits in the form stay.
        /// </summary>
        public async void GetUserProfile()
        {
            try
            {
                if (Model.UserProfileResponse == null)
                {
                    var userInfo = userDatabaseMethods.GetUserInfo();
                    // With no stored user or an empty transactionId, the method returns without an
                    // alert or busy indicator, leaving the form and the roles empty.
                    if (string.IsNullOrEmpty(userInfo?.transactionId))
                        return;
                    Model.IsBusy = true;
                    // If ReadProfile throws, for example a FormatException from a non-numeric
                    // transactionId on the demo path, the catch below clears IsBusy and shows the
                    // internal-error alert.
                    GetUserProfile profile = await ReadProfile(userInfo.transactionId);
                    Model.IsBusy = false;
                    // ReadProfile also returns null when offline, after showing its own network
                    // alert, so that case reaches this branch too.
                    if (profile?.Result?.UserProfile == null)
                    {
                        dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        return;
                    }
                    Model.UserProfileResponse = profile;
                    var user = profile.Result.UserProfile;
                    Model.FirstName = user.givenName;
                    Model.LastName = user.sn;
                    Model.EmailAddress = user.mail;
                    // Priority is mobile, then homePhoneNumber, then telephoneNumber. For example,
                    // an empty mobile with a home number set shows the home number. If all three
                    // are empty, telephoneNumber is used as it is, possibly null.
                    Model.PhoneNumber = !string.IsNullOrEmpty(user.mobile) ? user.mobile : !string.IsNullOrEmpty(user.homePhoneNumber) ? user.homePhoneNumber : user.telephoneNumber;
                    Model.BusinessName = user.Company_entered_byUser;
                    Model.ZipCode = user.Company_Zip;
                }
                // An entry set to null, as DeleteClicked and a successful save do, still passes
                // ContainsKey, but the as-cast gives null, so the code falls back to the profile's
                // entitlements. An entry of another type falls back the same way. This line is
                // reached only when UserProfileResponse is set, so the Result access below always
                // has a response.
                var edited = Application.Current.Properties.ContainsKey("Entitlements") ? Application.Current.Properties["Entitlements"] as Entitlements : null;
                Model.Entitlements = edited ?? Model.UserProfileResponse.Result.entitlements ?? new Entitlements();
                ShowEntitlements(Model.Entitlements);
            }
            catch (Exception ex)
            {
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        async Task<GetUserProfile> ReadProfile(string transactionId)
        {
            // The demo path converts transactionId with Convert.ToInt32, which throws for a
            // non-numeric value; both callers catch that. The connectivity check applies only
            // outside the demo environment.
            if (userDatabaseMethods.CheckEnvironment())
                return await ViewModelLocator.Locator.DemoUserDatabaseMethods.GetUserProfile(Convert.ToInt32(transactionId));
            if (!Connectivity.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                // Returning null after the alert lets both callers treat an offline read the same
                // as a failed one.
                return null;
            }
            return await ApiService.Instance.UserService.ReadProfileUsingPostAsync(new LoginTransactionId { transactionId = transactionId });
        }

        void ShowEntitlements(Entitlements entitlements)
        {
            // Roles are listed in this fixed order whatever order Mobile_Fleet_Role uses, and
            // unmatched role strings are dropped. For example, [FleetRole, DriverRole] gives
            // DriverRoleText, ManagerText.
            var roles = new List<string>();
            var selected = entitlements.Mobile_Fleet_Role ?? new List<string>();
            if (selected.Contains(ResourceFile.DriverRole)) roles.Add(ResourceFile.DriverRoleText);
            if (selected.Contains(ResourceFile.RentalRole)) roles.Add(ResourceFile.Rent_A_Vehicle_Text);
            if (selected.Contains(ResourceFile.FleetRole)) roles.Add(ResourceFile.ManagerText);
            if (selected.Contains(ResourceFile.OthersRole)) roles.Add(ResourceFile.OthersRoleText);
            Model.Roles = string.Join(", ", roles);
            // Null lists count as empty. Distinct makes a number found in several lists appear
            // once, so lessee [A] with RG_FIS_Account [A, B] yields A and B.
            var numbers = (entitlements.lessee ?? new List<string>())
                .Concat(entitlements.RG_FIS_Account ?? new List<string>())
                .Concat(entitlements.FIS_Rental ?? new List<string>()).Distinct();
            Model.LesseeAndAccountNumbers = string.Join(", ", numbers);
        }

        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {
            // Setting the entries to null rather than removing them is enough: on the next open,
            // GetUserProfile's as-cast falls back to the server's entitlements. Closing here
            // discards any unsaved form edits.
            Application.Current.Properties["Entitlements"] = null;
            Application.Current.Properties["TempLesseeAndAcountList"] = null;
            NavigationService.Close(this);
        }

        [ExcludeFromCodeCoverage]
        private void EditRolesClicked()
        {
            // There is nothing to edit until the first read succeeds, so the tap does nothing
            // before then.
            if (Model.UserProfileResponse == null)
                return;
            // Step two runs in its manage-profile mode when ManageProfileEntitlements is set; on
            // submit it leaves the edited entitlements in Properties["Entitlements"] and closes.
            NavigationService.Navigate<RegistrationStepTwoViewModel, RoleSelectionModel>(new RoleSelectionModel
            {
                ManageProfileEntitlements = Model.Entitlements,
                StepOneModel = Model
            });
        }

        [ExcludeFromCodeCoverage]
        private void ChangePasswordClicked()
        {
            if (Model.UserProfileResponse == null)
                return;
            // Passes the loaded profile, white borders, and RegistrationStepThreeHeaderText as the
            // header.
            NavigationService.Navigate<ChangePasswordViewModel, ChangePasswordModel>(new ChangePasswordModel
            {
                GetUserProfile = Model.UserProfileResponse,
                ChangePasswordHeaderText = ResourceFile.RegistrationStepThreeHeaderText,
                PasswordEntryBordercolor = ResourceFile.WhiteBordercolor,
                ConfirmPasswordEntryBordercolor = ResourceFile.WhiteBordercolor
            });
        }

        /// <summary>
        /// Checks the form in screen order (first failure shown), then sends the profile with the
        /// current entitlements, re-reads it and stores the user again.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async void SaveClicked()
        {
            if (Model.UserProfileResponse == null)
                return;
            try
            {
                // If the RedBordercolor resource is missing, the indexer throws and control goes
                // to the catch below.
                string red = Application.Current.Resources["RedBordercolor"].ToString();
                // The userRegistration checks return true for an invalid value. Each tap shows
                // only the first failing field, in the order phone, first name, last name, zip;
                // later fields are not checked until that one passes. BusinessName and
                // EmailAddress are not validated here.
                if (string.IsNullOrEmpty(Model.PhoneNumber) || userRegistration.PhoneNumbervalidationWithoutCodeArea(Model.PhoneNumber))
                {
                    Model.PhoneNumberBordercolor = red;
                    Model.PhoneNumberError = string.IsNullOrEmpty(Model.PhoneNumber) ? ResourceFile.MissingMandatoryField : ResourceFile.PhoneNumberError;
                    Model.IsPhoneErrorVisible = true;
                }
                else if (string.IsNullOrEmpty(Model.FirstName) || Model.FirstName.Length > 50 || userRegistration.FirstNamevalidation(Model.FirstName))
                {
                    Model.FirstNameBordercolor = red;
                    Model.FirstNameError = string.IsNullOrEmpty(Model.FirstName) ? ResourceFile.MissingMandatoryField : Model.FirstName.Length > 50 ? ResourceFile.FirstNameError : ResourceFile.FirstName + ResourceFile.SpecialCharactersValidationMsg;
                    Model.IsFirstNameErrorVisible = true;
                }
                else if (string.IsNullOrEmpty(Model.LastName) || Model.LastName.Length > 50 || userRegistration.LastNameValidation(Model.LastName))
                {
                    Model.LastNameBordercolor = red;
                    Model.LastNameError = string.IsNullOrEmpty(Model.LastName) ? ResourceFile.MissingMandatoryField : Model.LastName.Length > 50 ? ResourceFile.LastNameError : ResourceFile.LastName + ResourceFile.SpecialCharactersValidationMsg;
                    Model.IsLastNameErrorVisible = true;
                }
                else if (!string.IsNullOrEmpty(Model.ZipCode) && (Model.ZipCode.Length > 7 || userRegistration.ZIPCodevalidation(Model.ZipCode)))
                {
                    Model.ZipCodeBordercolor = red;
                    // A failing 3-character zip gets ZipEmptyError, while a failing 5-character
                    // one gets ZipError.
                    Model.ZipError = Model.ZipCode.Length != 5 ? ResourceFile.ZipEmptyError : ResourceFile.ZipError;
                    Model.IsZipErrorVisible = true;
                }
                else
                    await UpdateProfile();
            }
            catch (Exception ex)
            {
                // Clears the busy flag in case UpdateProfile set it before failing.
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        async Task UpdateProfile()
        {
            // The stored record supplies the request's transactionId and, after a successful save,
            // the fields the profile does not carry (roadAssistancePhoneNumber and
            // IsVehicleScanned).
            var userInformation = userDatabaseMethods.GetUserInfo();
            var user = Model.UserProfileResponse.Result.UserProfile;
            // Fields the form does not edit are sent back from the server copy, with nulls
            // replaced by empty values. Trim runs only after validation has rejected empty names.
            // Exactly one of mobile, homePhoneNumber and telephoneNumber receives the number and
            // the other two are sent empty; for example, an empty mobile with a home number set
            // sends the number as homePhoneNumber.
            var request = new UpdateUserProfile
            {
                transactionId = userInformation?.transactionId,
                Entitlements = Model.Entitlements,
                UserProfile = new UserProfile
                {
                    application = user.application ?? string.Empty,
                    Communication_Preference = user.Communication_Preference ?? new List<string>(),
                    Fuel_Preference = user.Fuel_Preference ?? string.Empty,
                    Receive_Alrarel_Communication = user.Receive_Alrarel_Communication ?? string.Empty,
                    mail = user.mail ?? string.Empty,
                    givenName = Model.FirstName.Trim(),
                    sn = Model.LastName.Trim(),
                    Company_entered_byUser = Model.BusinessName ?? string.Empty,
                    Company_Zip = Model.ZipCode ?? string.Empty,
                    // The number goes back into the field it was read from (mobile when none was set).
                    mobile = string.IsNullOrEmpty(user.homePhoneNumber) && string.IsNullOrEmpty(user.telephoneNumber) || !string.IsNullOrEmpty(user.mobile) ? Model.PhoneNumber : string.Empty,
                    homePhoneNumber = string.IsNullOrEmpty(user.mobile) && !string.IsNullOrEmpty(user.homePhoneNumber) ? Model.PhoneNumber : string.Empty,
                    telephoneNumber = string.IsNullOrEmpty(user.mobile) && string.IsNullOrEmpty(user.homePhoneNumber) && !string.IsNullOrEmpty(user.telephoneNumber) ? Model.PhoneNumber : string.Empty
                }
            };
            // request.Entitlements is Model.Entitlements itself, a reference type, so clearing
            // these three lists also clears them on the model's entitlements object and on the
            // Properties entry or profile response it came from.
            request.Entitlements.Lessee_LE = null;
            request.Entitlements.Lessee_NL = null;
            request.Entitlements.Lessee_NR = null;

            Model.IsBusy = true;
            // The busy indicator is on and the master-detail gesture off while saving. The offline
            // branch and the path after the response both switch them back.
            EnableMasterDetailPageGesture(false);
            UserRegistration response;
            if (userDatabaseMethods.CheckEnvironment())
                response = ViewModelLocator.Locator.DemoUserDatabaseMethods.SaveUserDetails(request, user.uid);
            else if (!Connectivity.IsConnected)
            {
                Model.IsBusy = false;
                EnableMasterDetailPageGesture(true);
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                return;
            }
            else
                response = await ApiService.Instance.UserService.UpdateProfileUsingPutAsync(request);

            // The first entry of statusCode decides the outcome. A null response or an empty list
            // gives a null status, which ends in the internal-error alert.
            var status = response?.statusCode?.FirstOrDefault();
            // The profile is re-read only on success, through ReadProfile, so the stored record
            // matches what the server now holds. A null re-read falls through to the alert
            // branches.
            GetUserProfile result = status == ResourceFile.SuccessStatus ? await ReadProfile(request.transactionId) : null;
            Model.IsBusy = false;
            EnableMasterDetailPageGesture(true);
            // Status 434 or 435 shows the lessee/account message. Any other outcome without a
            // re-read profile, including a successful save whose re-read failed, shows the
            // internal error.
            if (result?.Result?.UserProfile != null)
            {
                var profile = result.Result.UserProfile;
                var entitlements = result.Result.entitlements;
                var roles = entitlements?.Mobile_Fleet_Role ?? new List<string>();
                // Rebuilds the stored user from the re-read profile. The phone uses the same
                // mobile/home/telephone priority as the form, and the role flags come from
                // Mobile_Fleet_Role. IsCustomer is true when lessee, RG_FIS_Account or FIS_Rental
                // has any entry; HasLessee checks lessee and Lessee_NR.
                userDatabaseMethods.SaveUserInfo(new UserInformation
                {
                    UserInfo = JsonConvert.SerializeObject(result),
                    transactionId = request.transactionId,
                    Guid = profile.guid,
                    userId = profile.uid,
                    uid = profile.uid,
                    Email = profile.mail,
                    FirstName = profile.givenName,
                    LastName = profile.sn,
                    PhoneNumber = !string.IsNullOrEmpty(profile.mobile) ? profile.mobile : !string.IsNullOrEmpty(profile.homePhoneNumber) ? profile.homePhoneNumber : profile.telephoneNumber ?? string.Empty,
                    HasLessee = entitlements?.lessee?.Count > 0 || entitlements?.Lessee_NR?.Count > 0,
                    IsFleetManager = roles.Contains(ResourceFile.FleetRole),
                    IsOthers = roles.Contains(ResourceFile.OthersRole),
                    IsDriver = roles.Contains(ResourceFile.DriverRole),
                    IsRenter = roles.Contains(ResourceFile.RentalRole),
                    IsCustomer = entitlements?.lessee?.Count > 0 || entitlements?.RG_FIS_Account?.Count > 0 || entitlements?.FIS_Rental?.Count > 0,
                    UserBusinessName = profile.Company_entered_byUser,
                    roadAssistancePhoneNumber = userInformation?.roadAssistancePhoneNumber,
                    approval_status = profile.approval_status,
                    Rental = entitlements?.Rental,
                    IsVehicleScanned = userInformation != null && userInformation.IsVehicleScanned
                });
                // Cleared after success so the next visit shows the server's entitlements rather
                // than the edited ones.
                Application.Current.Properties["Entitlements"] = null;
                Application.Current.Properties["TempLesseeAndAcountList"] = null;
                await NavigationService.Close(this);
            }
            else if (status == ResourceFile.StatusCode434 || status == ResourceFile.StatusCode435)
                dialog.Alert(ResourceFile.InvalidLesseeAndAccountMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            else
                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
        }

        private void MakeBorderWhite()
        {
            // Resets five borders (not EmailBordercolor) and the four error flags. Both
            // text-changed handlers call it, so typing in the phone or zip field clears the errors
            // shown on every field.
            Model.FirstNameBordercolor = Model.LastNameBordercolor = Model.PhoneNumberBordercolor = Model.ZipCodeBordercolor = Model.BusinessNameBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
            Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = Model.IsPhoneErrorVisible = Model.IsZipErrorVisible = false;
        }

        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            MakeBorderWhite();
            // The formatter rewrites the whole value, which raises TextChanged once more.
            Model.PhoneNumber = InputMaskExtensions.PhoneNumberFormatter(Model.PhoneNumber);
        }

        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberFocused(object sender, FocusEventArgs e)
        {
            // Focus resets only the border; the error text and IsPhoneErrorVisible stay until the
            // next text change.
            Model.IsFocused = true;
            Model.PhoneNumberBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
        }

        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberUnfocused(object sender, FocusEventArgs e)
        {
            Model.IsFocused = false;
            // A value that is only the "+1" prefix, with or without a trailing space, counts as no
            // number and is emptied before the check.
            if (Model.PhoneNumber == "+1 " || Model.PhoneNumber == "+1")
                Model.PhoneNumber = string.Empty;
            // Uses the same rule as SaveClicked: an empty value shows MissingMandatoryField, and a
            // flagged number shows PhoneNumberError.
            if (string.IsNullOrEmpty(Model.PhoneNumber) || userRegistration.PhoneNumbervalidationWithoutCodeArea(Model.PhoneNumber))
            {
                Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                Model.PhoneNumberError = string.IsNullOrEmpty(Model.PhoneNumber) ? ResourceFile.MissingMandatoryField : ResourceFile.PhoneNumberError;
                Model.IsPhoneErrorVisible = true;
            }
        }

        [ExcludeFromCodeCoverage]
        public void UserZIPTextChanged(object sender, TextChangedEventArgs e)
        {
            // The zip has no formatter, so a change only clears the borders and errors through
            // MakeBorderWhite.
            MakeBorderWhite();
        }
    }
}
