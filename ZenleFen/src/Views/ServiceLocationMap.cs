/*
 * Extends the Xamarin.Forms map with one bindable collection of UnitModel items, so pages can bind
 * their unit data to it.
 */
using System.Collections.ObjectModel;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ZenleFen.Views
{
    /// <summary>
    /// Map of the service locations a vehicle can be booked at.
    /// </summary>
    public class ServiceLocationMap : Map
    {
        public ObservableCollection<UnitModel> MapPageModel
        {
            get { return (ObservableCollection<UnitModel>)GetValue(MapPageModelsProperty); }
            set { SetValue(MapPageModelsProperty, value); }
        }
        /// <summary>
        /// Registered as "MapPageModel" with a null default and one-way binding, so the property
        /// reads null until a value is bound or set.
        /// </summary>
        public static BindableProperty MapPageModelsProperty = BindableProperty.Create("MapPageModel", typeof(ObservableCollection<UnitModel>), typeof(ServiceLocationMap), null, BindingMode.OneWay, null);
    }
}
