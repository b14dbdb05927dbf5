/*
 * Backs a map page where the user moves a pin to choose a roadside assistance location. Pin moves
 * arrive as "RoadSideAssistanceLocationChanged" messages and update only the private latitude and
 * longitude fields, which DoneClicked copies to App's edit location before closing the page. Reset
 * and search instead change Model.Latitude and Model.Longitude and recenter the map through
 * SetLocationMap, so they change what Done saves only if a pin message follows. Prepare must set
 * Model before any command or message handler that reads it runs.
 */
using System;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using ZenleFen.Models;
using System.Collections.ObjectModel;
using ZenleFen.ZalvoLix;
using System.Threading.Tasks;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using Xamarin.Forms;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using ZenleFen.ViewModels;
using Xamarin.Forms.Maps;
using ZenleFen.Utils;
using Xamarin.Essentials;

namespace ZenleFen.ViewModels
{
    public class RoadSideAssistanceMapViewModel : BaseViewModel<RoadsideAssistanceModel>
    {
        /// <summary>
        /// Both fields stay 0 until the first location-changed message arrives, so Done before any
        /// pin move stores 0, 0.
        /// </summary>
        double longitude;
        double latitude;
        readonly ILocationSearchService locationSearch;
        readonly IDialog dialog;
        public RoadSideAssistanceMapViewModel(IDialog dialog, IMvxLogProvider logProvider, IMvxNavigationService navigationService, ILocationSearchService locationSearch)
            : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.locationSearch = locationSearch;

            MessagingCenter.Subscribe<MapCoordinates>(this, "RoadSideAssistanceLocationChanged", (sender) =>
            {
                latitude = sender.latitudes;
                longitude = sender.longitudes;
            });

            // Recenters on Model's coordinates; the coordinates carried by the message are not
            // used.
            MessagingCenter.Subscribe<MapCoordinates>(this, "LocationReset", async (sender) =>
            {
                SetLocationMap();
            });
        }

        IMvxCommand doneCommand;
        public IMvxCommand DoneCommand
            => doneCommand ?? (doneCommand = new MvxCommand(DoneClicked));

        IMvxCommand resetCommand;
        public IMvxCommand ResetCommand
            => resetCommand ?? (resetCommand = new MvxCommand(ResetMap));

        IMvxCommand deleteCommand;
        public IMvxCommand DeleteCommand
            => deleteCommand ?? (deleteCommand = new MvxCommand(Delete));

        /// <summary>
        /// Bundle values are checked in order: "Login" shows the login overlay, "Authenticated"
        /// hides it and runs OnLoginAction, and "SkipLogin" hides it; any other state leaves the
        /// overlay as it is.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var loginProperies = state.Data.Values;
            if (loginProperies.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (loginProperies.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;

               OnLoginAction?.Invoke();

            }
            else if(loginProperies.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }
        private void Delete()
        {
            try
            {
                NavigationService.Close(this);
            }
            catch (Exception)
            {

                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        
        private void DoneClicked()
        {
            App.EditLocationLatitudes = latitude;
            App.EditLocationLongtudes= longitude;
            Delete();
        }

        /// <summary>
        /// With location services off, the map falls back to fixed coordinates instead of the
        /// device position.
        /// </summary>
        private void ResetMap()
        {
            var isLocationEnabled= IsLocationServiceOn();

            Model.Latitude = isLocationEnabled ? App.CurrentLocationLatitudes : 25.868131;
            Model.Longitude = isLocationEnabled ? App.CurrentLocationLongtudes : -80.38521;

            SetLocationMap();
        }

        public void SetLocationMap()
        {
            // Moving the map region is sent to the main thread, with the radius taken in miles
            // from Constants.EditLocationMapRadius.
            Device.BeginInvokeOnMainThread(() => {
                Model.LocationMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Model.Latitude, Model.Longitude), Distance.FromMiles(Constants.EditLocationMapRadius)));
            });
        }

        /// <summary>
        /// The first two entries of the returned list are read as latitude, then longitude; a
        /// one-entry list throws and ends in the catch's internal error alert. Empty search text
        /// shows an alert without starting the busy indicator.
        /// </summary>
        public async Task GetSearchCoordinates()
        {
            try
            {
                if (!string.IsNullOrEmpty(Model.SearchText))
                {
                Model.ShowBusyIndicator = true;
                if (ZenleFen.Utils.Connectivity.IsConnected)
                {
                    var coordinates = await locationSearch.GetLocationCoordinates(Model.SearchText);
                    if (coordinates.Count > 0)
                    {
                        Model.Latitude = coordinates[0];
                        Model.Longitude = coordinates[1];

                        SetLocationMap();
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(ResourceFile.LocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }

                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                // Clears the indicator on every path that did not throw, including the paths that
                // already cleared it above.
                Model.ShowBusyIndicator = false;
            }
            else
            {
                dialog.Alert(ResourceFile.SearchBoxEmpty, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        public override void Prepare(RoadsideAssistanceModel model)
        {
            Model = model;
            // Each Prepare replaces MapPageModels with a new empty collection, dropping any
            // entries the passed model held.
            model.MapPageModels = new ObservableCollection<MapCoordinates>();
        }

    }
}
