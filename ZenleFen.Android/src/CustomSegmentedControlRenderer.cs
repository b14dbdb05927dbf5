/*
 * Subclasses the Android renderer from the segmented-control plugin and only passes the context on
 * to its base constructor.
 */
using Android.Content;
using SegmentedControl.FormsPlugin.Android;

namespace ZenleFen.Android
{
    public class CustomSegmentedControlRenderer : SegmentedControlRenderer
    {
        public CustomSegmentedControlRenderer(Context context) : base(context)
        {
        }
    }
}
