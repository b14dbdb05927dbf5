using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    /// <summary>
    /// The vehicle info tab of the VehicleInfo page: the vehicle's details, its domicile location
    /// and the location's map.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDetailsView : ContentView
    {
        public VehicleDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by the host page before SetMapDataContext.
        /// </summary>
        public VehicleInfoViewModel ViewModel { get; set; }

        /// <summary>
        /// Binds the map to the view model's model and hands the map to the model, so the view
        /// model can move it to the domicile location.
        /// </summary>
        public void SetMapDataContext()
        {
            vehicleMap.BindingContext = ViewModel.Model;
            ViewModel.Model.MyMap = vehicleMap;
        }
    }
}
