// Stand-in for Xamarin.Essentials, whose netstandard build throws here: the last known position is DEVICE_LOCATION ("lat,lng"; unset means none).
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// This Location holds only the coordinates, both read-only, unlike the Essentials Location,
    /// which has settable properties and also carries altitude, accuracy and a timestamp.
    /// </summary>
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            var value = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
            if (string.IsNullOrEmpty(value))
                return Task.FromResult<Location>(null);
            var parts = value.Split(',');
            return Task.FromResult(new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }
}
