// Stand-in for Plugin.MediaManager.Forms (package not served here): ContactUs XAML declares its namespace MediaManager.Forms and uses nothing from it.
namespace MediaManager.Forms
{
    internal static class NamespaceMarker
    {
    }
}
