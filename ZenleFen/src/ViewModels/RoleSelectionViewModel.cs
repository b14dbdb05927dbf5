/*
 * Drives a page where the user ticks one or more roles (driver, rental, fleet, others), may answer
 * a yes/no question, and saves the result to the user profile. Prepare resets the model.
 * AddUserRoles can pre-tick boxes from existing entitlements. The click handlers toggle flags,
 * images and colors, then call IsQuestionVisible or IsAnyOtherCheckBoxChecked to decide whether
 * the question shows. Submit, or answering yes to the skip dialog, runs UpdateUserRoles. That
 * checks the question was answered and calls the async UpdateUserProfile(bool), which builds the
 * request, sends it to a demo store or the PUT service, logs analytics and navigates to location
 * details or location search.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// This is view model to handle various actions for RoleSelectionPage
    /// </summary>
    public class RoleSelectionViewModel : BaseViewModel<RoleSelectionModel>
    {
        #region variables
        /// <summary>
        /// Role names sent as Mobile_Fleet_Role; PrepareEntitlements rebuilds this list on every
        /// save, so earlier selections never leak into a later request.
        /// </summary>
        List<string> roles;
        IManageUserService validateUserRole;
        INavigation navigation;
        IDialog dialog;
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Callback handed to dialog.Confirm in DeleteClicked; the constructor subscribes
        /// OnOkActionResult to it, so the dialog's answer is routed there.
        /// </summary>
        Action<bool> onOkAction;
        #endregion

        #region  constructor
        [ExcludeFromCodeCoverage]
        public RoleSelectionViewModel(IDialog dialog, IManageUserService manageUserService, IMvxLogProvider logProvider,IMvxNavigationService navigationService) : base(logProvider,navigationService)
        {
            this.dialog = dialog;
            roles = new List<string>();
            // This placeholder model is replaced by the parameter in Prepare, which MvvmCross
            // calls before the page is used.
            Model = new RoleSelectionModel();
            validateUserRole = manageUserService;
            onOkAction += OnOkActionResult;
            NavigationService = navigationService;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each command is built on first access and cached in its backing field, so every binding
        /// gets the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteClicked));
        public IMvxCommand SubmitCommand => submitCommand ?? (submitCommand = new MvxCommand(SubmitClicked));
        public IMvxCommand DriverCheckCommand => driverCheckCommand ?? (driverCheckCommand = new MvxCommand(DriverCheckClicked));
        public IMvxCommand RenterCheckCommand => renterCheckCommand ?? (renterCheckCommand = new MvxCommand(RenterCheckClicked));
        public IMvxCommand FleetCheckCommand => fleetCheckCommand ?? (fleetCheckCommand = new MvxCommand(FleetCheckClicked));
        public IMvxCommand OtherCheckCommand => otherCheckCommand ?? (otherCheckCommand = new MvxCommand(OtherCheckClicked));
        public IMvxCommand YesCommand => yesCommand ?? (yesCommand = new MvxCommand(YesClicked));
        public IMvxCommand NoCommand => noCommand ?? (noCommand = new MvxCommand(NoClicked));
        #endregion

        #region Command Declarations
        IMvxCommand deleteCommand;
        IMvxCommand submitCommand;
        IMvxCommand driverCheckCommand;
        IMvxCommand renterCheckCommand;
        IMvxCommand fleetCheckCommand;
        IMvxCommand otherCheckCommand;
        IMvxCommand yesCommand;
        IMvxCommand noCommand;
        #endregion

        #region GLOBAL METHODS
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        #endregion
        #region Global Methods

        [ExcludeFromCodeCoverage]
        private void YesClicked()
        {
            // Only one radio image is marked selected at a time; UpdateUserRoles later reads these
            // two properties to tell whether the question was answered.
            Model.YesRadioButtonSelected = "RadioSelected.png";
            Model.NoRadioButtonSelected = "RadioUnselected.png";
        }

        [ExcludeFromCodeCoverage]
        private void NoClicked()
        {
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            Model.NoRadioButtonSelected = "RadioSelected.png";
        }

        /// <summary>
        /// Returns true only when a profile response exists and RG_FIS_Account, Lessee_NR and
        /// lessee are each null or empty. In that case it also sets Model.IsQuestionVisible to
        /// true, but it never sets it to false; clearing it is left to IsAnyOtherCheckBoxChecked.
        /// </summary>
        public bool IsQuestionVisible()
        {
            if (Model.UserProfileResponse != null && (Model.UserProfileResponse.Result.entitlements.RG_FIS_Account == null || Model.UserProfileResponse.Result.entitlements.RG_FIS_Account.Count == 0) &&
                (Model.UserProfileResponse.Result.entitlements.Lessee_NR == null || Model.UserProfileResponse.Result.entitlements.Lessee_NR.Count == 0) &&
                (Model.UserProfileResponse.Result.entitlements.lessee == null || Model.UserProfileResponse.Result.entitlements.lessee.Count == 0))
            {
                Model.IsQuestionVisible = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        [ExcludeFromCodeCoverage]
        private void OtherCheckClicked()
        {
           
            // Toggles the others box. Unticking re-evaluates the question through
            // IsAnyOtherCheckBoxChecked. Ticking only calls IsQuestionVisible, which can show the
            // question but never hides it.
            if (Model.IsOthersVisible)
            {
                Model.IsOthersVisible = false;
                Model.OtherCheckImage = "CheckboxUnselected.png";
                IsAnyOtherCheckBoxChecked();
                // A cleared row gets the light dark-gray bar color and a ticked row gets the app
                // background; SetTextColor then recolors the labels of all four rows.
                Model.OtherBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
                SetTextColor();
            }
            else
            {
                Model.IsOthersVisible = true;
                Model.OtherCheckImage = "CheckboxSelected.png";
                IsQuestionVisible();
                Model.OtherBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppBackgroundColor"];
                SetTextColor();
            }
        }

        [ExcludeFromCodeCoverage]
        private void FleetCheckClicked()
        {
           
            // Same toggle pattern as the others box, applied to the fleet flag, image and
            // background.
            if (Model.IsFleetVisible)
            {
                Model.IsFleetVisible = false;
                IsAnyOtherCheckBoxChecked();
                Model.FleetCheckImage = "CheckboxUnselected.png";
                Model.FleetBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
                SetTextColor();
            }
            else
            {
                Model.IsFleetVisible = true;
                Model.FleetCheckImage = "CheckboxSelected.png";
                IsQuestionVisible();
                Model.FleetBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppBackgroundColor"];
                SetTextColor();
            }
        }

        [ExcludeFromCodeCoverage]
        private void RenterCheckClicked()
        {
           
            // Same toggle pattern, applied to the rental flag, image and background.
            if (Model.IsRentalVisible)
            {
                Model.IsRentalVisible = false;
                IsAnyOtherCheckBoxChecked();
                Model.RentalCheckImage = "CheckboxUnselected.png";
                Model.RentalBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
                SetTextColor();
            }
            else
            {
                Model.IsRentalVisible = true;
                Model.RentalCheckImage = "CheckboxSelected.png";
                IsQuestionVisible();
                Model.RentalBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppBackgroundColor"];
                SetTextColor();
            }
        }

        [ExcludeFromCodeCoverage]
        private void DriverCheckClicked()
        {
           
            // Driver toggling also shows or hides the driver question. It calls
            // IsAnyOtherCheckBoxChecked on both paths, because ticking only the driver box must
            // hide the yes/no question.
            if (Model.IsDriverSelected)
            {
                Model.IsDriverSelected = false;
                Model.IsDriverQuestionVisible = false;
                IsAnyOtherCheckBoxChecked();
                Model.DriverBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
                Model.DriverCheckImage = "CheckboxUnselected.png";
                SetTextColor();
            }
            else
            {
                Model.IsDriverSelected = true;
                // IsDriverSelected is already true at this point, so the driver-only case inside
                // IsAnyOtherCheckBoxChecked is seen correctly.
                IsAnyOtherCheckBoxChecked();
                Model.IsDriverQuestionVisible = true;
                Model.DriverBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppBackgroundColor"];
                Model.DriverCheckImage = "CheckboxSelected.png";
                SetTextColor();

            }
        }

        /// <summary>
        /// Hides the question when the driver is the only ticked role, or when the profile has
        /// lessee or account entitlements, so that IsQuestionVisible() returns false; otherwise it
        /// shows it. Example: driver ticked with rental, fleet and others clear gives false. Others
        /// ticked on a profile whose three entitlement lists are empty gives true.
        /// </summary>
        public void IsAnyOtherCheckBoxChecked()
        {
            // The || short-circuits, so IsQuestionVisible() and its side effect run only when the
            // driver-only test fails.
            if ((!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible && Model.IsDriverSelected) || !IsQuestionVisible())
            {
                Model.IsQuestionVisible = false;
            }
            else
            {
                Model.IsQuestionVisible = true;
            }
        }
        /// <summary>
        /// Receives the skip dialog's answer. Yes saves the selected roles. No leaves without
        /// saving, going to the stored location when App.Locationid is non-zero and to location
        /// search otherwise; the navigation task here is not awaited.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void OnOkActionResult(bool isYesSelected)
        {
            if (isYesSelected)
                UpdateUserRoles();
            else
            {
                if (App.Locationid != 0)
                {
                    NavigationService.Navigate<LocationDetailsViewModel, LocationDetailsModel>(new LocationDetailsModel { LocationId = App.Locationid });
                }
                else
                {
                    NavigationService.Navigate<LocationSearchViewModel>();
                }
            }
                
        }

        [ExcludeFromCodeCoverage]
        private void SubmitClicked()
        {
           
            // IsBusy is raised before saving. Each exit path of UpdateUserRoles or
            // UpdateUserProfile(bool) clears it again, including its alerts and its catch.
            Model.IsBusy = true;
            UpdateUserRoles();
        }

        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {
           
            // Opens a yes/no confirmation with the skip message; the answer arrives in
            // OnOkActionResult through onOkAction.
            dialog.Confirm(ResourceFile.SkipMessage, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onOkAction);
        }

        [ExcludeFromCodeCoverage]
        public override Task OnAppearing()
        {
           
            // Every time the page appears, all four rows get the plain background, whatever was
            // ticked before.
            Model.DriverBackgroundColor = Model.RentalBackgroundColor = Model.FleetBackgroundColor = Model.OtherBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppBackgroundColor"];
            return base.OnAppearing();
        }

        [ExcludeFromCodeCoverage]
        public void SetTextColor()
        {
           
            // With nothing ticked, every label is black. Once anything is ticked, ticked rows stay
            // black and unticked rows turn dark gray. Example: only fleet ticked gives black fleet
            // text and gray driver, renter and other text.
            if (Model.IsDriverSelected == false && Model.IsRentalVisible == false && Model.IsFleetVisible == false && Model.IsOthersVisible == false)
            {
                Model.DriverTextColor = Model.RenterTextColor = Model.FleetTextColor = Model.OtherTextColor = Color.Black;
            }
            else
            {
                if (Model.IsDriverSelected)
                    Model.DriverTextColor = Color.Black;
                else
                    Model.DriverTextColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelDarkGrayBarColor"];
                if (Model.IsRentalVisible)
                    Model.RenterTextColor = Color.Black;
                else
                    Model.RenterTextColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelDarkGrayBarColor"];
                if (Model.IsFleetVisible)


                    Model.FleetTextColor = Color.Black;

                else
                    Model.FleetTextColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelDarkGrayBarColor"]; 
                if (Model.IsOthersVisible)
                    Model.OtherTextColor = Color.Black;
                else
                    Model.OtherTextColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelDarkGrayBarColor"];
            }
        }

        ///<summary>method to check the network availabilty if yes based on rest service availabilty
        /// update the user profile</summary>
        /// <param name="isRoleSelected"></param>
        /// <returns>void</returns>
        public async void UpdateUserProfile(bool isRoleSelected)
        {
            
            try
            {
                // Copies the fetched profile into ReadUserProfile only when every level is
                // non-null; otherwise the empty instance created in Prepare stays, and later field
                // copies fall back to empty strings.
                if (Model.UserProfileResponse != null && Model.UserProfileResponse.Result != null && Model.UserProfileResponse.Result.UserProfile != null)
                {
                    Model.ReadUserProfile = Model.UserProfileResponse.Result.UserProfile;
                }
                if (Utils.Connectivity.IsConnected)
                {
                    // The request must be built before either branch below, since both send
                    // Model.UpdateUserProfileRequest.
                    PrepareUpdateUserProfileRequest();
                    UserRegistration response;
                    // CheckEnvironment picks between the local demo store, which is called
                    // synchronously with the user's uid, and the awaited remote PUT call.
                    if (Model.UserDatabaseMethods.CheckEnvironment())
                        response = Model.DemoUserDatabaseMethods.SaveUserDetails(Model.UpdateUserProfileRequest, Model.ReadUserProfile.uid);
                    else
                        response = await ApiServiceModel.ApiService.Instance.UserService.UpdateProfileUsingPutAsync(Model.UpdateUserProfileRequest); 
                    // Only the first entry of statusCode is inspected. A null response or a null
                    // status list ends in the generic internal-error alert.
                    if (response != null && response.statusCode != null)
                    {
                        if (response.statusCode[0] == ResourceFile.SuccessStatus)
                        {
                            // These checks are not exclusive. Two or more lessees fire both the
                            // multiple-lessee event and the single-lessee event, while one lessee
                            // fires only the second.
                            if (Model.UpdateUserProfileRequest.Entitlements.lessee != null && Model.UpdateUserProfileRequest.Entitlements.lessee.Count > 1)
                            {
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_ExistingAlrarelCustomer", "Registered_Customer_With_MultipleLeaseLessee", 1);
                            }
                            if (Model.UpdateUserProfileRequest.Entitlements.lessee != null && Model.UpdateUserProfileRequest.Entitlements.lessee.Count > 0)
                            {
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_ExistingAlrarelCustomer", "Registered_Customer_With_LeaseLessee", 1);
                            }
                            else
                            {
                                // Without lessees, a non-empty FIS_Rental list is split by
                                // content: any entry containing the substring "3122" logs the
                                // rental-lessee event, and otherwise the FIS-account event is
                                // logged. An empty list logs nothing.
                                if (Model.UpdateUserProfileRequest.Entitlements.FIS_Rental != null && Model.UpdateUserProfileRequest.Entitlements.FIS_Rental.Count > 0)
                                {

                                    List<string> lesseNR = Model.UpdateUserProfileRequest.Entitlements.FIS_Rental.Where(lessenr => lessenr.Contains("3122")).ToList();
                                    if (lesseNR != null && lesseNR?.Count > 0)
                                    {
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_ExistingAlrarelCustomer", "Registered_Customer_With_RentalLessee", 1);
                                    }
                                    else
                                    {
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_ExistingAlrarelCustomer", "Registered_Customer_With_FISAccount", 1);
                                    }
                                }
                            }
                            // Busy is cleared before navigating, so the indicator is gone while
                            // the next page loads.
                            Model.IsBusy = false;
                            if (App.Locationid != 0)
                            {
                                await NavigationService.Navigate<LocationDetailsViewModel, LocationDetailsModel>(new LocationDetailsModel { LocationId = App.Locationid });
                            }
                            else
                            {
                                await NavigationService.Navigate<LocationSearchViewModel>();
                            }
                        }
                        else if (response.statusCode[0] == ResourceFile.StatusCode434 || response.statusCode[0] == ResourceFile.StatusCode435)
                        {
                            Model.IsBusy = false;
                            dialog.Alert(ResourceFile.InvalidLesseeAndAccountMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                        else
                        {
                            Model.IsBusy = false;
                            dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                    }
                    else
                    {
                        Model.IsBusy = false;
                        dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }                   
                }
                else
                {
                    Model.IsBusy = false;
                    // When offline, the alert goes straight through the current main page rather
                    // than the injected dialog, and nothing is sent.
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch(Exception exception)
            {
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Builds the entitlements sent in the update. The driver role depends on
        /// IsDriverQuestionVisible, which both DriverCheckClicked and EnableDriverUI set. When no
        /// role is ticked, Others is added so the list is never empty.
        /// </summary>
        public void PrepareEntitlements()
        {
            roles = new List<string>();
            if (Model.IsDriverQuestionVisible)
                roles.Add(ResourceFile.DriverRole);
            if (Model.IsRentalVisible)
                roles.Add(ResourceFile.RentalRole);
            if (Model.IsFleetVisible)
                roles.Add(ResourceFile.FleetRole);
            if (Model.IsOthersVisible)
                roles.Add(ResourceFile.OthersRole);
            if (roles.Count == 0)
                roles.Add(ResourceFile.OthersRole);

            // Rental account numbers are copied only when the profile's Rental entitlement is
            // non-null and not "1". Example: with Rental "1", FIS_Rental keeps whatever it held
            // before. Both lists are copied with ToList, so later edits to the model lists do not
            // change the request.
            if(Model.RentalAccountNumbers!=null && Model.RentalAccountNumbers.Count>0 && Model.UserProfileResponse?.Result?.entitlements?.Rental != null &&
                Model.UserProfileResponse?.Result?.entitlements?.Rental!="1")
                Model.Entitlements.FIS_Rental = Model.RentalAccountNumbers.ToList();
            if (Model.LesseeNumbers != null && Model.LesseeNumbers.Count>0)                
                Model.Entitlements.lessee = Model.LesseeNumbers.ToList();
            // Rental is passed through from the fetched profile even when the profile is missing,
            // in which case it becomes null.
            Model.Entitlements.Rental = Model.UserProfileResponse?.Result?.entitlements?.Rental;
            Model.Entitlements.Mobile_Fleet_Role = roles;
            Model.Entitlements.MobileFleetApp = ResourceFile.MobileFleetAppIndicator;
        }

        [ExcludeFromCodeCoverage]
        public void UpdateUserProfile()
        {
            Model.UserProfile.application = ResourceFile.ApplicationName;
            Model.UserProfile.Communication_Preference = Model.ReadUserProfile.Communication_Preference != null ? Model.ReadUserProfile.Communication_Preference : new List<string>();
            Model.UserProfile.Company_entered_byUser = !string.IsNullOrEmpty(Model.ReadUserProfile.Company_entered_byUser) ? Model.ReadUserProfile.Company_entered_byUser : string.Empty;
            Model.UserProfile.Company_Zip = !string.IsNullOrEmpty(Model.ReadUserProfile.Company_Zip) ? Model.ReadUserProfile.Company_Zip : string.Empty;
            Model.UserProfile.Fuel_Preference = !string.IsNullOrEmpty(Model.ReadUserProfile.Fuel_Preference) ? Model.ReadUserProfile.Fuel_Preference : string.Empty;
            Model.UserProfile.givenName = !string.IsNullOrEmpty(Model.ReadUserProfile.givenName) ? Model.ReadUserProfile.givenName : string.Empty;
            Model.UserProfile.homePhoneNumber = !string.IsNullOrEmpty(Model.ReadUserProfile.homePhoneNumber) ? Model.ReadUserProfile.homePhoneNumber : string.Empty;
            Model.UserProfile.mail = !string.IsNullOrEmpty(Model.ReadUserProfile.mail) ? Model.ReadUserProfile.mail : string.Empty;
            Model.UserProfile.mobile = !string.IsNullOrEmpty(Model.ReadUserProfile.mobile) ? Model.ReadUserProfile.mobile : string.Empty;
            Model.UserProfile.Receive_Alrarel_Communication = !string.IsNullOrEmpty(Model.ReadUserProfile.Receive_Alrarel_Communication) ? Model.ReadUserProfile.Receive_Alrarel_Communication : string.Empty;
            Model.UserProfile.sn = !string.IsNullOrEmpty(Model.ReadUserProfile.sn) ? Model.ReadUserProfile.sn : string.Empty;
            Model.UserProfile.telephoneNumber = !string.IsNullOrEmpty(Model.ReadUserProfile.telephoneNumber) ? Model.ReadUserProfile.telephoneNumber : string.Empty;
            Model.UserProfile.preferredLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// The order matters: entitlements and profile are filled first and then attached, together
        /// with the transaction id, to the request object that UpdateUserProfile(bool) sends.
        /// </summary>
        public void PrepareUpdateUserProfileRequest()
        {
            PrepareEntitlements();
            UpdateUserProfile();
            Model.UpdateUserProfileRequest.Entitlements = Model.Entitlements;
            Model.UpdateUserProfileRequest.UserProfile = Model.UserProfile;
            Model.UpdateUserProfileRequest.transactionId = Model.TransactionId;
        }

        public void UpdateUserRoles()
        {
            // Gestures on the master-detail page are disabled during the save.
            // UpdateUserProfile(bool) is async void, so it returns at its first await, and the
            // gesture is re-enabled at the end of this method before the request has finished.
            EnableMasterDetailPageGesture(false);
            try
            {
                // When the question is shown, one of the radio properties must render through
                // Convert.ToString exactly as "File: RadioSelected.png"; the bare text
                // "RadioSelected.png" would not match. When the question is hidden, the save goes
                // ahead without an answer.
                if (Model.IsQuestionVisible == true && (Convert.ToString(Model.YesRadioButtonSelected) == "File: RadioSelected.png" || Convert.ToString(Model.NoRadioButtonSelected) == "File: RadioSelected.png"))
                {
                    UpdateUserProfile(true);
                }
                else if (Model.IsQuestionVisible == false)
                {
                    UpdateUserProfile(true);
                }
                else
                {
                    // The question is visible but unanswered, so the busy flag is dropped and the
                    // user is asked to choose.
                    Model.IsBusy = false;
                    dialog.Alert(ResourceFile.SelectCheckBox, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception)
            {
                Model.IsBusy = false;
                EnableMasterDetailPageGesture(true);
                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            EnableMasterDetailPageGesture(true);
        }

        /// <summary>
        /// Pre-ticks fleet without toggling, for use by AddUserRoles. The resource lookup is
        /// guarded by the Application.Current null check, so the method also runs when no
        /// application object exists.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EnableFleetUI()
        {
            Model.IsFleetVisible = true;
            Model.IsListVisible = true;
            Model.FleetCheckImage = "CheckboxSelected.png";
            if(Xamarin.Forms.Application.Current!=null)
                Model.FleetBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.FleetTextColor = Color.Black;
        }

        public void EnableOthersUI()
        {
            // Same pre-tick pattern for others; like the fleet and rental variants, it also sets
            // IsListVisible.
            Model.IsOthersVisible = true;
            Model.IsListVisible = true;
            Model.OtherCheckImage = "CheckboxSelected.png";
            if (Xamarin.Forms.Application.Current != null)
                Model.OtherBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.OtherTextColor = Color.Black;
        }

        public void EnableDriverUI()
        {
            // Pre-ticks the driver row through IsDriverQuestionVisible, the flag
            // PrepareEntitlements reads. It does not touch IsDriverSelected or IsListVisible.
            Model.IsDriverQuestionVisible = true;
            Model.DriverCheckImage = "CheckboxSelected.png";
            if (Xamarin.Forms.Application.Current != null)
                Model.DriverBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.DriverTextColor = Color.Black;
        }

        public void EnableRenterUI()
        {
            Model.IsRentalVisible = true;
            Model.IsListVisible = true;
            Model.RentalCheckImage = "CheckboxSelected.png";
            if (Xamarin.Forms.Application.Current != null)
                Model.RentalBackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.RenterTextColor = Color.Black;
        }

        /// <summary>
        /// Restores ticks from existing entitlements, and a null argument changes nothing.
        /// Lessee_NR or RG_FIS_Account ticks rental, and Lessee_LE or Lessee_NL ticks fleet. Then
        /// the lessee numbers not found in LE, NR or NL are kept. Example: lessee {A,B,C}, LE {A},
        /// NR {B} leaves {C}.
        /// </summary>
        public void AddUserRoles(Entitlements userEntitlements)
        {
            List<string> lessees = new List<string>();
            if (userEntitlements != null)
            {
                if (userEntitlements.Lessee_NR != null && userEntitlements.Lessee_NR.Count > 0)
                    EnableRenterUI();
                else if (userEntitlements.RG_FIS_Account != null && userEntitlements.RG_FIS_Account.Count > 0)
                    EnableRenterUI();
                if ((userEntitlements.Lessee_LE != null && userEntitlements.Lessee_LE.Count > 0) ||
                    (userEntitlements.Lessee_NL != null && userEntitlements.Lessee_NL.Count > 0))
                    EnableFleetUI();

                if (userEntitlements.lessee != null && userEntitlements.lessee.Count > 0)
                {
                    lessees = new List<string>(userEntitlements.lessee);
                    if (userEntitlements.Lessee_LE != null && userEntitlements.Lessee_LE.Count > 0)
                    {
                        foreach (string lesseNumber in userEntitlements.Lessee_LE)
                        {
                            // List.Remove drops only the first match, so a number listed twice in
                            // lessee keeps one copy after it is removed once.
                            if (lessees != null && lessees.Contains(lesseNumber))
                                lessees.Remove(lesseNumber);
                        }
                    }
                    if (userEntitlements.Lessee_NR != null && userEntitlements.Lessee_NR.Count > 0)
                    {
                        foreach (string lesseNumber in userEntitlements.Lessee_NR)
                        {
                            if (lessees != null && lessees.Contains(lesseNumber))
                                lessees.Remove(lesseNumber);
                        }
                    }
                    if (userEntitlements.Lessee_NL != null && userEntitlements.Lessee_NL.Count > 0)
                    {
                        foreach (string lesseNumber in userEntitlements.Lessee_NL)
                        {
                            if (lessees != null && lessees.Contains(lesseNumber))
                                lessees.Remove(lesseNumber);
                        }
                    }


                }
                // Saved roles take precedence and each is restored independently. Without saved
                // roles, others is ticked when leftover lessees exist, or when neither rental nor
                // fleet was ticked above.
                if (userEntitlements.Mobile_Fleet_Role != null && userEntitlements.Mobile_Fleet_Role.Count > 0)
                {
                    if (userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.FleetRole))
                        EnableFleetUI();
                    if (userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.RentalRole))
                        EnableRenterUI();
                    if (userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.DriverRole))
                        EnableDriverUI();
                    if (userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.OthersRole))
                        EnableOthersUI();
                }
                else
                {
                    if(lessees.Count>0 || (!Model.IsRentalVisible && !Model.IsFleetVisible))
                        EnableOthersUI();
                }
            }
        }

        /// <summary>
        /// This method formats the lessee number using the configured lessee format
        /// </summary>
        /// <param name="lesseeNumber"></param>
        /// <returns></returns>
        public string FormatLesseeNumber(string lesseeNumber)
        {
            // Empty or null input gives an empty string. Otherwise the text is parsed as an int
            // and formatted with ResourceFile.LesseeFormat; non-numeric or out-of-range input such
            // as "12a" throws, and the exception is logged and an empty string is returned.
            try
            {
                string formattedLesseeNumber = string.Empty;
                if (!string.IsNullOrEmpty(lesseeNumber))
                {
                    string format = ResourceFile.LesseeFormat;
                    formattedLesseeNumber = int.Parse(lesseeNumber).ToString(format);
                }
                return formattedLesseeNumber;
            }
            catch (Exception exception)
            {
                LogHelper.Logging.WriteException(exception);
                return string.Empty;
            }
        }
        #endregion

        #region Overriding MVVMCross methods
        /// <summary>
        /// Takes the navigation parameter as the model and replaces its request, entitlement,
        /// profile and number collections with fresh empty instances. Later steps assume these are
        /// non-null. Both radios start unselected, so a visible question must be answered before a
        /// save.
        /// </summary>
        public override void Prepare(RoleSelectionModel parameter)
        {
            Model = parameter;
            Model.UpdateUserProfileRequest = new UpdateUserProfile();
            Model.Entitlements = new Entitlements();
            Model.ReadUserProfile = new ReadUserProfile();
            Model.UserProfile = new UserProfile();
            Model.RentalAccountNumbers = new System.Collections.ObjectModel.ObservableCollection<string>();
            Model.LesseeNumbers = new List<string>();
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
        }
        #endregion
    }
}
