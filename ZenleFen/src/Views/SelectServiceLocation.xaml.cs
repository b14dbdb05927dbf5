/*
 * Exposes the XAML-built search entry, location list and map through read-only properties, and
 * forwards scroll and tap actions to those controls.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Utils.ExcludeFromCodeCoverage]
    public partial class SelectServiceLocation : ContentView
    {
        public CustomEntry SearchEntry => searchEntry;
        public ListView SelectServiceLocationList => SelectServiceLocationListView;
        public ServiceLocationMap ServiceLocationMap => MapUserControl;

        public SelectServiceLocation()
        {
            // The exposed properties return null until this loads the XAML and assigns the named
            // controls.
            InitializeComponent();
        }

        public void ServicelocationListScrollToTop(bool isScrollToTop)
        {
            SelectServiceLocationListView.ScrollToTop(isScrollToTop);
        }

        void EntrySearchLayout_Tapped(object sender, EventArgs e)
        {
            // Tapping anywhere on the search layout focuses the entry.
            searchEntry.Focus();
        }
    }
}
