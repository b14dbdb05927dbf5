using Android.App;
using Xamarin.Forms;
using ZenleFen.DependencyServices;

[assembly: Dependency(typeof(ZenleFen.Android.SystemLevelMethods))]
namespace ZenleFen.Android
{
    public class SystemLevelMethods : ISystemLevelMethods
    {
        /// <summary>
        /// Closes the activity and every activity below it in the same task, as CloseApplication
        /// does.
        /// </summary>
        public void CloseApp()
        {
            ((Activity)Forms.Context).FinishAffinity();
        }

        /// <summary>
        /// The versionCode of the installed package, the build number the version notice is
        /// looked up by.
        /// </summary>
        public int GetAppVersion()
        {
            var context = Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }
}
