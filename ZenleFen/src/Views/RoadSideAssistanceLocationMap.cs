using System.Collections.ObjectModel;
using ZenleFen.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ZenleFen.Views
{
    /// <summary>
    /// Map showing the breakdown position; the renderer draws the first coordinate of MapPageModel
    /// and IsScroll switches the map's gestures on or off.
    /// </summary>
    public class RoadSideAssistanceLocationMap : Map
    {
        public ObservableCollection<MapCoordinates> MapPageModel
        {
            get { return (ObservableCollection<MapCoordinates>)GetValue(MapPageModelsProperty); }
            set { SetValue(MapPageModelsProperty, value); }
        }
        public static BindableProperty MapPageModelsProperty = BindableProperty.Create("MapPageModel", typeof(ObservableCollection<MapCoordinates>), typeof(RoadSideAssistanceLocationMap), null, BindingMode.OneWay, null);

        public bool IsScroll { get; set; }
    }
}
