using System.Resources;
using Acr.UserDialogs;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.FormControls;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class ContactUs : MvxContentPage<ContactUsViewModel>
    {
    }
}
