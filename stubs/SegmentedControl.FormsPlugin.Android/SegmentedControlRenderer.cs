// Stand-in for SegmentedControl.FormsPlugin's Android assembly, which is not served here: the renderer base the app derives from, and Init.
using Android.Content;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace SegmentedControl.FormsPlugin.Android
{
    // The segments live in a row (LinearLayout) as the plugin's radio group does.
    public class SegmentedControlRenderer : ViewRenderer<SegmentedControl.FormsPlugin.Abstractions.SegmentedControl, LinearLayout>
    {
        public SegmentedControlRenderer(Context context) : base(context)
        {
        }

        // The segmented control stand-in is made of Forms buttons, so nothing is registered for it.
        public static void Init()
        {
        }

        protected override LinearLayout CreateNativeControl() => new LinearLayout(Context);
    }
}
