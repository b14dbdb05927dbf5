/*
 * Sets up the first registration page. The constructor configures the name, email, phone, business
 * and ZIP entries, fills a phone-type picker, and moves focus from first name to last name, then
 * business, then ZIP as each entry is completed. After MvvmCross assigns the view model,
 * OnViewModelSet gives it the page's navigation, binds the header's delete and back images to its
 * commands, and hands it the first-name and phone entries. It also routes those entries' text and
 * focus events to its handlers. Pressing the hardware back button clears the "UserSelectedRoles"
 * application property before the default back handling runs.
 */
using System;
using System.Collections.Generic;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentation(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
    public partial class UserRegistrationStepOne : MvvmCross.Forms.Views.MvxContentPage<RegistrationStepOneViewModel>
    {
        [ExcludeFromCodeCoverage]
        public UserRegistrationStepOne()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The picker items are localized strings. Their order matters because setting
            // SelectedIndex to 0 below makes the first item, the mobile type, the default.
            List<string> mobileTypes = new List<string>() { ResourceFile.Mobile, ResourceFile.Home, ResourceFile.Work };
            string mobileType = ResourceFile.Mobile;
            PickerUserMobile.ItemsSource = mobileTypes;
            PickerUserMobile.SelectedIndex = 0;
            entryUserFirstName.Keyboard = Keyboard.Chat;
            entryUserLastName.Keyboard = Keyboard.Chat;
            entryUserEmail.Keyboard = Keyboard.Email;
            entryUserEmail.IsEmail = true;
            entryUserPhone.Keyboard = Keyboard.Telephone;
            entryUserPhone.IsPhoneNumber = true;
            entryUserBusiness.Keyboard = Keyboard.Default;
            entryUserZIP.Keyboard = Keyboard.Default;
            entryUserZIP.IsNumeric = false;
            pageHeader.GetheaderDetails(ResourceFile.RegistrationStepOneText);
            PickerUserMobile.BorderColors = AppGlobalVariables.entrynonBorderColor;
            PickerUserMobile.SelectedIndexChanged += (sender, e) =>
            {
                try
                {
                    // A Picker reports -1 when nothing is selected, so that case is skipped
                    // instead of reading a null SelectedItem.
                    if(PickerUserMobile.SelectedIndex != -1)
                    {
                        mobileType = (string)PickerUserMobile.SelectedItem;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed so that a failing selection change cannot
                    // take down the page.
                    LogHelper.Logging.WriteException(ex);
                }

            };
            // Pressing return moves focus forward through the entries. The email and phone entries
            // are not part of this chain.
            entryUserFirstName.Completed += EntryUserFirstName_Completed;
            entryUserLastName.Completed += EntryUserLastName_Completed;
            entryUserBusiness.Completed += EntryUserBusiness_Completed;
            ViewModelLocator.AnalyticsService.TrackPageInformation("User Registration Step One");
        }
        void EntryUserFirstName_Completed(object sender, System.EventArgs e)

        {

            entryUserLastName.Focus();

        }
        void EntryUserLastName_Completed(object sender, System.EventArgs e)

        {

            entryUserBusiness.Focus();

        }
        void EntryUserBusiness_Completed(object sender, System.EventArgs e)

        {

            entryUserZIP.Focus();

        }
        void ImageDropdown_Tapped(object sender, EventArgs e)

        {
          // Focusing the picker opens its selection list, so tapping the dropdown image behaves
          // like tapping the picker.
          PickerUserMobile.Focus();
        }
        protected override bool OnBackButtonPressed()
        {
            // Clears the roles stored in application properties. Returning the base result keeps
            // the normal back navigation.
            Xamarin.Forms.Application.Current.Properties["UserSelectedRoles"] = null;
            return base.OnBackButtonPressed();

        }
        /// <summary>
        /// Wiring that uses ViewModel is done here rather than in the constructor because ViewModel
        /// is assigned after construction.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            var deleteTapGesture = new TapGestureRecognizer();
            var backTapGesture = new TapGestureRecognizer();

            // A single recognizer is shared by the layout and its image, so tapping either one
            // runs the same command.
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapGesture);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapGesture);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backTapGesture);
            pageHeader.BackImage.GestureRecognizers.Add(backTapGesture);

            deleteTapGesture.Command = ViewModel.DeleteCommand;
            backTapGesture.Command = ViewModel.BackCommand;

            // On iOS the header margin is removed and a negative top padding pulls the body up
            // toward the header.
            if (Device.RuntimePlatform == "iOS")
            {
                pageHeader.Margin = 0;
                stackBody.Padding = new Thickness(15,-10, 15, 30);
            }
            else if (Device.RuntimePlatform == "Android")
            {
            }

            // The view model receives direct references to these entries, not only their text.
            ViewModel.Model.EntryFirstName = entryUserFirstName;
            ViewModel.Model.EntryUserPhone = entryUserPhone;
            entryUserPhone.TextChanged  += ViewModel.UserPhoneNumberTextChanged;
            entryUserPhone.Focused += ViewModel.UserPhoneNumberFocused;
            entryUserPhone.Unfocused += ViewModel.UserPhoneNumberUnfocused;
            entryUserFirstName.TextChanged += ViewModel.UserFirstNameTextChanged;
            entryUserLastName.TextChanged += ViewModel.UserLastNameTextChanged;
            entryUserEmail.TextChanged += ViewModel.UserEmailTextChanged;
            entryUserEmail.Unfocused += ViewModel.UserEmailUnfocused;
            entryUserEmail.Focused += ViewModel.UserEmailFocused;
            entryUserZIP.TextChanged += ViewModel.UserZIPTextChanged;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
