// Stand-in for the Xam.Plugin.Media abstractions, which are not served here: only the members ZenleFen calls.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full
    }

    /// <summary>
    /// An unset style is OverFullScreen here; in the plugin it is FullScreen.
    /// </summary>
    public enum MediaPickerModalPresentationStyle
    {
        OverFullScreen
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public MediaPickerModalPresentationStyle ModalPresentationStyle { get; set; }

        public PhotoSize PhotoSize { get; set; }

        /// <summary>
        /// Defaults to false here, not true as in the plugin.
        /// </summary>
        public bool RotateImage { get; set; }
    }

    public class PickMediaOptions
    {
        public MediaPickerModalPresentationStyle ModalPresentationStyle { get; set; }

        public PhotoSize PhotoSize { get; set; }
    }

    public sealed class MediaFile
    {
        internal MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }

    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
    }
}
