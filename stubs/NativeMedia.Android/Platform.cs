// Stand-in for Xamarin.MediaGallery's Android part (NativeMedia.Platform), which is not served here: the gallery stand-in starts no activity, so no activity result is its own.
using Android.App;
using Android.Content;
using Android.OS;

namespace NativeMedia
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        public static bool CheckCanProcessResult(int requestCode, Result resultCode, Intent intent) => false;

        public static bool OnActivityResult(int requestCode, Result resultCode, Intent intent) => false;
    }
}
