/*
 * Names the two photo sources: camera and gallery.
 */
namespace ZenleFen.LogFuelReceiptMediaHelper
{
    public enum MediaAction
    {
        Camera, Gallery
    }
}
