/*
 * Android renderer for CustomLabel. It keeps a typed reference to the label the first time one is
 * attached and gives the native text view a slightly larger line spacing whenever the control
 * exists.
 */
using Android.Content;
using Android.Text;
using Java.Lang;
using ZenleFen.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using _Android = Android;
using String = System.String;

[assembly: ExportRenderer(typeof(ZenleFen.Views.CustomLabel), typeof(CustomLabelRenderer))]
namespace ZenleFen.Android
{
    public class CustomLabelRenderer : LabelRenderer
    {
        public CustomLabelRenderer(Context context) : base(context)
        {
        }

        protected ZenleFen.Views.CustomLabel customLabel { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // The label is captured only on first attach, when there is no previous element; if
            // the element is later swapped, the reference stored earlier stays.
            if (e.OldElement == null)
                customLabel = (ZenleFen.Views.CustomLabel)this.Element;


            if (Control != null)
            {
                double lineheight = 1.1;

                // SetLineSpacing(add, multiplier) adds one extra pixel and then scales by 1.1; the
                // spacing rule is applied to the native view before the layout is refreshed on the
                // next line.
                Control.SetLineSpacing(1, (float)lineheight);
                UpdateLayout();
            }

        }
    }
}
