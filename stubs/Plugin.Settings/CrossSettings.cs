// Stand-in for Xam.Plugins.Settings, which is not served here: ZenleFen only imports its namespaces, so each holds one empty type.
namespace Plugin.Settings
{
    public static class CrossSettings
    {
    }
}

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
    }
}
