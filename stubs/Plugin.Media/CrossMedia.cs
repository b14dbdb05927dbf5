// Stand-in for Xam.Plugin.Media, which is not served here: the camera and the gallery give the picture named by DEVICE_CAMERA_FILE.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();
    }

    // Without DEVICE_CAMERA_FILE there is no picture to take or pick: null, as when the user cancels.
    sealed class DeviceMedia : IMedia
    {
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
            => Task.FromResult(Picture());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
            => Task.FromResult(Picture());

        static MediaFile Picture()
        {
            var file = Environment.GetEnvironmentVariable("DEVICE_CAMERA_FILE");
            return string.IsNullOrEmpty(file) ? null : new MediaFile(file);
        }
    }
}
