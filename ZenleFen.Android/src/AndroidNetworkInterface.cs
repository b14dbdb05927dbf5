/*
 * Reports whether the device has a usable network by asking the system connectivity service again
 * on each call.
 */
using Android.App;
using Android.Content;
using Android.Net;       //ConnectivityManager
using ZenleFen.Interfaces;

namespace ZenleFen.Android
{
    public class AndroidNetworkInterface : INetworkInterface
    {
        public bool isNetworkAvailable()
        {
            ConnectivityManager cm =
 (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);

            NetworkInfo ni = cm.ActiveNetworkInfo;
            // A null active network means no connection, and a network that is still connecting
            // counts as available.
            return ni != null && ni.IsConnectedOrConnecting;

        }
    }
}
