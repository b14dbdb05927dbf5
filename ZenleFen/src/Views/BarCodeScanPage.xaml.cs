/*
 * Shows a live camera scanner for 1D barcodes, cleans each decoded text and passes it to the view
 * model's ScanResultCommand. The constructor sets the scan options and the result handler, and
 * OnViewModelSet wires the header and menu once the view model exists. OnAppearing and
 * OnDisappearing start and stop the camera with the page's visibility. The header delete icon, the
 * skip tap and the hardware back button all run DeleteCommand.
 */
using MvvmCross.Forms.Views;
using Plugin.Media;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace ZenleFen.Views
{
    /// <summary>
    /// Bar code scan page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeScanPage : MvxContentPage<BarCodeScanViewModel>
    {
        /// <summary>
        /// delete icon tap gestures
        /// </summary>
        private TapGestureRecognizer deleteIconTapped = new TapGestureRecognizer();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZenleFen.Views.BarCodeScanPage"/> class.
        /// </summary>
        public BarCodeScanPage()
        {
            InitializeComponent();
            // On iOS a 25-unit top padding is added, because the navigation bar is hidden just
            // below.
            if (Device.RuntimePlatform == "iOS")
                Padding = new Thickness(0,25,0,0);

            NavigationPage.SetHasNavigationBar(this,false);
            // TryHarder trades speed for accuracy, and PossibleFormats limits decoding to
            // one-dimensional barcodes. The resolution selector below picks the camera size.
            zxing.Options = new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                CameraResolutionSelector = HandleCameraResolutionSelectorDelegate,
                PossibleFormats = new System.Collections.Generic.List<ZXing.BarcodeFormat> {
                    ZXing.BarcodeFormat.All_1D
                },
                PureBarcode = true,
                UseCode39ExtendedMode = true
            };
            zxing.AutoFocus();

            // The scanner can raise this event off the UI thread, so the handler marshals onto the
            // main thread before it touches the view or runs the command.
            zxing.OnScanResult += (result) =>
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Stop analysis until we navigate away so we don't keep reading barcodes
                    zxing.IsAnalyzing = false;
                    string phone = result.Text.Trim();
                    // Removes leading whitespace and a final R together with any whitespace before
                    // it, so "5551234 R" becomes "5551234". Text with no trailing R is left as it
                    // is after Trim.
                    phone = Regex.Replace(phone, @"^\s*|\s*[R]$", string.Empty);
                    ViewModel.ScanResultCommand.Execute(phone);
                });
            lblTechnicalHelpNumber.ShallUnderLine = true;
        }
        /// <summary>
        /// Raises the view model set event.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.ScannerTitle);
            // One recognizer is shared by the image and its layout, so a tap on either runs the
            // same command.
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackArrowImageLayout.IsVisible = false;
            // The command is assigned here rather than in the constructor because ViewModel is
            // only available once it has been set.
            deleteIconTapped.Command = ViewModel.DeleteCommand;
           
            var hamburgerMenuTapped = new TapGestureRecognizer();
            layoutHamburgerMenu.AlrarelImage.GestureRecognizers.Add(hamburgerMenuTapped);
            layoutHamburgerMenu.AlrarelImageStack.GestureRecognizers.Add(hamburgerMenuTapped);
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            layoutHamburgerMenu.RoassideAssistanceStackLayout.IsVisible = false;

            // The Model flags choose the analytics page name. When neither flag is set, nothing is
            // tracked.
            if (ViewModel.Model.IsFromFuelReceipts)
            {
                ViewModelLocator.AnalyticsService?.TrackPageInformation($"Fuel Receipts Scan Barcode");
            }
            else if (ViewModel.Model.IsFromDriverScan)
            {
                ViewModelLocator.AnalyticsService?.TrackPageInformation($"Driver Vehicle Scan Barcode");
            }
        }

        /// <summary>
        /// Picks the camera resolution with the largest pixel count, so between 1920x1080 and
        /// 1280x720 it returns 1920x1080.
        /// </summary>
        private ZXing.Mobile.CameraResolution HandleCameraResolutionSelectorDelegate(
            System.Collections.Generic.List<ZXing.Mobile.CameraResolution> availableResolutions)
        {
            // When the list is null or empty, it falls back to 800x600 so the scanner still gets a
            // resolution.
            if (availableResolutions == null || availableResolutions.Count < 1)
                // Return a default value
                return new ZXing.Mobile.CameraResolution() { Width = 800, Height = 600 };
            // Get the highest resolution possible
            return availableResolutions.OrderByDescending(x => x.Height * x.Width).FirstOrDefault();
        }

        /// <summary>
        /// Resolution Handler for Zxing camera
        /// </summary>
        public void Resolution()
        {
            int width = BaseContentPage.screenWidth;
            int height = BaseContentPage.screenHeight;

            if (width <= 375 && height <= 667)
            {
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scanning runs only while the page is visible, which releases the camera when the
            // user leaves.
            zxing.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            // Stops scanning before the base handler runs, so the camera is off as the page goes
            // away.
            zxing.IsScanning = false;
            base.OnDisappearing();
        }
        /// <summary>
        /// Flash tap Event Handler for zxing camera
        /// </summary>
        void FlashTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            zxing.ToggleTorch();
        }

        void Skip_OnTapped(object sender, EventArgs e)
        {
            // Passes true to DeleteCommand, the same call the back button makes.
            ViewModel.DeleteCommand.Execute(true);
        }

        /// <summary>
        /// handles the back button press
        /// </summary>
        /// <returns> always true </returns>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            // Returning true cancels the platform's default back navigation, so DeleteCommand
            // alone decides what happens next.
            return true;
        }
    }
}
