// Stand-in for Xamarin.Forms.Maps' MapSpan (package not served here): the region a map shows, a centre and its extent in degrees.
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        // The earth's circumference over 360: the length of one degree of latitude.
        private const double MetersPerDegree = 40075016.686 / 360;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        /// <summary>Height of the region, north to south.</summary>
        public double LatitudeDegrees { get; }

        /// <summary>Width of the region, west to east.</summary>
        public double LongitudeDegrees { get; }

        /// <summary>The region around a centre whose edges are the radius away from it.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2 * radius.Meters / MetersPerDegree;
            // A degree of longitude shortens towards the poles.
            double longitudeDegrees = Math.Min(360, latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180));
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }

        /// <summary>The same region cut so it reaches no further north or south than the given latitudes.</summary>
        public MapSpan ClampLatitude(double north, double south)
        {
            double top = Math.Min(Center.Latitude + LatitudeDegrees / 2, north);
            double bottom = Math.Max(Center.Latitude - LatitudeDegrees / 2, south);
            return new MapSpan(new Position((top + bottom) / 2, Center.Longitude), Math.Max(0, top - bottom), LongitudeDegrees);
        }
    }
}
