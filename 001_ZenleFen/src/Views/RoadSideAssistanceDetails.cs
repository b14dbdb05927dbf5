using FFImageLoading.Forms;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public partial class RoadSideAssistanceDetails : MvxContentPage<RoadSideAssistanceDetailsViewmodel>
    {
        /// <summary>
        /// Copied once when the type is first used, so later changes to BaseContentPage.screenWidth
        /// are not seen here.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;
    }
}
