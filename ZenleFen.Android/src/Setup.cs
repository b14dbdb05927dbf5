using MvvmCross.Forms.Platforms.Android.Core;

namespace ZenleFen.Android
{
    /// <summary>
    /// The MvvmCross setup of the core app (CoreApp) and the Forms application (App).
    /// </summary>
    public class Setup : MvxFormsAndroidSetup<CoreApp, App>
    {
    }
}
