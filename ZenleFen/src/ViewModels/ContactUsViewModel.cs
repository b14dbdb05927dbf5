/*
 * Backs a contact-and-support screen whose commands open the phone dialer or mail composer through
 * launcher URIs, record an analytics event, send a logging email through a platform `IEmail`
 * service, or leave the screen. `Initialize` fetches a fixed list of video records one at a time
 * from the contact service, attaches each one's 540p progressive file URL, and appends it to
 * `VimeoVideos`. Login results arrive through `ReloadFromBundle`, where "Authenticated" invokes
 * `OnLoginAction`, which the constructor wires to `LoginSucess` for the follow-up navigation.
 * `SetNavigatePage` must run before `Delete`, which reads the stored page navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LogHelper;
using MailHelper;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;
using ZalvoLix.ContactUs.Interfaces;
using ZalvoLix.ContactUs.Model;
using ZenleFen.DBServices;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    [ExcludeFromCodeCoverage]

    public class ContactUsViewModel : BaseViewModel<ObservableBase>
    {
        public IMvxNavigationService NavigationService;
        public IDialog dialog;
        private IContactUsService _contactService;
        INavigation navigation;

        /// <summary>
        /// Helper built from the same navigation service; `LoginSucess` uses it for the
        /// schedule-service route.
        /// </summary>
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;

        [ExcludeFromCodeCoverage]
        public IMvxCommand DeleteCommand { get; }
        public IMvxCommand AlrarelTechnicalEmailLinkCommand { get; }
        public IMvxCommand AlrarelReviewEmailLinkCommand { get; }
        public IMvxCommand PhoneLinkCommand { get; }
        public IMvxCommand SendLogCommand { get; }

        /// <summary>
        /// Sizes are derived from the shared screen size, for example screenHeight 800 gives 720
        /// here and 605 for `LayoutHeightRequest`.
        /// </summary>
        public double LayoutHeight
        {
            get => BaseContentPage.screenHeight - 80;
        }
        public double LayoutWidth
        {
            // For example, screenWidth 400 gives 232.
            get => BaseContentPage.screenWidth * 0.58;
        }
        public double LayoutWidthRequest
        {
            get => LayoutWidth;
        }
        public double LayoutHeightRequest
        {
            get => LayoutHeight - 115;
        }
        public ObservableCollection<VimeoVideo> VimeoVideos
        {
            get => _vimeoVideos;
            set => SetProperty(ref _vimeoVideos, value, "VimeoVideos");
        }
        /// <summary>
        /// Starts as an empty collection, so `GetMp4Videos` can add items without creating it, and
        /// bound views see each addition.
        /// </summary>
        ObservableCollection<VimeoVideo> _vimeoVideos = new ObservableCollection<VimeoVideo>();
        public ContactUsViewModel(IDialog dialog, IContactUsService contactService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            this.dialog = dialog;
            _contactService = contactService;

            DeleteCommand = new MvxAsyncCommand(Delete);
            AlrarelTechnicalEmailLinkCommand = new MvxCommand(SendTechnicalEamil);
            AlrarelReviewEmailLinkCommand = new MvxCommand(SendFeedbackEamil);
            PhoneLinkCommand = new MvxCommand(() =>
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "Contact_SupportPhone", "Contact_SupportPhone", 1);
                // The launch task is not awaited, so the command returns at once.
                Xamarin.Essentials.Launcher.TryOpenAsync(new System.Uri("tel:" + ResourceFile.TechnicalPhoneNumberText));
            });
            SendLogCommand = new MvxCommand(SendLog);
            // Hooks the base class's login callback; `ReloadFromBundle` invokes it when the bundle
            // carries "Authenticated".
            OnLoginAction += LoginSucess;

        }

        public async Task GetVimeoVideos()
        {
            try
            {
                List<int> vimeoIdList = new List<int>() { 271156496, 313448210, 311895054, 345465449 };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each id is awaited in turn, so videos are added in list order and a later fetch starts
        /// only after the earlier one finishes.
        /// </summary>
        public async Task GetMp4Videos()
        {
            List<int> vimeoIdList = new List<int>() { 271156496, 313448210, 311895054, 345465449,352996442 };

            foreach (int id in vimeoIdList)
            {
                VimeoVideo video = await _contactService.GetVimeoVideo(id);
                // Takes the URL of the first progressive file whose Quality is exactly "540p".
                string mp4VideoUrl = video.Request.Files.Progressive.Where(v => v.Quality == "540p").FirstOrDefault().Url;
                video.Mp4Video = mp4VideoUrl;
                VimeoVideos.Add(video);
            }
        }

        /// <summary>
        /// Initialization completes only after every video in the list has been fetched and added.
        /// </summary>
        public override async Task Initialize()
        {
            await GetMp4Videos();
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            // Matches against the bundle's values, not its keys, and the checks run in order, so a
            // bundle containing both "Login" and "Authenticated" shows the login overlay and fires
            // no login action.
            var _states = state.Data.Values;
            if (_states.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (_states.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                // Fires `LoginSucess`, which navigates away after authentication.
                OnLoginAction?.Invoke();
            }
            else if (_states.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }
        private void SendLog()
        {
            try
            {
                // The body ends with the local time of sending, and any failure is only logged
                // inside a "SendLog" logging scope, with no alert to the user.
                DependencyService.Get<IEmail>().SendEmail(ResourceFile.TechnicalHelpEmailText,
              ResourceFile.ZenleFenSupportText + " | " + ResourceFile.SubjectLoggingEmailText,
             ResourceFile.BodyLoggingEmailText + ".\n " + DateTime.Now);
            }
            catch (Exception ex)
            {
                using (new Logging(this, "SendLog"))
                {
                    Logging.WriteException(ex);
                }
            }
        }
        private void LoginSucess()
        {
            try
            {
                // The static `App.IsSchduleService` flag decides whether a successful login
                // continues to schedule service or to location search.
                if (App.IsSchduleService)
                {
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                }
                else
                    NavigationService.Navigate<LocationSearchViewModel>();
            }
            catch (System.Exception ex)
            {

                // Navigation failures are reported and then shown as a generic internal-error
                // alert.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(Xamarin.Forms.INavigation navigation)
        {
            // Stores the page navigation that `Delete` inspects; `Delete` needs this to be set
            // first.
            this.navigation = navigation;
        }

        async Task Delete()
        {

            // The "IsLoginForScheduleServiceOrViewFleet" property marks a login started for
            // schedule service or view fleet. It is removed here so later closes take the normal
            // path.
            if (Application.Current.Properties.ContainsKey("IsLoginForScheduleServiceOrViewFleet"))
            {
                Application.Current?.Properties.Remove("IsLoginForScheduleServiceOrViewFleet");
                // The last entry of the stack is the page on top, so navigation happens only when
                // location search is not already showing.
                if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(ZenleFen.Views.LocationSearch))
                {
                    await NavigationService.Navigate<LocationSearchViewModel>();
                }
            }
            else
                if (navigation.NavigationStack.Count > 0)
                await NavigationService.Close(this);
        }

        public string Appversion
        {
            get
            {
                // When `CheckEnvironment` returns true the demo text is shown instead of the real
                // version. The setter discards any value assigned.
                if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                {
                    return DemoData.DemoText;
                }
                else
                    return GetAppversion();

            }
            set
            {

            }
        }

        public string GetAppversion()
        {
            IAppVersionProvider _appVersionProvider = DependencyService.Get<IAppVersionProvider>(DependencyFetchTarget.GlobalInstance);

            // Formats the resource label, a space, then the provider's `AppVersion` value.
            return $"{ResourceFile.AppVersionText} {_appVersionProvider.AppVersion}";

        }

        private void SendFeedbackEamil()
        {
            try
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "Contact_FeedbackEmail", "Contact_FeedbackEmail", 1);
                // Because the launch task is not awaited, the catch covers only exceptions thrown
                // before it is returned, such as from building the Uri.
                Xamarin.Essentials.Launcher.TryOpenAsync(new System.Uri("mailto:" + ResourceFile.FeedbackEmailText));
            }
            catch (Exception)
            {
                dialog.Alert("No apps can perform this action ", ResourceFile.AlertHeader, ResourceFile.OkText);
            }
        }
        private void SendTechnicalEamil()
        {
            try
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "Contact_SupportEmail", "Contact_SupportEmail", 1);
                // The subject resource is appended unencoded as the mailto `subject` query
                // parameter.
                Xamarin.Essentials.Launcher.TryOpenAsync(new System.Uri("mailto:" + ResourceFile.TechnicalHelpEmailText + "?subject=" + ResourceFile.TechnicalEmailSubjectLine));
            }
            catch (Exception)
            {
                dialog.Alert("No apps can perform this action ", ResourceFile.AlertHeader, ResourceFile.OkText);

            }
        }
        public override void Prepare(ObservableBase parameter)
        {
        }
    }
}
