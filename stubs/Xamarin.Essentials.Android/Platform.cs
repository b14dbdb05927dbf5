// Stand-in for Xamarin.Essentials' Android part (Platform.Init), which needs Android: the Essentials stand-in works from this machine and needs no activity.
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
