/*
 * Code-behind for a master-detail page bound to RootViewModel, which MvvmCross presents in the
 * master position, without a navigation-page wrapper or back-stack history.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Master, WrapInNavigationPage = false, NoHistory = true)]
    public partial class RootPage : MvxMasterDetailPage<RootViewModel> {
        public RootPage() {
            // Loads the compiled XAML; it must run before any XAML-defined element is used.
            InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
        }
    }
}
