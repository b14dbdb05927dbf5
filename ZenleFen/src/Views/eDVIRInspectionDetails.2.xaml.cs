/*
 * Xamarin.Forms page typed through MvvmCross to eDVIRInspectionDetailsViewModel; its constructor
 * only builds the XAML layout.
 */
using ZenleFen.ViewModels;
using ZenleFen.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{	
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class eDVIRInspectionDetails : MvvmCross.Forms.Views.MvxContentPage<eDVIRInspectionDetailsViewModel>
	{
		public eDVIRInspectionDetails ()
		{
			// Creates the controls declared in the compiled XAML; they cannot be used before this
			// call.
			InitializeComponent();
			

		}
	}
}
