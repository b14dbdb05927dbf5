/*
 * View model for a back-to-login screen. Its delete command clears the App schedule-service flag
 * and asks a helper, built on the MvvmCross navigation service, to go to location search. Prepare
 * replaces the default model set in the constructor.
 */
using MvvmCross.Navigation;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class BackToLoginViewModel : BaseViewModel<BackToLoginModel>
    {
        public INavigation navigation;
        IMvxNavigationService mvxNavigationService;
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        public BackToLoginViewModel(IDialog dialog, MvvmCross.Logging.IMvxLogProvider logProvider, MvvmCross.Navigation.IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            Model = new BackToLoginModel();
            mvxNavigationService = navigationService;

            // The helper gets the same navigation service that the base class receives.
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(mvxNavigationService);
        }

        MvvmCross.Commands.IMvxCommand deleteCommand;
        /// <summary>
        /// The command is created on first access and then reused.
        /// </summary>
        public MvvmCross.Commands.IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvvmCross.Commands.MvxCommand(DeleteClicked));

        void DeleteClicked()
        {
            // The flag is reset before navigation starts.
            App.IsSchduleService = false;
            navigateToScheduleServiceAndViewFleet.NavigateToLocationSearch();
        }

        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        public override void Prepare(BackToLoginModel parameter)
        {
            // The parameter passed in by navigation replaces the constructor's default model, even
            // if it is null.
            Model = parameter;
        }
    }
}
