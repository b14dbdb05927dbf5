// Stand-in for Xam.Plugin.Geolocator, which is not served here: the device position is DEVICE_LOCATION ("lat,lng"; unset means none).
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new DeviceGeolocator();
    }

    // Without DEVICE_LOCATION the phone has no location service to offer. While listening (which may
    // start before the location is on), the position is read every minimumTime and reported when it
    // has moved minimumDistance metres, with the speed between the two readings.
    sealed class DeviceGeolocator : IGeolocator
    {
        Timer timer;
        double[] last;
        DateTime lastTime;

        /// <summary>
        /// Stored but never read here, unlike the plugin, which uses it as the accuracy it asks of
        /// the device's location service.
        /// </summary>
        public double DesiredAccuracy { get; set; }

        public bool IsGeolocationEnabled => Read() != null;

        public bool IsGeolocationAvailable => Read() != null;

        public bool IsListening => timer != null;

        public event EventHandler<PositionEventArgs> PositionChanged;

        /// <summary>
        /// Timeout, token and includeHeading are ignored: the position comes at once from
        /// DEVICE_LOCATION, where the plugin waits for a fix until the timeout.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var position = Read();
            if (position == null)
                throw new InvalidOperationException("No position: DEVICE_LOCATION is not set.");
            return Task.FromResult(new Position(position[0], position[1], 0));
        }

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            if (timer != null)
                return Task.FromResult(false);
            last = null;
            // The plugin takes updates from the device's location service; this stub reads
            // DEVICE_LOCATION on a timer instead and ignores includeHeading and listenerSettings.
            timer = new Timer(_ => Report(minimumDistance), null, TimeSpan.Zero, minimumTime);
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            timer?.Dispose();
            timer = null;
            return Task.FromResult(true);
        }

        void Report(double minimumDistance)
        {
            lock (this)
            {
                var position = Read();
                if (position == null)
                    return;
                var now = DateTime.UtcNow;
                double speed = 0;
                if (last != null)
                {
                    var metres = Metres(last, position);
                    if (metres < minimumDistance)
                        return;
                    speed = metres / (now - lastTime).TotalSeconds;
                }
                last = position;
                lastTime = now;
                PositionChanged?.Invoke(this, new PositionEventArgs(new Position(position[0], position[1], speed)));
            }
        }

        static double[] Read()
        {
            var value = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
            if (string.IsNullOrEmpty(value))
                return null;
            var parts = value.Split(',');
            return new[] { double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture) };
        }

        // Great-circle distance (haversine) on a sphere of the Earth's mean radius.
        static double Metres(double[] from, double[] to)
        {
            const double radius = 6371000;
            double rad(double degrees) => degrees * Math.PI / 180;
            var dLat = rad(to[0] - from[0]);
            var dLng = rad(to[1] - from[1]);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                    + Math.Cos(rad(from[0])) * Math.Cos(rad(to[0])) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * radius * Math.Asin(Math.Sqrt(a));
        }
    }
}
