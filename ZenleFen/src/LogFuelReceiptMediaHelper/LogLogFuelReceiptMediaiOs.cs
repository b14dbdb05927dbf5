/*
 * Gets a fuel receipt photo on iOS from the camera or the gallery through the cross-platform media
 * plugin. It picks one of two helpers based on the MediaAction and wraps the resulting file as an
 * IPhoto.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZenleFen.LogFuelReceiptMediaHelper.Contracts;

namespace ZenleFen.LogFuelReceiptMediaHelper
{
    public sealed class LogLogFuelReceiptMediaiOs : ILogFuelReceiptMedia
    {
        public async Task<IPhoto> TakeMediaAsync(MediaAction action)
        {
            MediaFile photo = null;

            switch (action)
            {
                case MediaAction.Camera:
                    photo = await TakeMediaPhotoAsync();
                    break;
                case MediaAction.Gallery:
                    photo = await PickImageFromGalleryMediaAsync();
                    break;
            }
            // Any other MediaAction, or a null result from the picker, returns null instead of an
            // empty photo.
            if (photo == null)
                return null;

            // Name, extension and content type are left empty; only the file path and a newly
            // opened stream are filled in, and nothing here disposes that stream.
            IPhoto photoMedia = new PhotoMedia("", "", "", photo.Path, photo.GetStream());
            return photoMedia;
        }

        async Task<MediaFile> TakeMediaPhotoAsync()
        {
            var mediaFile = CrossMedia.Current;
            // Camera shots are rotated and stored under a FuelReceipts directory with the file
            // name Receipt.jpg.
            var photo = await mediaFile.TakePhotoAsync(new StoreCameraMediaOptions
            {
                ModalPresentationStyle = MediaPickerModalPresentationStyle.OverFullScreen,
                PhotoSize = PhotoSize.Full,
                Directory = "FuelReceipts",
                Name = "Receipt.jpg",
                RotateImage = true
            });
            return photo;
        }

        async Task<MediaFile> PickImageFromGalleryMediaAsync()
        {
            var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                ModalPresentationStyle = MediaPickerModalPresentationStyle.OverFullScreen,
                PhotoSize = PhotoSize.Full
            });
            return photo;
        }
    }
}
