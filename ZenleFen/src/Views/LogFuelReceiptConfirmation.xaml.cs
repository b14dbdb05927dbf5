/*
 * Content view whose layout comes from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogFuelReceiptConfirmation : ContentView
    {
        public LogFuelReceiptConfirmation ()
        {
            InitializeComponent();
        }

    }
}
