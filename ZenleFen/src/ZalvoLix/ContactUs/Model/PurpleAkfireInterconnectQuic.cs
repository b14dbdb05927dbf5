using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZalvoLix.ContactUs.Model
{
using Xamarin.Forms;

    /// <summary>
    /// Holds a single CDN entry's playback URL and origin, as read from the service's JSON.
    /// </summary>
    public class PurpleAkfireInterconnectQuic
    {
        [JsonProperty("url")]
        public Uri Url { get; set; }

        [JsonProperty("origin")]
        public string Origin { get; set; }
    }


    /// <summary>
    /// Describes one encoded stream variant; Profile and Fps default to 0 when absent from the
    /// JSON.
    /// </summary>
    public class Stream
    {
        [JsonProperty("profile")]
        public long Profile { get; set; }

        [JsonProperty("quality")]
        public string Quality { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Frame rate of the video stream
        /// </summary>
        [JsonProperty("fps")]
        public long Fps { get; set; }
    }

    /// <summary>
    /// HLS playback information, with one entry per CDN in Cdns and the preferred CDN named by
    /// DefaultCdn.
    /// </summary>
    public class Hls
    {
        /// <summary>
        /// Whether the video stream and audio stream is separate
        /// </summary>
        [JsonProperty("separate_av")]
        public bool SeparateAv { get; set; }

        /// <summary>
        /// Names which CDN entry to use by default, as a string rather than a reference into Cdns.
        /// </summary>
        [JsonProperty("default_cdn")]
        public string DefaultCdn { get; set; }

        [JsonProperty("cdns")]
        public HlsCdns Cdns { get; set; }

        /// <summary>
        /// URL that hosts the subtitles/captions
        /// </summary>
        [JsonProperty("captions")]
        public Uri Captions { get; set; }
    }

    /// <summary>
    /// Each property maps one fixed CDN key from the JSON; a CDN whose key is not listed here is
    /// dropped during deserialization.
    /// </summary>
    public class HlsCdns
    {
        [JsonProperty("akfire_interconnect_quic")]
        public FluffyAkfireInterconnectQuic AkfireInterconnectQuic { get; set; }

        [JsonProperty("fastly_skyfire")]
        public FluffyAkfireInterconnectQuic FastlySkyfire { get; set; }
    }

    /// <summary>
    /// Same shape as PurpleAkfireInterconnectQuic plus Captions, used for the HLS CDN entries.
    /// </summary>
    public class FluffyAkfireInterconnectQuic
    {
        [JsonProperty("url")]
        public Uri Url { get; set; }

        [JsonProperty("origin")]
        public string Origin { get; set; }

        /// <summary>
        /// URL that hosts the subtitles/captions
        /// </summary>
        [JsonProperty("captions")]
        public Uri Captions { get; set; }
    }

    /// <summary>
    /// A directly downloadable file of one quality, unlike the HLS playlist.
    /// </summary>
    public class Progressive
    {
        [JsonProperty("profile")]
        public long Profile { get; set; }

        /// <summary>
        /// The width of the video resolution stream
        /// </summary>
        [JsonProperty("width")]
        public long Width { get; set; }

        [JsonProperty("mime")]
        public string Mime { get; set; }

        /// <summary>
        /// Frame rate of the video
        /// </summary>
        [JsonProperty("fps")]
        public long Fps { get; set; }

        /// <summary>
        /// Kept as a string, unlike the Uri URLs elsewhere, so it is not parsed during
        /// deserialization.
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("cdn")]
        public string Cdn { get; set; }

        /// <summary>
        /// The quality/resolution of the video represented in this stream
        /// </summary>
        [JsonProperty("quality")]
        public string Quality { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("origin")]
        public string Origin { get; set; }

        /// <summary>
        /// The height of the video resolution stream
        /// </summary>
        [JsonProperty("height")]
        public long Height { get; set; }
    }
}
