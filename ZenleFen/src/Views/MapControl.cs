using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Navigation;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ZenleFen.Views
{
    /// <summary>
    /// The home map of locations. The renderer draws one marker per MapPageModel item (its
    /// AlrarelPin), runs MapPageModelClickCommand for a tapped marker, calls MapRefreshed after
    /// each camera move and SnapshotClicked for a tapped own-location popup.
    /// </summary>
    public class MapControl : Map
    {
        public ObservableCollection<LocationSearchModel> MapPageModel
        {
            get { return (ObservableCollection<LocationSearchModel>)GetValue(MapPageModelsProperty); }
            set { SetValue(MapPageModelsProperty, value); }
        }
        public static BindableProperty MapPageModelsProperty = BindableProperty.Create("MapPageModel", typeof(ObservableCollection<LocationSearchModel>), typeof(MapControl), null, BindingMode.OneWay, null);

        public ICommand MapPageModelClickCommand
        {
            get { return (ICommand)GetValue(MapPageModelClickCommandProperty); }
            set { SetValue(MapPageModelClickCommandProperty, value); }
        }
        public static BindableProperty MapPageModelClickCommandProperty = BindableProperty.Create("MapPageModelClickCommand", typeof(ICommand), typeof(MapControl), null);

        public Action MapRefreshed;

        /// <summary>
        /// Opens the details of the location whose popup was tapped.
        /// </summary>
        public void SnapshotClicked(MapCoordinates mapCoordinates)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LocationDetailsViewModel, LocationDetailsModel>(
                new LocationDetailsModel { LocationId = Convert.ToInt32(mapCoordinates.locationId) });
        }
    }
}
