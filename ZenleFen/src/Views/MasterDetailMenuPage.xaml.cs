using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;

namespace ZenleFen.Views
{
    public partial class MasterDetailMenuPage : MvxContentPage<MasterDetailMenuViewModel>
    {
    }
}
