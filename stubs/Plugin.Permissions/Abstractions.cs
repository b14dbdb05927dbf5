// Stand-in for the Plugin.Permissions abstractions, which are not served here: only the members ZenleFen calls.
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted
    }

    public enum Permission
    {
        Camera,
        Location,
        Photos,
        Storage
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();

        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();

        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}
