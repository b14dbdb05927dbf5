/*
 * A content page bound to UnitDetailsViewModel, shown in the detail pane of a master-detail
 * layout, with its XAML compiled at build time.
 */
using MvvmCross.Forms.Views;
using MvvmCross.Forms.Presenters.Attributes;

using Xamarin.Forms.Xaml;

using ZenleFen.ViewModels;
using ZenleFen.Utils;
using ZenleFen.Interfaces;

using Rg.Plugins.Popup.Services;
using ZenleFen.PopUpPage;

using Acr.UserDialogs;

namespace ZenleFen.Views
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[MvxMasterDetailPagePresentation(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
	public partial class ScheduleService : MvxContentPage<UnitDetailsViewModel>
	{
		/// <summary>
		/// The constructor makes one setup call and never creates the view model.
		/// </summary>
		public ScheduleService()
		{
			__InitComponentRuntime();
		}
	}
}
