/*
 * A map subclass that adds one bindable property, MapPageModel, holding an observable collection
 * of VehicleInfoModel items.
 */
using System.Collections.ObjectModel;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ZenleFen.Views
{
    public class VehicleLocationMap: Map
    {
        public VehicleLocationMap()
        {

        }

        public ObservableCollection<VehicleInfoModel> MapPageModel
        {
            get { return (ObservableCollection<VehicleInfoModel>)GetValue(MapPageModelsProperty); }
            set { SetValue(MapPageModelsProperty, value); }
        }
        /// <summary>
        /// One-way binding with a null default; the class adds no code that reads the collection or
        /// reacts to its changes.
        /// </summary>
        public static BindableProperty MapPageModelsProperty = BindableProperty.Create("MapPageModel", typeof(ObservableCollection<VehicleInfoModel>), typeof(Map), null, BindingMode.OneWay, null);
    }
}
