// Stand-in for AndroidX Core (Xamarin.AndroidX.Core), which needs Android: ZenleFen.Android imports AndroidX.Core.Graphics and uses none of its types.
namespace AndroidX.Core.Graphics
{
    public static class ColorUtils
    {
    }
}
