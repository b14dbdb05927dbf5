using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZalvoLix.ContactUs.Model
{
    /// <summary>
    /// Root metadata for one video as returned by the service; numeric fields default to 0 when
    /// missing.
    /// </summary>
    public class Video
    {
        [JsonProperty("rating")]
        public Rating Rating { get; set; }

        /// <summary>
        /// This is the model Version type declared below, not System.Version, because the namespace
        /// type takes precedence.
        /// </summary>
        [JsonProperty("version")]
        public Version Version { get; set; }

        /// <summary>
        /// Pixel height of the original video file
        /// </summary>
        [JsonProperty("height")]
        public long Height { get; set; }

        /// <summary>
        /// Length of the original video file (in seconds)
        /// </summary>
        [JsonProperty("duration")]
        public long Duration { get; set; }

        /// <summary>
        /// Image sizes of preview thumbnails
        /// </summary>
        [JsonProperty("thumbs")]
        public Thumbs Thumbs { get; set; }

        [JsonProperty("owner")]
        public Owner Owner { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// HTML code to embed a window in which this video file will play
        /// </summary>
        [JsonProperty("embed_code")]
        public string EmbedCode { get; set; }

        /// <summary>
        /// The Vimeo title of the video
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// The URL that will play the video file
        /// </summary>
        [JsonProperty("share_url")]
        public Uri ShareUrl { get; set; }

        /// <summary>
        /// Pixel width of the original video file
        /// </summary>
        [JsonProperty("width")]
        public long Width { get; set; }

        [JsonProperty("embed_permission")]
        public string EmbedPermission { get; set; }

        /// <summary>
        /// Framerate per second of the video
        /// </summary>
        [JsonProperty("fps")]
        public long Fps { get; set; }

        /// <summary>
        /// Deserialized as a number, so 0 appears both when the JSON gives 0 and when the field is
        /// missing.
        /// </summary>
        [JsonProperty("spatial")]
        public long Spatial { get; set; }

        /// <summary>
        /// Typed as object, so any JSON shape deserializes here without failing and callers must
        /// inspect its runtime type.
        /// </summary>
        [JsonProperty("live_event")]
        public object LiveEvent { get; set; }

        /// <summary>
        /// These flags are numbers rather than bools, so compare them against 0 instead of true or
        /// false.
        /// </summary>
        [JsonProperty("allow_hd")]
        public long AllowHd { get; set; }

        [JsonProperty("hd")]
        public long Hd { get; set; }

        [JsonProperty("lang")]
        public string Lang { get; set; }

        [JsonProperty("default_to_hd")]
        public long DefaultToHd { get; set; }

        [JsonProperty("url")]
        public Uri Url { get; set; }

        [JsonProperty("privacy")]
        public string Privacy { get; set; }

        /// <summary>
        /// Kept as a raw string and passed through without interpretation.
        /// </summary>
        [JsonProperty("bypass_token")]
        public string BypassToken { get; set; }

        /// <summary>
        /// Typed as object, so a null or any other JSON value deserializes without error.
        /// </summary>
        [JsonProperty("unlisted_hash")]
        public object UnlistedHash { get; set; }
    }

    /// <summary>
    /// The uploader of the video, identified by a numeric Id.
    /// </summary>
    public class Owner
    {
        /// <summary>
        /// Used to distinguish whether this information belongs to a person or a team
        /// </summary>
        [JsonProperty("account_type")]
        public string AccountType { get; set; }

        /// <summary>
        /// Name of the content owner
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// URL of the PNG/JPG image of the content owner's profile pic
        /// </summary>
        [JsonProperty("img")]
        public Uri Img { get; set; }

        /// <summary>
        /// URL to the content owner's Vimeo page/profile
        /// </summary>
        [JsonProperty("url")]
        public Uri Url { get; set; }

        /// <summary>
        /// URL of the PNG/JPG image of the content owner's profile pic at 2X size
        /// </summary>
        [JsonProperty("img_2x")]
        public Uri Img2X { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }
    }

    /// <summary>
    /// Only the rating id is mapped; any other rating fields in the JSON are ignored.
    /// </summary>
    public class Rating
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }

    /// <summary>
    /// Image sizes of preview thumbnails
    /// </summary>
    public class Thumbs
    {
        /// <summary>
        /// Width 640 pixels thumbnail image URL
        /// </summary>
        [JsonProperty("640")]
        public Uri Low { get; set; }

        /// <summary>
        /// Width 960 pixels thumbnail image URL
        /// </summary>
        [JsonProperty("960")]
        public Uri Medium { get; set; }

        /// <summary>
        /// Width 1280 pixels thumbnail image URL
        /// </summary>
        [JsonProperty("1280")]
        public Uri High { get; set; }

        /// <summary>
        /// Base thumbnail image URL
        /// </summary>
        [JsonProperty("base")]
        public Uri Base { get; set; }
    }

    /// <summary>
    /// Current is untyped, while Available lists each stored version.
    /// </summary>
    public class Version
    {
        [JsonProperty("current")]
        public object Current { get; set; }

        /// <summary>
        /// This is null, not empty, when the JSON omits the key.
        /// </summary>
        [JsonProperty("available")]
        public List<Available> Available { get; set; }
    }

    /// <summary>
    /// One stored version of the video; IsCurrent is numeric, with nonzero presumably marking the
    /// current one.
    /// </summary>
    public class Available
    {
        [JsonProperty("is_current")]
        public long IsCurrent { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("file_id")]
        public long FileId { get; set; }
    }
}
