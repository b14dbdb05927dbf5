using MvvmCross.Forms.Views;

namespace ZenleFen
{
    /// <summary>
    /// Holds the screen size in device-independent units, which the platform's main activity
    /// stores at start; pages and view models size their layouts from it.
    /// </summary>
    public class BaseContentPage : MvxContentPage
    {
        public static int screenWidth;
        public static int screenHeight;
    }
}
