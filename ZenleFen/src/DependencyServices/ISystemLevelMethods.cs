/*
 * Declares app-level calls to close the app and to read its version as an integer.
 */
namespace ZenleFen.DependencyServices
{
    public interface ISystemLevelMethods
    {
        void CloseApp();

        int GetAppVersion();
    }
}
