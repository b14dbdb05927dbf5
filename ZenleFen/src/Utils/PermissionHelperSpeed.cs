using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Quick permission checks that never prompt; callers ask for the permission themselves.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class PermissionHelperSpeed
    {
        /// <summary>
        /// Returns true when the camera permission is already granted.
        /// </summary>
        public static async Task<bool> CheckCameraPermissions()
        {
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            return status == PermissionStatus.Granted;
        }
    }
}
