/*
 * Backs the roadside assistance confirmation screen. Prepare takes the model passed in by
 * navigation, puts a localized label in front of the case id, copies the first faulty unit's
 * failure into SelectedIssue and starts an empty pin collection. A "LocationReset" message makes
 * SetLocationMap center the map on the model's latitude and longitude and replace the pins with a
 * single one there. DeleteCommand opens location search, and ReloadFromBundle switches the login
 * overlay according to values in the state bundle. The page should call SetNavigatePage before
 * DeleteCommand runs, because DeleteCall reads that navigation stack.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

namespace ZenleFen.ViewModels
{
    public class RoadsideAssistanceConfirmationViewModel : BaseViewModel<RoadsideAssistanceModel>
    {
        public IMvxNavigationService NavigationService;
        public INavigation navigation;
        public IDialog dialog;
        IMvxCommand deleteCommand;
        public double MapRowHeight
        {
            get
            {
                // Screens at least 810 tall give the map 46% of the height, and smaller screens
                // give it 36%: 900 gives 414, and 800 gives 288.
                return BaseContentPage.screenHeight >= 810 ? BaseContentPage.screenHeight * 0.46 : BaseContentPage.screenHeight * 0.36;
            }
        }
        public RoadsideAssistanceConfirmationViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods,
            IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            Model = new RoadsideAssistanceModel();
            // The handler ignores the coordinates in the message and redraws from the model's own
            // Latitude and Longitude.
            MessagingCenter.Subscribe<MapCoordinates>(this, "LocationReset", async (sender) =>
            {
                SetLocationMap();
            });
        }
        public override void Prepare(RoadsideAssistanceModel parameter)
        {
            Model = parameter;
            // The label goes in front of whatever CaseId holds at that moment, so the parameter's
            // CaseId must still be the bare number.
            Model.CaseId = Resources.ResourceFile.CaseNumberText + ' ' + Model.CaseId;
            // FaultyUnit must hold at least one entry, or this index throws.
            Model.SelectedIssue = Model.FaultyUnit[0].failure;
            Model.SelectedIssueType = Model.SelectedIssueType;
            Model.MapPageModels = new ObservableCollection<MapCoordinates>();
            Model.TruckIcon = "truck.png";
            Model.ShowBusinessName = string.IsNullOrEmpty(Model.BusinessName) ? false : true;
        }
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(
                                             DeleteCall));

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var data = state.Data.Values;
            // Only the bundle's values are checked, not its keys. The first match wins, in the
            // order Login, Authenticated, SkipLogin, and only Authenticated runs OnLoginAction.
            if (data.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (data.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (data.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        async void DeleteCall()
        {
            if (App.IsFromExpeditedRegistration)
            {
                // If navigation was never set, the whole chain is null, null differs from the
                // type, and the call still navigates.
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearchViewModel))
                    NavigationService.Navigate<LocationSearchViewModel>();
                // The flag is cleared after one use, so later deletes navigate without the stack
                // check.
                App.IsFromExpeditedRegistration = false;
            }
            else NavigationService.Navigate<LocationSearchViewModel>();
        }
        public void SetLocationMap()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // LocationMap must already be assigned. The visible radius is
                // Constants.EditLocationMapRadius in miles.
                Model.LocationMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Model.Latitude, Model.Longitude), Distance.FromMiles(Constants.EditLocationMapRadius)));
                // Clearing before adding leaves exactly one pin, at the current model position.
                Model.MapPageModels?.Clear();
                Model.MapPageModels.Add(new MapCoordinates { latitudes = Model.Latitude, longitudes = Model.Longitude });
            });
        }       
    }
}
