// Stand-in for the FFImageLoading namespaces ZenleFen imports but takes nothing from (package not served here): they must exist for the usings.
namespace FFImageLoading
{
    internal static class NamespaceMarker
    {
    }
}

namespace FFImageLoading.Forms.Args
{
    internal static class NamespaceMarker
    {
    }
}
