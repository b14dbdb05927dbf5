// Stand-in for ZXing.Net.Mobile's Android assembly, which is not served here: the scanner asks for no camera permission of its own, so no request waits for a result.
using Android.Content.PM;

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
