/*
 * Root view model that opens the master-detail menu the first time its view appears. A key in
 * Application.Current.Properties records that this has happened, so later appearances do nothing.
 */
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using MvvmCross.Navigation;
using MvvmCross.Logging;
using ZenleFen.DBServices;
using System;
using Xamarin.Essentials;
using ZenleFen.Resources;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    public class RootViewModel : BaseViewModel<ObservableBase>
    {
        private readonly IMvxNavigationService _navigationService;

        public RootViewModel(IMvxLogProvider logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(ObservableBase parameter)
        {

        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            if (!Application.Current.Properties.ContainsKey("ViewModelInitialized"))
                MvxNotifyTask.Create(() => InitializeViewModels());
        }

        async Task InitializeViewModels()
        {
            // Properties.Add throws if the key already exists, so the ContainsKey check above must
            // stay.
            Application.Current.Properties.Add("ViewModelInitialized", true);
            await _navigationService.Navigate<MasterDetailMenuViewModel>();
        }
    }
}
