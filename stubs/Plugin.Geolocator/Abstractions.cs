// Stand-in for the Xam.Plugin.Geolocator abstractions, which are not served here: only the members ZenleFen calls.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// AutomotiveNavigation is the only member here, so an unset ListenerSettings holds it; in the
    /// plugin, Other comes first and is the default.
    /// </summary>
    public enum ActivityType
    {
        AutomotiveNavigation
    }

    public class ListenerSettings
    {
        public ActivityType ActivityType { get; set; }

        public bool AllowBackgroundUpdates { get; set; }

        public bool DeferLocationUpdates { get; set; }

        public double? DeferralDistanceMeters { get; set; }

        public TimeSpan? DeferralTime { get; set; }

        public bool ListenForSignificantChanges { get; set; }

        public bool PauseLocationUpdatesAutomatically { get; set; }
    }

    public class Position
    {
        internal Position(double latitude, double longitude, double speed)
        {
            Latitude = latitude;
            Longitude = longitude;
            Speed = speed;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        // Metres per second.
        public double Speed { get; }
    }

    public class PositionEventArgs : EventArgs
    {
        internal PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        bool IsGeolocationEnabled { get; }

        bool IsGeolocationAvailable { get; }

        bool IsListening { get; }

        event EventHandler<PositionEventArgs> PositionChanged;

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);

        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);

        Task<bool> StopListeningAsync();
    }
}
