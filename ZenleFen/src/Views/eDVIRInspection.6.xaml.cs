/*
 * Declares an MvvmCross Forms page typed to eDVIRInspectionViewModel, with its XAML compiled at
 * build time.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using ZenleFen.CustomControls;
using ZenleFen.ViewModels;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        public eDVIRInspection()
        {
            // Builds the XAML-declared controls; these are null until this runs.
            InitializeComponent();
        }
    }
}
