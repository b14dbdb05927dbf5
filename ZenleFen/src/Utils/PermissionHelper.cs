using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Camera permission for the barcode scanner: asks for it when it is not granted yet.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class PermissionHelper
    {
        /// <summary>
        /// Returns true when the camera may be used, after asking the user if needed.
        /// </summary>
        public static async Task<bool> CheckPermissions()
        {
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }
            return status == PermissionStatus.Granted;
        }
    }
}
