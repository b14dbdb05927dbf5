// Stand-in for Microsoft.AppCenter.Distribute, which is not served here and whose app distribution is not rebuilt: only remembers the update track.
namespace Microsoft.AppCenter.Distribute
{
    public enum UpdateTrack
    {
        Private
    }

    public static class Distribute
    {
        public static UpdateTrack UpdateTrack { get; set; }
    }
}
