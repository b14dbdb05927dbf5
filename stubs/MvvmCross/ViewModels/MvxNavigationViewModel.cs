// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using MvvmCross.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNavigationViewModel : MvxViewModel
    {
        /// <summary>
        /// The log provider is ignored in this stub; MvvmCross keeps it for the view model's log.
        /// </summary>
        protected MvxNavigationViewModel(IMvxLogProvider logProvider, IMvxNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        protected virtual IMvxNavigationService NavigationService { get; }
    }

    public abstract class MvxNavigationViewModel<TParameter> : MvxNavigationViewModel, IMvxViewModel<TParameter>
    {
        protected MvxNavigationViewModel(IMvxLogProvider logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        public abstract void Prepare(TParameter parameter);
    }
}
