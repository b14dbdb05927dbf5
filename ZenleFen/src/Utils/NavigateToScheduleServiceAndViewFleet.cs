using MvvmCross.Navigation;
using ZenleFen.ViewModels;

namespace ZenleFen.Utils
{
    /// <summary>
    /// The two places a screen returns to after a login or a cancelled flow: the fleet list
    /// (schedule service) and the home map.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NavigateToScheduleServiceAndViewFleet
    {
        private readonly IMvxNavigationService navigationService;

        public NavigateToScheduleServiceAndViewFleet(IMvxNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Opens the fleet list, where service is scheduled. The pending schedule-service request
        /// is fulfilled, so its flag is cleared.
        /// </summary>
        public async void NavigateToScheduleService()
        {
            App.IsSchduleService = false;
            await navigationService.Navigate<UnitDetailsViewModel>();
        }

        /// <summary>
        /// Opens the home map.
        /// </summary>
        public async void NavigateToLocationSearch()
        {
            await navigationService.Navigate<LocationSearchViewModel>();
        }
    }
}
