using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZalvoLix.ContactUs.Model
{
    /// <summary>
    /// The player configuration of one help video: its metadata and the files it can be played
    /// from. Mp4Video is the address the app picked to play.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VimeoVideo
    {
        public string Mp4Video { get; set; }
        public VimeoRequest Request { get; set; }
        public Video Video { get; set; }
    }

    /// <summary>
    /// The request part of the player configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VimeoRequest
    {
        public VimeoFiles Files { get; set; }
    }

    /// <summary>
    /// The files a video can be played from; progressive holds one MP4 file per quality.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VimeoFiles
    {
        public List<Progressive> Progressive { get; set; }
    }
}
