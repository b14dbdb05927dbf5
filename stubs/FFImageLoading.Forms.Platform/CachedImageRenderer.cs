// Stand-in for FFImageLoading.Forms' Android assembly, which is not served here: CachedImage is a Forms Image in the stand-in, drawn by the Image renderer, so there is no renderer to register.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
