/*
 * Code-behind for a XAML page that MvvmCross shows in the detail pane of a master-detail layout.
 */
using MvvmCross.Forms.Presenters.Attributes;
using ZenleFen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class ContactUs
    {
        public ContactUs()
        {
            // Builds the compiled XAML layout; named elements can't be used before this call.
            InitializeComponent();
        }
    }
}
