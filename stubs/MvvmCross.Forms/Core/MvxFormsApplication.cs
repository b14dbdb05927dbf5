// Stand-in for the MvvmCross.Forms package, which is not served here: only the members ZenleFen calls.
using Xamarin.Forms;

namespace MvvmCross.Forms.Core
{
    // The Forms application the app's App derives from; its pages are shown by MvxFormsPagePresenter.
    public class MvxFormsApplication : Application
    {
    }
}
