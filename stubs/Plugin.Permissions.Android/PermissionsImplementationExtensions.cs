// Stand-in for Plugin.Permissions' Android part, which is not served here: the activity hands it the answers to permission requests.
using Android.Content.PM;

namespace Plugin.Permissions
{
    // The Android member of PermissionsImplementation, kept out of the shared stand-in so the shared code needs no Android.
    public static class PermissionsImplementationExtensions
    {
        // The stand-in answers each request at once from the device settings, so no request waits for a result here.
        public static void OnRequestPermissionsResult(this PermissionsImplementation permissions, int requestCode, string[] permissionNames, Permission[] grantResults)
        {
        }
    }
}
