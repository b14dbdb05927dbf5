// Stand-in for Xamarin.Forms.Maps' Position (package not served here): a point on the earth in degrees.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Stores coordinates unchanged, whereas Xamarin.Forms.Maps clamps latitude to ±90 and
    /// longitude to ±180.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj) => obj is Position other && this == other;

        public override int GetHashCode() => Latitude.GetHashCode() ^ (Longitude.GetHashCode() * 397);

        public static bool operator ==(Position left, Position right) => left.Latitude == right.Latitude && left.Longitude == right.Longitude;

        public static bool operator !=(Position left, Position right) => !(left == right);
    }
}
