/*
 * Shows the terms and conditions page: it loads an HTML file embedded in the assembly into a web
 * view and sets up the page header and its delete icon. When the view model is attached, the
 * header and gesture are wired to the view model. A stored agreement record then decides whether
 * IsLoading, and so the delete icon, is turned on, or whether IsLoadingFirstTime is set instead.
 * The back button and the delete icon both run the view model's DeleteCommand.
 */
using System.IO;
using System.Reflection;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class AgreeTerms : MvxContentPage<TermsAndConditionsViewModel>
    {
        /// <summary>
        /// A single recognizer is shared by DeleteImage and DeleteImageLayout, so a tap on either
        /// runs the same command.
        /// </summary>
        TapGestureRecognizer deleteIconTapped = new TapGestureRecognizer();
        public AgreeTerms()
        {
            InitializeComponent();
            
        }

        public void DisplayAgreementTerms()
        {
            // A null result means no agreement record is stored, so only IsLoadingFirstTime is set
            // and the header is left as it is.
            var userAgreementDetails = ViewModelLocator.Locator.UserDatabaseMethods.GetUserAgreeInfo();

            if (userAgreementDetails!=null)
            {
                if (userAgreementDetails.isAgreed)
                {
                    // IsLoading is only ever set to true here, and the visibility lines below
                    // follow it.
                    ViewModel.IsLoading = true;
                }
                stckTermsPadding.Padding = 0;
                // OnViewModelSet set this visibility before IsLoading could change, so it is
                // applied again here.
                pageHeader.DeleteImage.IsVisible = ViewModel.IsLoading;
                pageHeader.DeleteImageLayout.IsVisible = ViewModel.IsLoading;
                pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteIconTapped);
            }
            else
            {
                ViewModel.IsLoadingFirstTime = true;
            }
        }

        /// <summary>
        /// Runs the delete command when the back button is pressed
        /// </summary>
        /// <returns>True, the back button press is handled</returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the platform's default back navigation.
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }

		/// <summary>
        /// Called when the view model is set
        /// </summary>
        protected override void OnViewModelSet()
		{
			base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            pageHeader.BackImage.IsVisible = false;
            pageHeader.DeleteImage.IsVisible = ViewModel.IsLoading;
            pageHeader.GetheaderDetails(ResourceFile.TermsAndConditionsText);

            pageHeader.DeleteImage.GestureRecognizers.Add(deleteIconTapped);
            deleteIconTapped.Command = ViewModel.DeleteCommand;

            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
			// This runs after the recognizer's Command is assigned, so the layout gets a
			// recognizer that is already wired.
			DisplayAgreementTerms();
			ViewModel.OnAppearingCommand.Execute(true);
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var assembly = typeof(ResourceFile).GetTypeInfo().Assembly;
            // If no resource has this name the result is null, and the web view keeps its current
            // source.
            Stream stream = assembly.GetManifestResourceStream(ResourceFile.TermsAndConditionsFile);

            if (stream != null)
            {
                StreamReader reader = new StreamReader(stream);

                string text = reader.ReadToEnd();
                HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource
                {
                    Html = text
                };
                TermsOfUseContentWebView.Source = htmlWebViewSource;
            }
            if (Device.RuntimePlatform=="iOS")
            {
                // iOS takes the font's family name, while Android takes the font file name and the
                // family name joined by '#'.
                lbDecline.FontFamily = "HelveticaNeueLTStd-Cn";
                stckTermsPadding.Padding = 10;
            }
            if (Device.RuntimePlatform == "Android")
            {
                lbDecline.FontFamily = "HelveticaNeueLTStd-Cn.otf#HelveticaNeueLTStd-Cn";
                stckTermsPadding.Padding = 0;
            }
            ViewModelLocator.AnalyticsService.TrackPageInformation("Agree Terms");

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ViewModel.OnDisappearingCommand.Execute(true);
        }
    }
}
