// Stand-in for ZXing.Net.Mobile.Forms' Android assembly, which is not served here: the scanner view decodes the camera picture itself, so there is no renderer to register.
namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}
