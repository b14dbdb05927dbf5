/*
 * Android renderer for MaterialFrame. Each time a new element is attached, it sets the native view
 * group's background to the app's white_radius drawable resource.
 */
using Android.Content;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(ZenleFen.Views.MaterialFrame), typeof(ZenleFen.Android.MaterialFrameRenderer))]
namespace ZenleFen.Android
{
    public class MaterialFrameRenderer : FrameRenderer
    {
        public MaterialFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            // Skipped when the element is detached and NewElement is null, so the background is
            // left as it was.
            if (e.NewElement != null) ViewGroup.SetBackgroundResource(Resource.Drawable.white_radius);

        }
    }
}
