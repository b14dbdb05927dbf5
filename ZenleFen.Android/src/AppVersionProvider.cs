/*
 * Reports the installed app's version name and a hardware address to shared code, registered with
 * the Xamarin.Forms DependencyService through the assembly attribute. Both values are read fresh
 * on each property access, and each falls back to an empty string when nothing is found.
 */
using Android.Content;
using Android.Content.PM;
using ZenleFen.Utils.Interfaces;
using System.Net.NetworkInformation;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.AppVersionProvider))]
namespace ZenleFen.Android
{
    public class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion
        {
            get
            {
                var context = Forms.Context;
                var info = context.PackageManager.GetPackageInfo(context.PackageName, 0);
                // VersionName comes from the package manifest, and a missing one yields an empty
                // string rather than null.
                return info.VersionName ?? string.Empty;
            }
        }

        public string MacAddress
        {
            get
            {
                string macAddress = string.Empty;
                // Every interface is visited and each qualifying one overwrites the previous
                // result, so the last adapter that is up, not virtual, not pseudo and has a
                // non-empty address wins.
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter != null && adapter.OperationalStatus == OperationalStatus.Up && !adapter.Description.Contains("Virtual") && !adapter.Description.Contains("Pseudo"))
                    {
                        if (adapter?.GetPhysicalAddress()?.ToString() != "")
                        {
                            macAddress = adapter?.GetPhysicalAddress()?.ToString();                            
                        }
                    }
                }
                return macAddress;
            }
        }
    }
}
