// Stand-in for Plugin.Permissions, which is not served here: a permission is granted where its device exists (DEVICE_LOCATION, DEVICE_CAMERA_FILE).
using System;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public abstract class BasePermission
    {
        internal abstract Permission Permission { get; }
    }

    public class LocationPermission : BasePermission
    {
        internal override Permission Permission => Permission.Location;
    }

    public class CameraPermission : BasePermission
    {
        internal override Permission Permission => Permission.Camera;
    }

    public class PhotosPermission : BasePermission
    {
        internal override Permission Permission => Permission.Photos;
    }

    public class StoragePermission : BasePermission
    {
        internal override Permission Permission => Permission.Storage;
    }

    // The user grants what the device can do: location when DEVICE_LOCATION gives a position, camera and
    // photos when DEVICE_CAMERA_FILE gives a picture, storage always (the file system is there).
    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
            => Task.FromResult(StatusOf(new T().Permission));

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
            => Task.FromResult(StatusOf(new T().Permission));

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
            => Task.FromResult(StatusOf(permission) != PermissionStatus.Granted);

        static PermissionStatus StatusOf(Permission permission)
        {
            switch (permission)
            {
                case Permission.Location:
                    return Has("DEVICE_LOCATION");
                case Permission.Camera:
                case Permission.Photos:
                    return Has("DEVICE_CAMERA_FILE");
                default:
                    return PermissionStatus.Granted;
            }
        }

        static PermissionStatus Has(string variable)
            => string.IsNullOrEmpty(Environment.GetEnvironmentVariable(variable)) ? PermissionStatus.Denied : PermissionStatus.Granted;
    }
}
