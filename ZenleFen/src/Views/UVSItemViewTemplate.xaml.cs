/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UVSItemViewTemplate : ContentView
    {
        public UVSItemViewTemplate ()
        {
            // Builds the XAML-declared children, so named elements exist only after this call.
            InitializeComponent ();
        }
    }
}
