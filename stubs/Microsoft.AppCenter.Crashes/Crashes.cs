// Stand-in for Microsoft.AppCenter.Crashes, which is not served here and whose crash reporting is not rebuilt: ZenleFen only names the type to start it.
namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
