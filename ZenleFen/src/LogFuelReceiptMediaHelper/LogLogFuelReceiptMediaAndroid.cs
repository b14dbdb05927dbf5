using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZenleFen.LogFuelReceiptMediaHelper.Contracts;

namespace ZenleFen.LogFuelReceiptMediaHelper
{
    /// <summary>
    /// Android implementation of ILogFuelReceiptMedia: the Plugin.Media camera and gallery pickers,
    /// as on iOS but without a modal presentation style. Returns null on cancel or for any other
    /// action.
    /// </summary>
    public sealed class LogLogFuelReceiptMediaAndroid : ILogFuelReceiptMedia
    {
        public async Task<IPhoto> TakeMediaAsync(MediaAction action)
        {
            MediaFile photo = null;
            if (action == MediaAction.Camera)
                photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { PhotoSize = PhotoSize.Full, Directory = "FuelReceipts", Name = "Receipt.jpg", RotateImage = true });
            else if (action == MediaAction.Gallery)
                photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Full });
            return photo == null ? null : new PhotoMedia("", "", "", photo.Path, photo.GetStream());
        }
    }
}
