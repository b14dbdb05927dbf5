/*
 * Code-behind for a master-detail detail page that wires its custom header and an email share
 * popup to view model commands and handles taps on list rows to view or share a receipt. The
 * constructor sets up the header text, and OnViewModelSet attaches all gestures and focus handlers
 * once ViewModel exists. The view and share handlers find the tapped row's Models.Result through
 * the control's grandparent binding context, check connectivity, and toggle the shared
 * ShowBusyIndicator flag. Both handlers also disable the master-detail swipe gesture while they
 * run.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;

using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;


using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


namespace ZenleFen.Views
{


    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, NoHistory = false)]
    public partial class ReceiptHistoryDetails : MvxContentPage<ReceiptHistoryDetailsViewModel>
    {
        /// <summary>
        /// These copy BaseContentPage's values once, when the type is initialized, so later changes
        /// to those fields are not seen here.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;

        public ReceiptHistoryDetails()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // The page draws its own pageHeader, so the platform navigation bar is hidden.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.GetheaderDetails(ResourceFile.FuelReceiptHistory);
        }

        /// <summary>
        /// Gestures are wired here rather than in the constructor because ViewModel is not yet
        /// available there.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
           
            var deleteGesture = new TapGestureRecognizer();

            pageHeader.DeleteImage.GestureRecognizers.Add(deleteGesture);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteGesture);
            var backGesture = new TapGestureRecognizer();
            // The back arrow and the delete icon both run DeleteCommand, the same command the
            // hardware back button runs.
            deleteGesture.Command = backGesture.Command = ViewModel.DeleteCommand;

            pageHeader.BackImage.GestureRecognizers.Add(backGesture);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backGesture);
            ViewModel.Model.SearchEntryBordercolor = AppGlobalVariables.entrynonBorderColor;
            ViewModel.Model.SearchEntryLayoutBounds = new Rectangle(0.0, 0.01, 1.0, 0.4);
            
            shareReceipt.PopUpHeader.GetheaderDetails(ResourceFile.SharereceiptText);
            shareReceipt.TextEmail.Unfocused += TxtEmail_Unfocused;
            shareReceipt.TextEmail.Focused += txtEmailFocused;
           
            // One recognizer is shared by the popup's close icon, its layout and the overlay, so
            // tapping the overlay also closes the popup.
            var popUpDeleteGesture = new TapGestureRecognizer();
            shareReceipt.PopUpHeader.DeleteImage.GestureRecognizers.Add(popUpDeleteGesture);
            shareReceipt.PopUpHeader.DeleteImageLayout.GestureRecognizers.Add(popUpDeleteGesture);
            shareReceipt.PopUpHeader.BackImage.IsVisible = false;
            shareReceipt.LoginOverLayLayout.GestureRecognizers.Add(popUpDeleteGesture);

            popUpDeleteGesture.Tapped +=EmailPopUpDeleteTapped_Tapped;
            // The view model keeps a direct reference to the email entry control.
            ViewModel.Model.CustomEditor = shareReceipt.TextEmail;

            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("Fuel Receipt Details");
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// Runs CloseEmailPopUp with true as its parameter.
        /// </summary>
        private void EmailPopUpDeleteTapped_Tapped(object sender, EventArgs e)
        {
            (ViewModel.CloseEmailPopUp as ICommand).Execute(true);
        }
        private void txtEmailFocused(object sender, FocusEventArgs e)
        {
            // Lifts the entry stack by 60 units while the entry has focus. The unfocus handler
            // resets it to 0.
            shareReceipt.EmailEntryStack.TranslationY =  -60;
            shareReceipt.TextEmail.Focus();
        }
        private void TxtEmail_Unfocused(object sender, FocusEventArgs e)
        {
            shareReceipt.EmailEntryStack.TranslationY =  0;
            this.shareReceipt.TextEmail.Unfocus();
           
            // A valid result gives the picker border color and sets IsEmailVisible to false. An
            // invalid result gives the error border color and sets IsEmailVisible to true.
            if (ViewModel.ShareEmailsValidation())
            {
                ViewModel.Model.EditorBorderColor =Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                ViewModel.Model.IsEmailVisible = false;
            }
            else
            {
                ViewModel.Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
                ViewModel.Model.IsEmailVisible = true;
            }
        }
        private void ClearImagetapped_Tapped(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Returning true consumes the back press, so the platform does not pop the page itself and
        /// navigation is left to DeleteCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (ViewModel.DeleteCommand as ICommand).Execute(true);
            return true;
        }
        /// <summary>
        /// As an async void handler it must catch its own exceptions. Every path, including the
        /// catch, turns the busy indicator off and re-enables the master-detail gesture.
        /// </summary>
        async void ViewImage_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.EnableMasterDetailPageGesture(false);
                if (Utils.Connectivity.IsConnected)
                {
                    ViewModel.Model.ShowBusyIndicator = true;
                    // Item is read with "as" from the grandparent's binding context, so it stays
                    // null when the sender is neither control type or the context is not a Result.
                    Models.Result Item = null;
                    if (sender is CustomImage)
                    {
                        var CUSTOMImage = (CustomImage)sender;
                        if (CUSTOMImage.Parent != null && CUSTOMImage.Parent != null && CUSTOMImage.Parent.BindingContext != null && CUSTOMImage.Parent.BindingContext is Models.Result)
                        {
                           
                            Item = CUSTOMImage.Parent.Parent.BindingContext as Models.Result;
                        }
                    }
                    else if (sender is CustomStacklayout)
                    {
                        var CUSTOMStack = (CustomStacklayout)sender;
                        if (CUSTOMStack.Parent != null && CUSTOMStack.Parent != null && CUSTOMStack.Parent.BindingContext != null && CUSTOMStack.Parent.BindingContext is Models.Result)
                        {
                            Item = CUSTOMStack.Parent.Parent.BindingContext as Models.Result;
                        }
                    }
                    // The fetch runs through Task.Run. The busy indicator is cleared only after it
                    // completes. With a null Item nothing is fetched and the indicator is simply
                    // cleared.
                    if (Item!=null)
                    await Task.Run(async () =>
                    {
                        
                        await ViewModel.ViewImage(Item.receiptID);
                    });

                    ViewModel.Model.ShowBusyIndicator = false;
                }
                else
                {
                    ViewModel.Model.ShowBusyIndicator = false;
                    // When offline, no lookup is made and a network error alert is shown.
                    ViewModel.dialog.Alert(ResourceFile.NetworkError,ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                ViewModel.EnableMasterDetailPageGesture(true);
            }
            catch(Exception)
            {
                ViewModel.EnableMasterDetailPageGesture(true);
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Follows the same steps as ViewImage_Clicked, except that sharing is started
        /// synchronously.
        /// </summary>
        async void ShareImage_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.EnableMasterDetailPageGesture(false);
                if (Utils.Connectivity.IsConnected)
                {
                    ViewModel.Model.ShowBusyIndicator = true;
                    Models.Result Item = null;
                    CustomImage CUSTOMImage = sender as CustomImage;
                    if (CUSTOMImage != null)
                    {
                        if (CUSTOMImage.Parent != null && CUSTOMImage.Parent.BindingContext != null && CUSTOMImage.Parent.BindingContext is Models.Result)
                        {
                            Item = CUSTOMImage.Parent.Parent.BindingContext as Models.Result;
                        }

                    }
                    else
                    {
                        var CUSTOMStack = sender as CustomStacklayout;
                        if (CUSTOMStack != null)
                        {
                            if (CUSTOMStack.Parent != null && CUSTOMStack.Parent.BindingContext != null && CUSTOMStack.Parent.BindingContext is Models.Result)
                            {
                                Item = CUSTOMStack.Parent.Parent.BindingContext as Models.Result;
                            }

                        }
                    }
                    // Item only decides whether ShareReceipt runs. The receipt itself is not
                    // passed to it.
                    if (Item!=null)
                    ViewModel.ShareReceipt();
                    ViewModel.Model.ShowBusyIndicator = false;
                }
                else
                {
                    ViewModel.Model.ShowBusyIndicator = false;
                    ViewModel.dialog.Alert(ResourceFile.NetworkError,ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                ViewModel.EnableMasterDetailPageGesture(true);
            }
            catch (Exception)
            {
                ViewModel.EnableMasterDetailPageGesture(true);
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
    }
}
