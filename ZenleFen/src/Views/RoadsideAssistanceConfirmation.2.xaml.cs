/*
 * Code-behind page that keeps its header and map controls bound to the same object as the page, at
 * construction and on every later context change.
 */
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadsideAssistanceConfirmation : MvxContentPage<RoadsideAssistanceConfirmationViewModel>
    {
        public RoadsideAssistanceConfirmation()
        {
            this.InitializeComponent();
            this.BindingContext = this.ViewModel;
            this.pageheader.BindingContext = this.ViewModel;
            this.LocationMap.BindingContext = this.ViewModel;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The named controls are null until InitializeComponent assigns them, so a context
            // change before then is skipped.
            if (this.pageheader != null)
                this.pageheader.BindingContext = this.BindingContext;
            if (this.LocationMap != null)
                this.LocationMap.BindingContext = this.BindingContext;
        }
    }
}
