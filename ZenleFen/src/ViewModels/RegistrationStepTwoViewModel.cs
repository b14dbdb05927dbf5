/*
 * Drives the second registration step. The user ticks driver, rental, fleet and other roles,
 * answers a yes or no question, and may enter one lessee or rental account number. That number is
 * checked for duplicates and validated through IUserRegistration before the user moves to step
 * three. The same view model also serves the manage-profile flow, where submit rebuilds an
 * Entitlements object and stores it in Application.Current.Properties instead of navigating
 * forward. Each checkbox toggle flips flags, images and colors on Model and then calls
 * IsAnyOtherCheckBoxChecked to reconcile entry and question visibility. SetNavigatePage must run
 * before submit, and Back saves Model under "UserSelectedRoles" so PrepareUI can restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using MvvmCross.ViewModels;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Commands;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using ZenleFen.Resources;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// User role entitlements view model class
    /// </summary>
    public class RegistrationStepTwoViewModel : BaseViewModel<RoleSelectionModel>
    {
        #region Data members
        /// <summary>
        /// The dialog
        /// </summary>
        public IDialog dialog;
        /// <summary>
        /// Xamarin page navigation, set only through SetNavigatePage; NavigateToRegStep3 reads its
        /// NavigationStack to see whether step three is already on top.
        /// </summary>
        private INavigation navigation;
        /// <summary>
        /// Callback handed to dialog.Confirm for the registration cancel prompt; it receives the
        /// user's yes or no answer.
        /// </summary>
        private Action<bool> onDeleteAction;
        /// <summary>
        /// Callback handed to dialog.Confirm for the manage-profile skip prompt from both Back and
        /// Delete; true saves through the submit path, false discards.
        /// </summary>
        private Action<bool> onSaveChanges;

        /// <summary>
        /// The user registration
        /// </summary>
        private IUserRegistration userRegistration;

        /// <summary>
        /// The validate user role
        /// </summary>
        private IManageUserService validateUserRole;

        /// <summary>
        /// Interface of IUserDatabaseMethods
        /// </summary>
        private IUserDatabaseMethods userDatabaseMethods;

        /// <summary>
        /// The navigation service
        /// </summary>
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Backing fields for the command properties below; each is created on first read and then
        /// reused, so the view always binds the same instance.
        /// </summary>
        private IMvxCommand deleteCommand;
        private IMvxCommand backCommand;
        private IMvxCommand submitCommand;
        private IMvxCommand driverCheckCommand;
        private IMvxCommand renterCheckCommand;
        private IMvxCommand fleetCheckCommand;
        private IMvxCommand otherCheckCommand;
        private IMvxCommand yesCommand;
        private IMvxCommand noCommand;
        private IMvxCommand helpToContactUsCommand;
        #endregion

        /// <summary>
        /// Constructor for ViewModel
        /// </summary>
        [ExcludeFromCodeCoverage]
        public RegistrationStepTwoViewModel(IDialog dialog, IUserRegistration userRegistration, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // Both delegates are wired once here so every Confirm call passes the same handler;
            // without this they would be null when a dialog answers.
            onDeleteAction += OnDeleteActionResult;
            onSaveChanges += OnSaveActionResult;
            this.userRegistration = userRegistration;
            NavigationService = navigationService;
            validateUserRole = manageUserService;
            this.dialog = dialog;
            // userDatabaseMethods.CheckEnvironment() returning true makes submit and unfocus skip
            // the server validation call.
            this.userDatabaseMethods = userDatabaseMethods;
        }

        #region Command Properties
        /// <summary>
        /// Gets the delete command.
        /// </summary>
        /// <value>
        /// The delete command.
        /// </value>
        public IMvxCommand DeleteCommand { get { return deleteCommand ?? (deleteCommand = new MvxCommand(DeleteClicked)); } }
        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>The back command.</value>
        public IMvxCommand BackCommand { get { return backCommand ?? (backCommand = new MvxCommand(BackClicked)); } }
        /// <summary>
        /// Gets the submit command.
        /// </summary>
        /// <value>The submit command.</value>
        public IMvxCommand SubmitCommand { get { return submitCommand ?? (submitCommand = new MvxCommand(SubmitClicked)); } }
        /// <summary>
        /// Gets the driver check command.
        /// </summary>
        /// <value>The driver check command.</value>
        public IMvxCommand DriverCheckCommand { get { return driverCheckCommand ?? (driverCheckCommand = new MvxCommand(DriverCheckClicked)); } }
        /// <summary>
        /// Gets the renter check command.
        /// </summary>
        /// <value>The renter check command.</value>
        public IMvxCommand RenterCheckCommand { get { return renterCheckCommand ?? (renterCheckCommand = new MvxCommand(RenterCheckClicked)); } }
        /// <summary>
        /// Gets the fleet check command.
        /// </summary>
        /// <value>The fleet check command.</value>
        public IMvxCommand FleetCheckCommand { get { return fleetCheckCommand ?? (fleetCheckCommand = new MvxCommand(FleetCheckClicked)); } }
        /// <summary>
        /// Gets the other check command.
        /// </summary>
        /// <value>The other check command.</value>
        public IMvxCommand OtherCheckCommand { get { return otherCheckCommand ?? (otherCheckCommand = new MvxCommand(OtherCheckClicked)); } }
        /// <summary>
        /// Gets the yes command.
        /// </summary>
        /// <value>The yes command.</value>
        public IMvxCommand YesCommand { get { return yesCommand ?? (yesCommand = new MvxCommand(YesClicked)); } }
        /// <summary>
        /// Gets the no command.
        /// </summary>
        /// <value>The no command.</value>
        public IMvxCommand NoCommand { get { return noCommand ?? (noCommand = new MvxCommand(NoClicked)); } }
        /// <summary>
        /// Gets the help to contact us command.
        /// </summary>
        /// <value>
        /// The help to contact us command.
        /// </value>
        public IMvxCommand HelpToContactUsCommand { get { return helpToContactUsCommand ?? (helpToContactUsCommand = new MvxCommand(NavigateToContactUs)); } }
        #endregion

        /// <summary>
        /// Method to initialize ViewModel properties.
        /// </summary>
        /// <param name="model">the Model object</param>
        public override void Prepare(RoleSelectionModel model)
        {
            // Model is taken as passed in, and the collections below are replaced with fresh empty
            // ones so numbers from an earlier visit are not carried in, unless PrepareUI then
            // restores a saved model.
            Model = model;
            // Entitlements starts empty and is filled only by UpdateEntitlements in the
            // manage-profile flow.
            Model.Entitlements = new Entitlements();
            Model.LesseeNumbers = new List<string>();
            Model.RentalAccountNumbers = new ObservableCollection<string>();
            Model.LesseeList = new List<string>();
            // Holds numbers added by UpdateEntitlements during this session, so unticking roles or
            // saving can tell them apart from numbers that came with the stored entitlements.
            Model.TempLesseeAndAcountList = new List<string>();
            // Runs after the lists exist; PrepareUI may swap Model for a saved instance, in which
            // case these fresh lists and the passed model are dropped.
            PrepareUI();
        }

        /// <summary>
        /// Navigates to contact us.
        /// </summary>
        private void NavigateToContactUs()
        {
            NavigationService.Navigate<ContactUsViewModel>();
        }

        /// <summary>
        /// Initialize page based on onboarding or profile page
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void PrepareUI()
        {
            //Radio buttons and check boxes
            Model.DriverCheckImage = "CheckboxUnselected.png";
            // Every role box and both radios start unselected; the click handlers below flip these
            // same image names.
            Model.RentalCheckImage = "CheckboxUnselected.png";
            Model.FleetCheckImage = "CheckboxUnselected.png";
            Model.OtherCheckImage = "CheckboxUnselected.png";
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            //Background Colors
            if (Application.Current != null)
            {
                // All four role rows start with the app background color; the click handlers
                // switch a row to the gray bar color when it is unticked and back when it is
                // ticked.
                Model.DriverBackgroundColor = (Color)Application.Current?.Resources["AppBackgroundColor"];
                Model.RentalBackgroundColor = (Color)Application.Current?.Resources["AppBackgroundColor"];
                Model.FleetBackgroundColor = (Color)Application.Current?.Resources["AppBackgroundColor"];
                Model.OtherBackgroundColor = (Color)Application.Current?.Resources["AppBackgroundColor"];
                //Border Colors
                Model.EntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
                Model.EditLesseeEntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
                Model.LesseeEditEntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            }
            // A model saved by BackClicked under "UserSelectedRoles" replaces Model whole, so
            // returning to this step restores ticks, answers and entered numbers and discards the
            // defaults set above.
            if (Application.Current != null && Application.Current.Properties["UserSelectedRoles"] != null)
                Model = (RoleSelectionModel)Application.Current.Properties["UserSelectedRoles"];
        }

        /// <summary>
        /// Gets and sets navigation object for page
        /// </summary>
        /// <param name="navigation">The Navigation Reference</param>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            // Must run before submit, because NavigateToRegStep3 indexes
            // navigation.NavigationStack directly in the registration path.
            this.navigation = navigation;
        }

        /// <summary>
        /// Click event of driver check box 
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DriverCheckClicked()
        {
            // Toggles the driver role; the driver flag and IsDriverQuestionVisible move together,
            // and both are set before IsAnyOtherCheckBoxChecked reads them.
            if (Model.IsDriverSelected)
            {
                Model.IsDriverSelected = false;
                Model.IsDriverQuestionVisible = false;
                IsAnyOtherCheckBoxChecked();
                // An unticked row is shown in the gray bar color, a ticked row in the app
                // background color.
                Model.DriverBackgroundColor = (Color)Application.Current?.Resources["AppLevelLightDarkGrayBarColor"];
                Model.DriverCheckImage = "CheckboxUnselected.png";
            }
            else
            {
                // When no role at all was ticked before this click, the number entry is hidden,
                // matching YesClicked, where driver alone never shows the entry.
                if (!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible && !Model.IsDriverQuestionVisible)
                {
                    Model.IsEntryVisible = false;
                }
                Model.IsDriverQuestionVisible = true;
                Model.IsDriverSelected = true;
                IsAnyOtherCheckBoxChecked();
                Model.DriverBackgroundColor = (Color)Application.Current?.Resources["AppBackgroundColor"];
                Model.DriverCheckImage = "CheckboxSelected.png";
            }
        }

        /// <summary>
        /// Click event of renter check box 
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void RenterCheckClicked()
        {
            // IsRentalVisible doubles as the rental tick state; the same flag gates the entry in
            // YesClicked and the role list in UpdateEntitlements.
            if (Model.IsRentalVisible)
            {
                Model.IsRentalVisible = false;
                IsAnyOtherCheckBoxChecked();
                Model.RentalCheckImage = "CheckboxUnselected.png";
                Model.RentalBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            }
            else
            {
                // Reopens the number entry when the Yes radio's value, converted to text, equals
                // this string; the fleet and other toggles apply the same test.
                if (Convert.ToString(Model.YesRadioButtonSelected) == "File: RadioSelected.png")
                    Model.IsEntryVisible = true;
                Model.IsRentalVisible = true;
                IsAnyOtherCheckBoxChecked();
                // In registration, ticking a non-driver role makes the yes/no question visible; in
                // manage profile the question is left to IsAnyOtherCheckBoxChecked.
                if (!Model.IsFromManageProfile)
                    Model.IsQuestionVisible = true;
                Model.RentalCheckImage = "CheckboxSelected.png";
                Model.RentalBackgroundColor = (Color)Application.Current.Resources["AppBackgroundColor"];
            }
        }

        /// <summary>
        /// Click event of fleet check box 
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void FleetCheckClicked()
        {
            // Same pattern as the rental toggle: untick greys the row, and tick may reopen the
            // entry and, outside manage profile, shows the question.
            if (Model.IsFleetVisible)
            {
                Model.IsFleetVisible = false;
                IsAnyOtherCheckBoxChecked();
                Model.FleetCheckImage = "CheckboxUnselected.png";
                Model.FleetBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            }
            else
            {
                if (Convert.ToString(Model.YesRadioButtonSelected) == "File: RadioSelected.png")
                    Model.IsEntryVisible = true;
                Model.IsFleetVisible = true;
                if (!Model.IsFromManageProfile)
                    Model.IsQuestionVisible = true;
                IsAnyOtherCheckBoxChecked();
                Model.FleetCheckImage = "CheckboxSelected.png";
                Model.FleetBackgroundColor = (Color)Application.Current.Resources["AppBackgroundColor"];
            }
        }

        /// <summary>
        /// Click event of other check box 
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void OtherCheckClicked()
        {
            // Other-role toggle, identical in shape to the fleet toggle.
            if (Model.IsOthersVisible)
            {
                Model.IsOthersVisible = false;
                IsAnyOtherCheckBoxChecked();
                Model.OtherCheckImage = "CheckboxUnselected.png";
                Model.OtherBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            }
            else
            {
                if (Convert.ToString(Model.YesRadioButtonSelected) == "File: RadioSelected.png")
                    Model.IsEntryVisible = true;
                Model.IsOthersVisible = true;
                if (!Model.IsFromManageProfile)
                    Model.IsQuestionVisible = true;
                IsAnyOtherCheckBoxChecked();
                Model.OtherCheckImage = "CheckboxSelected.png";
                Model.OtherBackgroundColor = (Color)Application.Current.Resources["AppBackgroundColor"];
            }
        }

        /// <summary>
        /// Event for Yes option
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void YesClicked()
        {
            // Yes shows the number entry only when rental, fleet or other is ticked; with only
            // driver ticked the answer is recorded but nothing can be entered.
            if (!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible)
            {
                Model.IsEntryVisible = false;
            }
            else
            {
                Model.IsEntryVisible = true;
            }
            // Resets a red error border left from an earlier failed validation.
            Model.EntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            // IsQuestionAnswered is one of the conditions NavigateToRegStep3 needs before it
            // accepts the step.
            Model.IsQuestionAnswered = true;
        }

        /// <summary>
        /// Event for no option
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void NoClicked()
        {
            // No drops every number already gathered, both lessee and rental, and empties the
            // entry so submit has nothing to validate.
            if (Model.LesseeNumbers != null)
                Model.LesseeNumbers.Clear();
            if (Model.RentalAccountNumbers != null)
                Model.RentalAccountNumbers.Clear();
            Model.IsListVisible = false;

            Model.IsQuestionAnswered = true;
            Model.IsEntryVisible = false;
            Model.NoRadioButtonSelected = "RadioSelected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            Model.EnterNumber = string.Empty;
        }

        /// <summary>
        /// Event for back button
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void BackClicked()
        {
            // In manage profile, Back asks whether to save; onSaveChanges then either submits
            // through NavigateToRegStep3 or discards and closes.
            if (Model.IsFromManageProfile)
            {
                dialog.Confirm(ResourceFile.SkipMessage, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText,onSaveChanges);
            }
            else
            {
                // Edit flags are cleared before saving, so the model restored by PrepareUI comes
                // back with both of them off.
                Model.IsEditFleet = false;
                Model.IsEditOther = false;
                // Stores this Model under the key PrepareUI reads when the step is shown again.
                Application.Current.Properties["UserSelectedRoles"] = Model;
                NavigationService.Close(this);
            }
        }

        /// <summary>
        /// Event for delete button
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {
            // Delete behaves like Back in manage profile; in registration it asks to cancel the
            // whole registration through onDeleteAction.
            if (Model.IsFromManageProfile)
            {
                dialog.Confirm(ResourceFile.SkipMessage, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onSaveChanges);
            }
            else
                dialog.Confirm(ResourceFile.RegistrationCancelMessage, ResourceFile.AlertHeader,ResourceFile.AlertYesText,ResourceFile.AlertNoText, onDeleteAction);
        }

        /// <summary>
        /// It returns the value boolean for dialogue result.
        /// </summary>
        /// <param name="isSave">It returns a value boolean pop up result.</param>
        [ExcludeFromCodeCoverage]
        private async void OnSaveActionResult(bool isSave)
        {
            // true comes from the dialog's yes answer and runs the normal submit path, which in
            // manage profile saves entitlements and closes.
            if (isSave)
            {
                await NavigateToRegStep3();
            }
            else
            {
                // Discards the entitlements held in application properties before closing without
                // saving.
                Application.Current.Properties["Entitlements"] = null;
                await NavigationService.Close(this);
            }
        }

        /// <summary>
        /// It returns the value boolean for pop up result.
        /// </summary>
        /// <param name="isConfirm">It returns a value boolean pop up result.</param>
        [ExcludeFromCodeCoverage]
        private void OnDeleteActionResult(bool isConfirm)
        {
            // Only a confirmed cancel acts; a no answer leaves the page as it was.
            if (isConfirm)
            {
                // Records the abandonment at step two with a count of 1 before the saved roles are
                // dropped.
                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Abandon", "Registration_Abandoned_Step_2", 1);
                //// clearing the user selected roles.
                Application.Current.Properties["UserSelectedRoles"] = null;
                // With "UserSelectedRoles" cleared, PrepareUI will not restore this model if
                // registration starts again.
                NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        /// <summary>
        /// Method that validate the fields and navigate to next page
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void SubmitClicked()
        {
            // NavigateToRegStep3 catches its own exceptions; this catch reports anything that
            // still escapes, since an async void handler would otherwise raise on the UI context.
            try
            {
                await NavigateToRegStep3();
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Method to call the navigation service to move to next page.
        /// </summary>
        public async Task NavigateToRegStep3()
        {
            // Stays false when no number is entered, so an empty entry never blocks the step as a
            // duplicate.
            bool isDuplicate = false;
            try
            {
                // A visible error from an earlier failed validation blocks submit without a
                // message; TxtNumber_TextChanged clears the main error flag when the text changes.
                if (!Model.IsErrorMessageVisibile && !Model.IsEditedLesseeErrorVisible)
                {
                    //validation if any checkbox checked or not
                    if (!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible && !Model.IsDriverQuestionVisible && !Model.IsFromManageProfile)
                    {
                        // At least one role must be ticked in registration; manage profile may
                        // save with none, and UpdateEntitlements then falls back to the Others
                        // role.
                        dialog.Alert(ResourceFile.SelectCheckBox, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        return;
                    }
                    // The number path runs only once the yes/no question has been answered, either
                    // because it is shown in registration or because this is manage profile.
                    if ((Model.IsQuestionVisible && Model.IsQuestionAnswered) || (Model.IsFromManageProfile && Model.IsQuestionAnswered))
                    {
                        // With no number typed, validation is skipped and Model.IsSuccess keeps
                        // whatever an earlier validation or text change left.
                        if (!string.IsNullOrEmpty(Model.EnterNumber))
                        {
                            //TO indentify that entered no. is lessee(NR) or Rental account no.(FIS)
                            bool isLessee = CheckLesseeOrRental(Model.EnterNumber);
                            // Lessee numbers with an all-zero prefix lose it before the duplicate
                            // check: "000-456" becomes "456", while "12-456" is kept whole as a
                            // rental account.
                            if (isLessee && Model.EnterNumber.Contains("-"))
                                Model.EnterNumber = Model.EnterNumber.Split('-')[1];
                            // A duplicate raises its own alert inside DuplicateCheck; here it only
                            // makes both branches below fail, so the step stays put.
                            isDuplicate = DuplicateCheck(Model.EnterNumber);
                            // Server validation runs unless CheckEnvironment returns true; when it
                            // is skipped, IsSuccess stays as the last text change set it, which is
                            // true.
                            if (!isDuplicate && (!userDatabaseMethods.CheckEnvironment()))
                                await ValidateLesseeOrAccountNumber(Model.EnterNumber);
                        }
                        // Manage profile saves the new entitlements into application properties
                        // and closes instead of moving to step three.
                        if (!isDuplicate && Model.IsSuccess && !Model.IsErrorMessageVisibile && !Model.IsEditedLesseeErrorVisible && Model.IsFromManageProfile)
                        {
                            UpdateEntitlements();
                            await NavigationService.Close(this);
                        }
                        else if (!isDuplicate && Model.IsSuccess && !Model.IsErrorMessageVisibile && !Model.IsEditedLesseeErrorVisible && !Model.IsFromManageProfile)
                        {
                            // IsRentalAccount was set by ValidateLesseeOrAccountNumber; a plain
                            // number is stored in prefixed form, e.g. "456" becomes
                            // FIS_AccountPrefix + "-" + FormatLesseeNumber("456").
                            if (Model.IsRentalAccount)
                            {
                                if (!string.IsNullOrEmpty(Model.EnterNumber) && Model.RentalAccountNumbers != null && !Model.RentalAccountNumbers.Contains(Model.EnterNumber))
                                {
                                    if (!Model.EnterNumber.Contains("-"))
                                        Model.RentalAccountNumbers.Add(ResourceFile.FIS_AccountPrefix + "-" + FormatLesseeNumber(Model.EnterNumber));
                                    else
                                        Model.RentalAccountNumbers.Add(Model.EnterNumber);
                                }
                            }
                            else
                            {
                                // Lessee numbers are stored as typed, after any all-zero prefix
                                // was stripped above.
                                if (!string.IsNullOrEmpty(Model.EnterNumber) && Model.LesseeNumbers != null && !Model.LesseeNumbers.Contains(Model.EnterNumber))
                                    Model.LesseeNumbers.Add(Model.EnterNumber);
                            }

                            // The top of the Xamarin stack is checked so a second tap while step
                            // three is already showing does not push it again.
                            var stack = navigation.NavigationStack;
                            var currentPage = stack[stack.Count - 1];

                            if (currentPage.GetType() != typeof(UserRegistrationStepThree))
                            {
                                // Step three receives this step's model as StepTwoModel.
                                var regForThreeModel = new RegistrationStepThreeModel
                                {
                                    StepTwoModel = Model
                                };

                                await NavigationService.Navigate<RegistrationStepThreeViewModel, RegistrationStepThreeModel>(regForThreeModel);
                            }
                        }
                    }
                    else if (!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible && Model.IsDriverQuestionVisible && Model.IsFromManageProfile)
                    {
                        // Manage profile with only driver ticked moves on without a number; with
                        // navigation unset, the null-conditional reads give a null page whose type
                        // check passes, so the push still happens.
                        var stack = navigation?.NavigationStack;
                        var currentPage = stack?[stack.Count - 1];
                        if (currentPage?.GetType() != typeof(UserRegistrationStepThree))
                        {
                            var regForThreeModel = new RegistrationStepThreeModel
                            {
                                StepTwoModel = Model
                            };

                            await NavigationService.Navigate<RegistrationStepThreeViewModel, RegistrationStepThreeModel>(regForThreeModel);
                        }
                    }
                    else
                    {
                        // Reached when the question was not answered or not shown and the
                        // driver-only manage-profile case does not apply.
                        dialog.Alert(ResourceFile.SelectCheckBox, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as unset navigation in the registration path or a service
                // error, is reported and shown as an internal error instead of propagating.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Method for check atleast one checkbox is checked or not
        /// </summary>
        public void IsAnyOtherCheckBoxChecked()
        {
            // Set when the manage-profile selection is driver only; the entitlement checks below
            // branch on it.
            bool isDiver = false;
            // Manage profile with driver as the only ticked role: numbers typed this session are
            // withdrawn, because driver alone carries no number.
            if (!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible && Model.IsDriverQuestionVisible && Model.IsFromManageProfile)
            {
                if (Model.IsQuestionVisible)
                {
                    // Only numbers recorded in TempLesseeAndAcountList are removed from the lessee
                    // and rental lists; when there are none, just the typed entry is emptied.
                    if (Model.TempLesseeAndAcountList != null && Model.TempLesseeAndAcountList.Count > 0)
                    {
                        foreach (string lessee in Model.TempLesseeAndAcountList)
                        {
                            if (Model.LesseeNumbers != null && Model.LesseeNumbers.Contains(lessee))
                                Model.LesseeNumbers.Remove(lessee);
                            if (Model.RentalAccountNumbers != null && Model.RentalAccountNumbers.Contains(lessee))
                                Model.RentalAccountNumbers.Remove(lessee);
                        }
                        // Emptied after the loop rather than inside it, since changing the list
                        // while enumerating it would throw.
                        Model.TempLesseeAndAcountList.Clear();
                    }
                    else
                        Model.EnterNumber = string.Empty;
                }
                // Hides the yes/no question while driver is the only role.
                Model.IsQuestionVisible = false;
                isDiver = true;
            }
            // Stored entitlements decide whether the profile already has numbers; the checks below
            // act only when it has no FIS account, no NR lessee and no lessee entry.
            if (Application.Current != null && Application.Current.Properties["Entitlements"] != null)
            {
                var entitlements = (Entitlements)Application.Current.Properties["Entitlements"];
                // A non-driver role in a profile without stored numbers reopens the question, and
                // the entry follows the Yes radio.
                if (Model.IsFromManageProfile && !isDiver && (entitlements?.RG_FIS_Account == null || entitlements.RG_FIS_Account.Count == 0)
                    && (entitlements?.Lessee_NR == null || entitlements.Lessee_NR.Count == 0)
                    && (entitlements?.lessee == null || entitlements.lessee.Count == 0))
                {
                    Model.IsEntryVisible = Convert.ToString(Model.YesRadioButtonSelected) == "File: RadioSelected.png";
                    Model.IsQuestionVisible = true;
                }
                // Driver only in such a profile hides both the number list and the entry.
                if (Model.IsFromManageProfile && isDiver && (entitlements?.RG_FIS_Account == null || entitlements.RG_FIS_Account.Count == 0)
                    && (entitlements?.Lessee_NR == null || entitlements.Lessee_NR.Count == 0)
                    && (entitlements?.lessee == null || entitlements.lessee.Count == 0))
                {
                    Model.IsListVisible = false;
                    Model.IsEntryVisible = false;
                }
            }
            // Final rule for every caller: with no rental, fleet or other role ticked, the entry
            // is hidden whatever the steps above decided.
            if (!Model.IsOthersVisible && !Model.IsRentalVisible && !Model.IsFleetVisible)
            {
                if (Model.IsEntryVisible)
                {
                    Model.IsEntryVisible = false;
                }
            }
        }

        /// <summary>
        /// Event that triggered when focus clear from control
        /// </summary>
        public async void TextNumber_Unfocused(object sender, FocusEventArgs e)
        {
            // Validates on focus loss as well, so errors appear before submit; a duplicate shows
            // its alert and skips the server call.
            if (!string.IsNullOrEmpty(Model.EnterNumber))
            {
                bool isDuplicate = DuplicateCheck(Model.EnterNumber);
                if (!isDuplicate && (!userDatabaseMethods.CheckEnvironment()))
                    await ValidateLesseeOrAccountNumber(Model.EnterNumber);
            }
        }

        /// <summary>
        /// To indentify that entered no. is lessee(NR) or Rental account no.(FIS)
        /// </summary>
        /// <param name="lesseeOrAccountNumber">It takes an string parameter for Lessee account number.</param>
        /// <returns>It returns a boolean value.</returns>
        public bool CheckLesseeOrRental(string lesseeOrAccountNumber)
        {
            // Defaults to lessee; only a hyphenated value whose prefix is not all zeros counts as
            // a rental account. Examples: "456" and "000-456" give true, "12-456" gives false, and
            // empty input gives true.
            bool isLessee = true;
            if (!string.IsNullOrEmpty(lesseeOrAccountNumber) && lesseeOrAccountNumber.Contains("-") 
                && lesseeOrAccountNumber.Split('-')[0].TrimStart('0') != string.Empty)
                isLessee = false;
            return isLessee;
        }

        /// <summary>
        /// Performs check, the lessee or account number already added.
        /// </summary>
        /// <param name="lesseeOrAccountNumber">It takes an string parameter for Lessee account number.</param>        
        public bool DuplicateCheck(string lesseeOrAccountNumber, bool isEditEntry = false)
        {
            // Lessee values are compared without an all-zero prefix and with leading zeros
            // trimmed, so "0-0456" matches a stored "456".
            bool isDuplicate = false;
            // "0-0456" becomes "0456" here; a rental value such as "12-456" keeps its prefix.
            if (CheckLesseeOrRental(lesseeOrAccountNumber) && lesseeOrAccountNumber.Contains("-"))
                lesseeOrAccountNumber = lesseeOrAccountNumber.Split('-')[1];
            // An empty value, or one equal to a stored lessee after trimming leading zeros (e.g.
            // "0456" against a stored "456"), falls to the else branch and is reported as a
            // duplicate lessee.
            if (!string.IsNullOrEmpty(lesseeOrAccountNumber) && !Model.LesseeNumbers.Any(s => s.TrimStart('0') == lesseeOrAccountNumber.TrimStart('0')))            
            {
                // Relies on every stored rental entry having the form prefix-number; the part
                // after the hyphen is compared zero-trimmed, so "456" matches a stored "12-0456".
                if (Model.RentalAccountNumbers.Count() > 0 && Model.RentalAccountNumbers.Any(s => s.Split('-')[1].TrimStart('0') == lesseeOrAccountNumber.TrimStart('0')))
                {
                    isDuplicate = true;
                    dialog.Alert(ResourceFile.DuplicateLesseeMsg, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else if (lesseeOrAccountNumber.Contains("-") && lesseeOrAccountNumber.Split('-')[0].TrimStart('0') != string.Empty 
                    && Model.RentalAccountNumbers.Count() > 0)
                {
                    // Only one rental account is accepted: a new hyphenated rental value is
                    // refused once any rental account is stored, even when it differs.
                    isDuplicate = true;
                    dialog.Alert(ResourceFile.DuplicateRentalMsg, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else if (isEditEntry && !string.IsNullOrEmpty(Model.EnterNumber) && lesseeOrAccountNumber.TrimStart('0') == Model.EnterNumber.TrimStart('0'))
                {
                    // For an edit entry, a value equal to the main entry's current number is also
                    // refused.
                    isDuplicate = true;
                    dialog.Alert(ResourceFile.DuplicateLesseeMsg, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            else
            {
                isDuplicate = true;
                dialog.Alert(ResourceFile.DuplicateLesseeMsg, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            return isDuplicate;
        }

        /// <summary>
        /// To add entered lessee or account no. to validate.
        /// </summary>
        public void RemoveUnnecessaryLessees()
        {
            // Rebuilds LesseeList from scratch so the validation request carries every number
            // already kept, lessees first, then rentals; e.g. ["456"] and ["12-0789"] give ["456",
            // "12-0789"].
            Model.LesseeList.Clear();            
            if (Model.LesseeNumbers.Count > 0)
                Model.LesseeList.AddRange(Model.LesseeNumbers);
            if (Model.RentalAccountNumbers.Count > 0)
                Model.LesseeList.AddRange(Model.RentalAccountNumbers);
        }

        /// <summary>
        /// Method to handle the validations of lessee or account number.
        /// </summary>
        /// <param name="lesseeOrAccountNumber">It takes an string parameter that contains lessee or account number that has to be validated.</param>
        public async Task ValidateLesseeOrAccountNumber(string lesseeOrAccountNumber, bool isEditEntry = false)
        {
            // Busy is raised for the whole call and lowered again after the try block, both on
            // success and after handled errors.
            Model.IsBusy = true;
            EnableMasterDetailPageGesture(true);
            try
            {
                if (!string.IsNullOrEmpty(lesseeOrAccountNumber))
                {
                    // Offline, no request is made and a network alert is shown instead.
                    if (Connectivity.IsConnected)
                    {
                        //TO indentify that entered no. is lessee(NR) or Rental account no.(FIS)
                        bool isLessee = CheckLesseeOrRental(lesseeOrAccountNumber);
                        // Same zero-prefix stripping as in NavigateToRegStep3, so the value sent
                        // matches what is later stored.
                        if (isLessee && lesseeOrAccountNumber.Contains("-"))
                            lesseeOrAccountNumber = lesseeOrAccountNumber.Split('-')[1];
                        RemoveUnnecessaryLessees();                        
                        // The new number is appended to the rebuilt list, and the whole list is
                        // validated together in one request.
                        if (!Model.LesseeList.Contains(lesseeOrAccountNumber))
                            Model.LesseeList.Add(lesseeOrAccountNumber);
                        var response = await userRegistration.ValidateLessee(Model.LesseeList);
                        // Status codes are compared with resource strings; a response matching
                        // none of the listed codes leaves IsSuccess and the error fields
                        // unchanged.
                        if (response != null && response.statusCode == ResourceFile.SuccessStatus)
                        {
                            Model.IsSuccess = true;
                            //to identify whether lessee entered is numeric or alpha numeric(Rental account).
                            if ((response.result != null && response.result.entitlements.Lessee_NR.Count == 1) || lesseeOrAccountNumber.Contains("-"))
                            {
                                Model.IsRentalAccount = true;
                                await ValidateRental(lesseeOrAccountNumber);
                            }
                            else
                            {
                                ClearMessages();
                                Model.IsRentalAccount = false;
                            }
                        }
                        else if (response != null && response.statusCode == ResourceFile.LesseeInValidStatus)
                        {
                            // The four failure codes share one shape: IsSuccess becomes false,
                            // then either the edit-entry or the main-entry error fields are set,
                            // chosen by isEditEntry, with a red border and a code-specific
                            // message.
                            Model.IsSuccess = false;
                            if (isEditEntry)
                            {
                                Model.IsEditedLesseeErrorVisible = true;
                                if (Application.Current != null)
                                    Model.lesseeEditEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.LesseeErrorMessageInEdit = ResourceFile.InvalidLesseeError;
                            }
                            else
                            {
                                Model.IsErrorMessageVisibile = true;
                                if (Application.Current != null)
                                    Model.EntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.ErrorMessage = ResourceFile.InvalidLesseeError;
                            }
                        }
                        else if (response != null && response.statusCode == ResourceFile.LesseeNotFoundStatus)
                        {
                            Model.IsSuccess = false;
                            if (isEditEntry)
                            {
                                Model.IsEditedLesseeErrorVisible = true;
                                if (Application.Current != null)
                                    Model.lesseeEditEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.LesseeErrorMessageInEdit = ResourceFile.LesseeNotFoundMessage;
                            }
                            else
                            {
                                Model.IsErrorMessageVisibile = true;
                                if (Application.Current != null)
                                    Model.EntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.ErrorMessage = ResourceFile.LesseeNotFoundMessage;
                            }
                        }
                        else if (response != null && response.statusCode == ResourceFile.InvalidFISAccount)
                        {
                            // An invalid FIS account gets the rental-specific message.
                            Model.IsSuccess = false;
                            if (isEditEntry)
                            {
                                Model.IsEditedLesseeErrorVisible = true;
                                if (Application.Current != null)
                                    Model.lesseeEditEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.LesseeErrorMessageInEdit = ResourceFile.InvalidRentalErrorMessage;
                            }
                            else
                            {
                                Model.IsErrorMessageVisibile = true;
                                if (Application.Current != null)
                                    Model.EntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.ErrorMessage = ResourceFile.InvalidRentalErrorMessage;
                            }
                        }
                        else if (response != null && response.statusCode == ResourceFile.InvalidAccountNumber)
                        {
                            Model.IsSuccess = false;
                            if (isEditEntry)
                            {
                                Model.IsEditedLesseeErrorVisible = true;
                                if (Application.Current != null)
                                    Model.lesseeEditEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.LesseeErrorMessageInEdit = ResourceFile.InvalidAccountError;
                            }
                            else
                            {
                                Model.IsErrorMessageVisibile = true;
                                if (Application.Current != null)
                                    Model.EntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                                Model.ErrorMessage = ResourceFile.InvalidAccountError;
                            }
                        }
                    }
                    else
                    {
                        // No connection marks the attempt as failed, so submit cannot pass on an
                        // older success flag.
                        Model.IsSuccess = false;
                        Model.IsBusy = false;
                        dialog.Alert(Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the attempt counts as failed; the lines after the catch still
                // run and reset busy and gesture state.
                Model.IsSuccess = false;
                EnableMasterDetailPageGesture(true);
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader,Resources.ResourceFile.AlertOkText);
            }
            Model.IsBusy = false;
            EnableMasterDetailPageGesture(true);
        }

        /// <summary>
        /// Method to handle rental account number validation.
        /// </summary>
        /// <param name="account">It takes an string parameter that to validate rental account number validation.</param>
        public async Task ValidateRental(string account)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    // A rental account is validated only while none is stored yet; with one
                    // already present, the new one is refused as a duplicate rental.
                    if (Model.RentalAccountNumbers.Count == 0)
                    {                        
                        // Plain numbers are prefixed and formatted before the call; input that
                        // fails parsing yields just the prefix and a hyphen, because
                        // FormatLesseeNumber then returns empty.
                        if (!account.Contains("-"))
                            account = string.Format("{0}-{1}", ResourceFile.FIS_AccountPrefix, FormatLesseeNumber(account));
                        // The account is checked together with Model.EmailAddress.
                        var rentalResponse = await userRegistration.ValidateRental(account, Model.EmailAddress);
                        // Status 411 is accepted the same as success.
                        if (rentalResponse != null && (rentalResponse.statusCode == ResourceFile.SuccessStatus || rentalResponse.statusCode == ResourceFile.StatusCode_411))
                        {
                            Model.IsSuccess = true;
                            //This is used to close the Keyboard and erases the validation message
                            ClearMessages();
                        }
                        else if (rentalResponse != null && (rentalResponse.statusCode == ResourceFile.StatusCode_410|| rentalResponse.statusCode == ResourceFile.StatusCode_418))
                        {
                            // Codes 410 and 418 fail the account; other codes leave IsSuccess as
                            // the caller set it, which is true after a lessee success.
                            Model.IsSuccess = false;
                            //It Shows message box when user account is not available in FIS
                            var shallCall = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.NotValidEmail , ResourceFile.OkText, ResourceFile.CallNowText);
                            // A false answer from the two-button alert opens the phone dialer with
                            // a tel: link built from the resource number.
                            if (!shallCall)await Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.NotValidEmailPhone));
                        }
                    }
                    else
                    {
                        Model.IsSuccess = false;
                        Model.IsBusy = false;
                        dialog.Alert(ResourceFile.DuplicateRentalMsg, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    Model.IsSuccess = false;
                    Model.IsBusy = false;
                    dialog.Alert(Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                // Busy is reset here too; the caller's own reset after its try block still
                // follows.
                Model.IsSuccess = false;
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Clear All messages in the page
        /// </summary>
        public void ClearMessages()
        {
            // Clears both error flags and, when resources are available, returns both entry
            // borders to white; the error message text is left as is.
            Model.IsErrorMessageVisibile = false;
            Model.IsEditedLesseeErrorVisible = false;
            if (Application.Current != null)
            {
                Model.EntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
                Model.lesseeEditEntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            }
        }

        /// <summary>
        /// Method to format lessee number .
        /// </summary>
        /// <param name="lesseeNumber"> takes a string parameter which represents Lessee Number.</param>
        /// <returns> returns the formatted lessee number.</returns>
        public string FormatLesseeNumber(string lesseeNumber)
        {
            try
            {
                // Returns empty for empty input; otherwise the text is parsed as an int and
                // printed with the resource format, so leading zeros in the input are dropped
                // before the format applies.
                var lesseeNo = string.Empty;

                if (!string.IsNullOrEmpty(lesseeNumber))
                {
                    var format = ResourceFile.LesseeFormat;
                    lesseeNo = int.Parse(lesseeNumber).ToString(format);
                }

                return lesseeNo;
            }
            catch (Exception exception)
            {
                // Non-numeric text such as "12-456", or a value beyond int range, ends here: the
                // error is logged and an empty string is returned.
                LogHelper.Logging.WriteException(exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Event that triggered when text changed of the control
        /// </summary>
        public void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit clears the previous error and marks the entry valid until the next
            // validation runs.
            Model.IsErrorMessageVisibile = false;
            Model.IsSuccess = true;
            Model.EntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            // Below, a value with anything but digits and hyphens, or longer than 12 characters,
            // loses its last character; e.g. "123a" becomes "123", and a 13-character value is cut
            // to 12.
            Model.ErrorMessage = string.Empty;
            //Allow number and hywen only
            if (Regex.IsMatch(Model.EnterNumber, @"^[0-9-]*$") == false || (Model.EnterNumber != null && Model.EnterNumber.Length > 12))
                Model.EnterNumber = Model.EnterNumber.Remove(Model.EnterNumber.Length - 1);
        }

        #region Private Methods
        /// <summary>
        /// Initiated if it is driver passenger
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EnableDriverUI()
        {
            // Puts the page into the driver-ticked state with the entry shown; EnableCommonUI then
            // preselects No.
            Model.IsDriverQuestionVisible = true;
            Model.IsEntryVisible = true;
            Model.DriverCheckImage = "CheckboxSelected.png";
            Model.RentalBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.DriverTextColor = Color.Black;
            EnableCommonUI();
        }

        /// <summary>
        /// Initiated if it is renter passenger
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EnableRenterUI()
        {
            // Renter-ticked state, built the same way as EnableDriverUI.
            Model.IsRentalVisible = true;
            Model.IsEntryVisible = true;
            Model.RentalCheckImage = "CheckboxSelected.png";
            Model.RentalBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.RenterTextColor = Color.Black;
            EnableCommonUI();
        }

        /// <summary>
        /// Initiated if it is fleet passenger
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EnableFleetUI()
        {
            // Fleet-ticked state, built the same way as EnableDriverUI.
            Model.IsFleetVisible = true;
            Model.IsEntryVisible = true;
            Model.FleetCheckImage = "CheckboxSelected.png";
            Model.FleetBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.FleetTextColor = Color.Black;
            EnableCommonUI();
        }

        /// <summary>
        /// Initiated if it is other passenger
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EnableOtherUI()
        {
            // Other-ticked state, built the same way as EnableDriverUI.
            Model.IsOthersVisible = true;
            Model.IsEntryVisible = true;
            Model.OtherCheckImage = "CheckboxSelected.png";
            Model.OtherBackgroundColor = (Color)Application.Current.Resources["AppLevelLightDarkGrayBarColor"];
            Model.OtherTextColor = Color.Black;
            EnableCommonUI();
        }

        /// <summary>
        /// Common initialization for UI
        /// </summary>
        public void EnableCommonUI()
        {
            // Preselects the No answer and a white entry border; the question is not marked
            // answered here.
            Model.NoRadioButtonSelected = "RadioSelected.png";
            Model.EntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            Model.YesRadioButtonSelected = "RadioUnselected.png";
        }

        /// <summary>
        /// Method to update entitlements incase of manage profile page
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UpdateEntitlements()
        {
            // Busy and disabled gestures last for the whole update and are restored after the try
            // block, including after a logged failure.
            Model.IsBusy = true;
            var selectedRolesNew = new List<string>();
            EnableMasterDetailPageGesture(false);
            try
            {
                //Adding roles to the list
                if (Model.IsDriverQuestionVisible)
                    selectedRolesNew.Add(ResourceFile.DriverRole);
                // Roles are added in a fixed order (driver, rental, fleet, other) from the tick
                // flags.
                if (Model.IsRentalVisible)
                    selectedRolesNew.Add(ResourceFile.RentalRole);
                if (Model.IsFleetVisible)
                    selectedRolesNew.Add(ResourceFile.FleetRole);
                if (Model.IsOthersVisible)
                    selectedRolesNew.Add(ResourceFile.OthersRole);
                // A profile with no role ticked is saved with the Others role, so the role list is
                // never empty.
                if (selectedRolesNew.Count == 0)
                    selectedRolesNew.Add(ResourceFile.OthersRole);
                // The entered number joins the rental list, compared with leading zeros trimmed,
                // or the lessee list, compared exactly, and is also recorded in
                // TempLesseeAndAcountList as added this session.
                if (Model.IsRentalAccount)
                {
                    if (!string.IsNullOrEmpty(Model.EnterNumber) && (Model.RentalAccountNumbers != null && !Model.RentalAccountNumbers.Any(s => s.TrimStart('0') == Model.EnterNumber.TrimStart('0'))))
                    {
                        if (!(Model.EnterNumber.Contains("-")))
                        {
                            Model.RentalAccountNumbers.Add(ResourceFile.FIS_AccountPrefix + "-" + FormatLesseeNumber(Model.EnterNumber));
                            if (Model.TempLesseeAndAcountList != null && !Model.TempLesseeAndAcountList.Contains(ResourceFile.FIS_AccountPrefix + "-" + FormatLesseeNumber(Model.EnterNumber)))
                                Model.TempLesseeAndAcountList.Add(ResourceFile.FIS_AccountPrefix + "-" + FormatLesseeNumber(Model.EnterNumber));
                        }
                        else
                        {
                            Model.RentalAccountNumbers.Add(Model.EnterNumber);
                            if (Model.TempLesseeAndAcountList != null && !Model.TempLesseeAndAcountList.Contains(Model.EnterNumber))
                                Model.TempLesseeAndAcountList.Add(Model.EnterNumber);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Model.EnterNumber) && Model.LesseeNumbers != null && (!(Model.LesseeNumbers.Contains(Model.EnterNumber))))
                    {
                        Model.LesseeNumbers.Add(Model.EnterNumber);
                        Model.TempLesseeAndAcountList.Add(Model.EnterNumber);
                    }
                }
                //Below code is to display only 1 account number in view when we are fetching from entitlement response
                if (Model.RentalAccountNumbers != null && Model.RentalAccountNumbers.Count > 0 && !Model.RentalAccountNumbers.Any(s => s.Contains("-")))
                {
                    // When no rental entry has a hyphen, only the first is kept and reformatted;
                    // e.g. ["789", "790"] becomes a single entry made of the prefix, a hyphen and
                    // FormatLesseeNumber("789").
                    string tempAccountNumber = Model.RentalAccountNumbers.FirstOrDefault();
                    Model.RentalAccountNumbers.Clear();
                    tempAccountNumber = ResourceFile.FIS_AccountPrefix + "-" + FormatLesseeNumber(tempAccountNumber);
                    Model.RentalAccountNumbers.Add(tempAccountNumber);
                }
                // Fields not edited on this page are copied from the entitlements stored in
                // application properties, which must be present here; the lessee list is shared by
                // reference, while the rental lists are copied with ToList.
                if (Application.Current != null)
                {
                    var entitlements = (Entitlements)Application.Current.Properties["Entitlements"];
                    Model.Entitlements.lessee = Model.LesseeNumbers;
                    Model.Entitlements.FIS_Rental = Model.RentalAccountNumbers.ToList();
                    Model.Entitlements.Lessee_LE = entitlements.Lessee_LE;
                    Model.Entitlements.Lessee_NL = entitlements.Lessee_NL;
                    Model.Entitlements.Lessee_NR = entitlements.Lessee_NR;
                    Model.Entitlements.RG_FIS_Account = Model.RentalAccountNumbers.ToList();
                    Model.Entitlements.HasRentalAccount = entitlements.HasRentalAccount;
                    Model.Entitlements.Rental = entitlements.Rental;

                }
                //below code is to identify the deleted lesse numbers from Model.TempLesseeAndAcountList
                if (Model.TempLesseeAndAcountList != null && Model.TempLesseeAndAcountList.Count > 0)
                {
                    // Prunes TempLesseeAndAcountList to numbers still present in the lessee or
                    // rental lists, comparing with leading zeros trimmed; removals go to the copy
                    // temp so the original can be enumerated while they happen.
                    List<string> temp = new List<string>();
                    temp.AddRange(Model.TempLesseeAndAcountList);
                    foreach (var lessee in Model.TempLesseeAndAcountList)
                    {
                        var isLesseeOrRental = CheckLesseeOrRental(lessee);
                        if (isLesseeOrRental)
                        {
                            if (Model.LesseeNumbers != null && !(Model.LesseeNumbers.Any(s => s.TrimStart('0') == lessee.TrimStart('0'))))
                                temp.RemoveAt(temp.IndexOf(lessee));
                        }
                        else
                        {
                            if (Model.RentalAccountNumbers != null && !(Model.RentalAccountNumbers.Any(s => s.TrimStart('0') == lessee.TrimStart('0'))))
                                temp.RemoveAt(temp.IndexOf(lessee));
                        }
                    }
                    Model.TempLesseeAndAcountList.Clear();
                    Model.TempLesseeAndAcountList.AddRange(temp);
                }
                // The role list and app indicator are set last, then the entitlements and the
                // session list are written back under "Entitlements" and
                // "TempLesseeAndAcountList".
                Model.Entitlements.Mobile_Fleet_Role = selectedRolesNew;
                Model.Entitlements.MobileFleetApp = ResourceFile.MobileFleetAppIndicator;
                if (Application.Current != null)
                {
                    Application.Current.Properties["Entitlements"] = Model.Entitlements;
                    Application.Current.Properties["TempLesseeAndAcountList"] = Model.TempLesseeAndAcountList;
                }

            }
            catch (Exception exception)
            {
                // A failure is only logged; whatever was already written to Model stays, and
                // application properties are updated only if every step before them succeeded.
                EnableMasterDetailPageGesture(true);
                Model.IsBusy = false;
                LogHelper.Logging.WriteException(exception);
            }
            Model.IsBusy = false;
            EnableMasterDetailPageGesture(true);
        }
        #endregion        
    }
}
