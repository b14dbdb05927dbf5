/*
 * Profile page that hides the navigation bar and, once MvvmCross assigns its view model, connects
 * the header, the phone-type picker and the entries to that view model. The header's delete icon
 * runs the view model's DeleteCommand, and the phone and ZIP entries forward their text and focus
 * events to view-model handlers. The analytics page name depends on whether the model came from
 * roadside assistance. Each time the page appears, the profile is reloaded only while the
 * "Entitlements" application property is non-null, and pressing back sets that property to null.
 */
using System;
using System.CodeDom.Compiler;
using Plugin.Connectivity;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using LogHelper;

namespace ZenleFen.Views
{
    /// <summary>
    /// Class ManageProfile.
    /// </summary>
    [ExcludeFromCodeCoverage]

    [MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentationAttribute(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
    public partial class ManageProfile : MvvmCross.Forms.Views.MvxContentPage<ManageProfileViewModel>
    {
        #region Initialization

        public ManageProfile()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BackgroundColor = AppGlobalVariables.white;
            }
            catch (Exception ex)
            {
            }
        }

         /// <summary>
         /// Focusing the picker opens its list, so tapping the arrow image acts like tapping the
         /// picker.
         /// </summary>
         void ImageDropdown_Tapped(object sender, EventArgs e)
        {
            PickerUserMobile.Focus();
        }
        /// <summary>
        /// Called when [view model set].
        /// </summary>
        protected override void OnViewModelSet()
        {
            // The base call runs first so that ViewModel is available to every line below.
            base.OnViewModelSet();

            pageHeader.GetheaderDetails(ResourceFile.MyProfile);
            pageHeader.BackImage.IsVisible = false;
            //Delete Command
            var deleteTapGesture = new TapGestureRecognizer();
            // The same recognizer is added to both the layout and the image, so a tap on either
            // runs the delete command.
            deleteTapGesture.Command = ViewModel.DeleteCommand;
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapGesture);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapGesture);

            // This local is captured by the selection handler below and starts as the Mobile
            // label.
            var Phonetype = ResourceFile.Mobile;

            List<string> _phoneNumberTypes = new List<string>
            {
                ResourceFile.Mobile,
                ResourceFile.Home,
                ResourceFile.Work
             };
            PickerUserMobile.ItemsSource = _phoneNumberTypes;
            // Index 0 selects Mobile; this is set before the SelectedIndexChanged handler is
            // attached, so the initial choice does not run that handler.
            PickerUserMobile.SelectedIndex = 0;
            

            entryUserPhone.Keyboard = Keyboard.Telephone;
            entryUserPhone.IsPhoneNumber = true;

            entryUserBusiness.Keyboard = Keyboard.Default;
            
            entryUserZIP.Keyboard = Keyboard.Default;
            entryUserZIP.IsNumeric = false;
            entryUserPhone.TextChanged += (ViewModel.UserPhoneNumberTextChanged);
            entryUserPhone.Focused += (ViewModel.UserPhoneNumberFocused);
            entryUserPhone.Unfocused += (ViewModel.UserPhoneNumberUnfocused);

            PickerUserMobile.BorderColors = AppGlobalVariables.entrynonBorderColor;

            PickerUserMobile.SelectedIndexChanged += (sender, e) => {
                try
                {
                    // SelectedIndex is -1 when nothing is chosen, and that case leaves Phonetype
                    // unchanged.
                    if (PickerUserMobile.SelectedIndex != -1)
                    {
                        Phonetype = (string)PickerUserMobile.SelectedItem;
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
            };
            
            entryUserZIP.TextChanged += (ViewModel.UserZIPTextChanged);

            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            // Pages reached from roadside assistance are tracked under a separate analytics name.
            if (ViewModel.Model.IsFromRoadSideAssistance)
                ViewModelLocator.AnalyticsService.TrackPageInformation("Roadside assistance contact info");
            else
                ViewModelLocator.AnalyticsService.TrackPageInformation("Manage Profile");
        }
        protected override void OnAppearing()
        {
            // The key is read with the indexer, so "Entitlements" must already exist in Properties
            // or the read throws.
            if (Application.Current.Properties["Entitlements"] != null)
                ViewModel.GetUserProfile();
            base.OnAppearing();
        }

        /// <summary>
        /// Called when [back button pressed].
        /// </summary>
        /// <returns>Always <c>false</c>, so the default back navigation proceeds.</returns>
        protected override bool OnBackButtonPressed()
        {
            // The value is set to null rather than the key being removed, so the next OnAppearing
            // can still read the key and will skip the profile reload.
            Application.Current.Properties["Entitlements"] = null;
            return false;
        }
        #endregion




    }
}
