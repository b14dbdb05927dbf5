/*
 * A compiled XAML content view that exposes its named activity indicator to other code.
 */
using ZenleFen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageLoading : ContentView
    {
        /// <summary>
        /// Returns the XAML-generated field, which is set once the constructor's
        /// InitializeComponent call runs.
        /// </summary>
        public ActivityIndicator activityIndicator { get { return loadingIndicator; } }

        public PageLoading()
        {
            InitializeComponent();
        }
    }
}
