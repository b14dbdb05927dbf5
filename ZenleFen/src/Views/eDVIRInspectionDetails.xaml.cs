/*
 * Code-behind for an inspection details page that wires its header, hamburger menu and share
 * pop-up to the view model once MvvmCross has set it. The constructor only loads the XAML and sets
 * the header title, because ViewModel is not available until OnViewModelSet. Taps on the header
 * images, the hardware back button and the pop-up close controls all run view model commands. The
 * email entry's focus events move the entry and run the view model's email validation.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspectionDetails : MvxContentPage<eDVIRInspectionDetailsViewModel>
    {
        public eDVIRInspectionDetails()
        {
            InitializeComponent();
            // The built-in bar is hidden because pageHeader supplies the back and delete images.
            NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.InspectionDetails);
        }
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;

            TapGestureRecognizer tapGestureRecognizerDelete = new TapGestureRecognizer();
            TapGestureRecognizer tapGestureRecognizerBackarrow = new TapGestureRecognizer();
            // One recognizer goes on both the image and its layout, so a tap anywhere in the
            // layout area runs the same command.
            pageHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizerDelete);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizerDelete);
            tapGestureRecognizerDelete.Command = ViewModel.DeleteCommand;

            pageHeader.BackImage.GestureRecognizers.Add(tapGestureRecognizerBackarrow);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(tapGestureRecognizerBackarrow);
            tapGestureRecognizerBackarrow.Command = ViewModel.DeleteCommand;

            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            // The text and help labels are both set to an empty string in one chained assignment.
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            shareReceipt.PopUpHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.ShareeDVIRReportText);
            shareReceipt.TextEmail.TextChanged += TxtEmail_TextChanged;
            shareReceipt.TextEmail.Unfocused += TxtEmail_Unfocused;
            shareReceipt.TextEmail.Focused += txtEmailFocused;

            TapGestureRecognizer tapDeleteGestureRecognizer = new TapGestureRecognizer();
            shareReceipt.PopUpHeader.DeleteImage.GestureRecognizers.Add(tapDeleteGestureRecognizer);
            shareReceipt.PopUpHeader.DeleteImageLayout.GestureRecognizers.Add(tapDeleteGestureRecognizer);
            shareReceipt.PopUpHeader.BackImage.IsVisible = false;
            // Tapping the overlay behind the pop-up closes it, just like the pop-up's delete
            // image.
            shareReceipt.LoginOverLayLayout.GestureRecognizers.Add(tapDeleteGestureRecognizer);
            tapDeleteGestureRecognizer.Tapped += EmailPopUpDeleteTapped_Tapped;

            // The model keeps a reference to the email entry.
            ViewModel.Model.CustomEditor = shareReceipt.TextEmail;
            
        }
        private void ShareReport_Tapped(object sender, EventArgs e)
        {
            ViewModel.ShareCommand.Execute(true);
        }
        private void PrintReport_Tapped(object sender, EventArgs e)
        {
            ViewModel.PrintCommand.Execute(true);
        }
        private void TxtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        private void EmailPopUpDeleteTapped_Tapped(object sender, EventArgs e)
        {
            ViewModel.CloseEmailPopUp.Execute(true);
        }
        protected override bool OnBackButtonPressed()
        {
            // The hardware back button runs the same DeleteCommand as the header images.
            ViewModel.DeleteCommand.Execute(true);

            // Returning true consumes the press, so Forms does not pop the page itself.
            return true;
        }
        private void txtEmailFocused(object sender, FocusEventArgs e)
        {
            // The entry stack moves 60 units up while it has focus, and TxtEmail_Unfocused moves
            // it back to 0.
            shareReceipt.EmailEntryStack.TranslationY = -60;
        }
        private void TxtEmail_Unfocused(object sender, FocusEventArgs e)
        {
            shareReceipt.EmailEntryStack.TranslationY = 0;
            // If validation fails, the entry gets the error border color and IsEmailVisible
            // becomes true. If it passes, the normal border returns and IsEmailVisible becomes
            // false.
            if (ViewModel.ShareEmailsValidation())
            {
                ViewModel.Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                ViewModel.Model.IsEmailVisible = false;
            }
            else
            {
                ViewModel.Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
                ViewModel.Model.IsEmailVisible = true;
            }
        }
    }
}
