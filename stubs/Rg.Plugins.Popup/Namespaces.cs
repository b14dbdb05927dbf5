// Stand-in for the Rg.Plugins.Popup namespaces ZenleFen imports but takes nothing from (package not served here): they must exist for the usings.
namespace Rg.Plugins.Popup.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
