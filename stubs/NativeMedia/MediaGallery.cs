// Stand-in for Xamarin.MediaGallery (assembly NativeMedia), which is not served here: the phone can take photos when DEVICE_CAMERA_FILE names the camera's picture.
using System;

namespace NativeMedia
{
    public static class MediaGallery
    {
        public static bool CheckCapturePhotoSupport()
            => !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEVICE_CAMERA_FILE"));
    }
}
