using Android.Gms.Maps.Model;

namespace ZenleFen.Android.Renderers
{
    /// <summary>
    /// The marker icons of the map renderers. A pin's image state names its drawable; a pin whose
    /// state names none gets the standard orange marker.
    /// </summary>
    public class AndroidMapIcons
    {
        public BitmapDescriptor GetMapIcon(string imageState)
        {
            var context = global::Android.App.Application.Context;
            var drawable = context.Resources.GetIdentifier(imageState, "drawable", context.PackageName);
            return BitmapDescriptorFactory.FromResource(drawable != 0 ? drawable : Resource.Drawable.marker_icon_primary_orange_medium);
        }
    }
}
