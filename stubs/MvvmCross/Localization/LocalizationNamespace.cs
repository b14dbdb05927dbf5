// Stand-in for the MvvmCross package, which is not served here: ZenleFen has `using MvvmCross.Localization;` but takes no type from it.
namespace MvvmCross.Localization
{
    // A namespace exists only with a type in it; this one holds nothing.
    internal static class LocalizationNamespace
    {
    }
}
