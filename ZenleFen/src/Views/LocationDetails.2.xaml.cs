using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Utils;

namespace ZenleFen.Views {
    public partial class LocationDetails : MvxContentPage<LocationDetailsViewModel> {
    }
}
