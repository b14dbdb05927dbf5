/*
 * Carries one position fix, latitude and longitude in degrees, from LocationService to
 * locationObtained subscribers.
 */
using ZenleFen.Android;
using System;
using Xamarin.Forms;


namespace ZenleFen.Android
{
    public class LocationEventArgs : EventArgs, ILocationEventArgs
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
