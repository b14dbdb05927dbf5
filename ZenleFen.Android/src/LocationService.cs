/*
 * Supplies the device position to shared code. ObtainMyLocation creates the LocationManager and,
 * when the network provider is available and GPS is on, registers this object as a listener, so
 * OnLocationChanged raises locationObtained for each fix. Otherwise it may go through the location
 * permission flow and broadcast the outcome through MessagingCenter. GetCurrentLocation reads
 * cached fixes and relies on a LocationManager already created by ObtainMyLocation or
 * IsGpsEnabled.
 */
using System;
using ZenleFen.Android;
using Android.Locations;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Runtime;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZenleFen.DBModels;
using ZenleFen.Models;
using ZenleFen.Interfaces;
using System.Linq;
using ZenleFen.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.LocationService))]
namespace ZenleFen.Android
{
    using Location = global::Android.Locations.Location;

    /// <summary>
    /// Derives from Java.Lang.Object so Android can call it as a location listener.
    /// </summary>
    public class LocationService : Java.Lang.Object, ILocationService, ILocationListener
    {
        public event EventHandler<ILocationEventArgs> locationObtained;
        LocationManager locationManager;

        public async Task ObtainMyLocation()
        {
            try
            {

                locationManager = (LocationManager)global::Android.App.Application.Context.GetSystemService(Context.LocationService);

                var criteriaForLocationService = new Criteria
                {
                    Accuracy = Accuracy.Fine
                };
                var acceptableLocationProviders = locationManager.GetProviders(criteriaForLocationService, true);
                // Updates come from the network provider, but registration also requires GPS to be
                // enabled, which matches the GPS check in OnLocationChanged.
                if (acceptableLocationProviders.Contains(LocationManager.NetworkProvider) && locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    // Zero minimum time and distance ask for every update the provider produces.
                    locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);
                    Constants.askLocationPermissions = false;
                }
                else if (Constants.askLocationPermissions)
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                    if (status != PermissionStatus.Granted)
                    {
                        var shouldRequest = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location);
                        var requestedStatus = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                        status = PermissionStatus.Granted;
                    }
                    if (status == PermissionStatus.Granted)
                    {
                        Constants.askLocationPermissions = false;
                    }
                    else
                    {
                        Constants.askLocationPermissions = true;
                    }
                    // Subscribers receive the current flag value under PermissionMessage.Key.
                    MessagingCenter.Send(new PermissionMessage() { askLocationPermissionsMessage = Constants.askLocationPermissions }, PermissionMessage.Key);
                }
            }
            catch (Exception e)
            {

                // Any exception is written to the console and swallowed, so the returned task
                // completes without a location.
                Console.WriteLine(e);
            }
        }
        public void OpenGPSSettings()
        {
            try
            {

                Intent intent = new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
                // Starting an activity from the application context requires NewTask. ClearTop
                // also drops any activities above an existing settings instance in that task.
                intent.SetFlags((ActivityFlags.NewTask | ActivityFlags.ClearTop));
                global::Android.App.Application.Context.StartActivity(intent);
            }
            catch (Exception e)
            {

                Console.WriteLine(e);
            }
        }

        public void OnLocationChanged(Location location)
        {
            // Fixes that arrive while GPS is switched off are dropped. The event is raised only
            // when something is subscribed.
            if (locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                if (location != null)
                {
                    LocationEventArgs eventArgs = new LocationEventArgs();
                    eventArgs.latitude = location.Latitude;
                    eventArgs.longitude = location.Longitude;
                    locationObtained?.Invoke(this, eventArgs);
                }
            }
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        public bool IsGpsEnabled()
        {
            locationManager = (LocationManager)global::Android.App.Application.Context.GetSystemService(Context.LocationService);
            // Returns true when either the GPS or the network provider exists and is enabled, so
            // network-only location counts as enabled. It also stores the LocationManager for
            // GetCurrentLocation.
            return (locationManager.AllProviders.Contains(LocationManager.GpsProvider) && locationManager.IsProviderEnabled(LocationManager.GpsProvider)) ||
                (locationManager.AllProviders.Contains(LocationManager.NetworkProvider) && locationManager.IsProviderEnabled(LocationManager.NetworkProvider));
        }

        public MapCoordinates GetCurrentLocation()
        {
            // Only enabled providers are queried. This throws if neither ObtainMyLocation nor
            // IsGpsEnabled has set locationManager.
            var providerList = locationManager.GetProviders(true).ToList();
            Location locationReceived = null;
            MapCoordinates coordinates = new MapCoordinates();
            foreach (var providerName in providerList)
            {
                var potentialLocation = locationManager.GetLastKnownLocation(providerName);
                if (potentialLocation != null)
                {
                    // Accuracy is a radius in meters, so the smaller value wins: a 5 m GPS fix
                    // beats a 30 m network fix.
                    if (locationReceived == null || potentialLocation.Accuracy <locationReceived.Accuracy)
                    {
                        locationReceived = potentialLocation;
                    }
                }
            }
            // With no cached fix, the coordinates are returned as constructed.
            if (locationReceived != null)
            {
                coordinates.latitudes = locationReceived.Latitude;
                coordinates.longitudes = locationReceived.Longitude;
            }
            return coordinates;
        }
    }
}
