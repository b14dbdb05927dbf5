/*
 * Login page code-behind: an MvvmCross content page typed to LoginViewModel, with XAML compiled at
 * build time.
 */
using MvvmCross.Forms.Views;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Login : MvxContentPage<LoginViewModel>
	{
		public Login()
		{
			// Builds the controls declared in the page's XAML; they exist only after this call.
			InitializeComponent();
		}
	}
}
