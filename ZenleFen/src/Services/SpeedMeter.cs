using System;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using ZenleFen.Interfaces;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.Services
{
    /// <summary>
    /// Follows the device position and keeps the last reported speed in miles per hour, so
    /// screens can tell whether the user is driving; they hear a ListeningSpeed message when it stops.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SpeedMeter : ISpeedMeter
    {
        /// <summary>
        /// Last reported speed in miles per hour; 0 until a position arrives.
        /// </summary>
        public static double Speed { get; private set; }

        public async void StartSpeedMeter()
        {
            try
            {
                // Started again on every location permission message, so the handler is attached
                // once and listening starts only when it is off.
                CrossGeolocator.Current.PositionChanged -= CurrentPositionChanged;
                CrossGeolocator.Current.PositionChanged += CurrentPositionChanged;
                if (!CrossGeolocator.Current.IsListening)
                {
                    await CrossGeolocator.Current.StartListeningAsync(TimeSpan.FromSeconds(1), 1, false, new ListenerSettings
                    {
                        ActivityType = ActivityType.AutomotiveNavigation,
                        AllowBackgroundUpdates = false,
                        DeferLocationUpdates = false,
                        PauseLocationUpdatesAutomatically = false
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public async void StopSpeedMeter()
        {
            try
            {
                CrossGeolocator.Current.PositionChanged -= CurrentPositionChanged;
                await CrossGeolocator.Current.StopListeningAsync();
                Speed = 0;
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        private void CurrentPositionChanged(object sender, PositionEventArgs e)
        {
            var wasMoving = Speed >= 10;
            // The position reports metres per second; 4.47 m/s is about 10 mph.
            Speed = Math.Abs(e.Position.Speed * 2.23693629);
            // Below 10 mph the screens count the vehicle as stopped; they are told once when it stops.
            if (wasMoving && Speed < 10)
                Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(new ListeningSpeed { IsStopped = true }, ListeningSpeed.Key));
        }
    }
}
