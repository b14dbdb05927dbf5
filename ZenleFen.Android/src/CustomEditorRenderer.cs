/*
 * Android renderer for the CustomEditor view. Once the native control exists, it replaces the
 * background with a transparent shape that has a black outline and rounded corners. It also turns
 * off suggestions, loads a font from the app assets, sets a 15 dip text size and shows a Next
 * action on the keyboard. When the view asks for rounded corners, it swaps in a border with a
 * larger radius.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using ZenleFen.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using _Android = Android;

[assembly: ExportRenderer(typeof(ZenleFen.Views.CustomEditor), typeof(CustomEditorRenderer))]
namespace ZenleFen.Android
{
    public class CustomEditorRenderer : EditorRenderer
    {
        public CustomEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            var entry = this.Element as ZenleFen.Views.CustomEditor;
            if (Control != null)
            {

                var shape = new GradientDrawable();
                shape.SetCornerRadius(5);
                shape.SetStroke(2, Color.Black.ToAndroid());
                shape.SetColor((int)_Android.Graphics.Color.Transparent);
                Control.SetBackground(shape);
                Control.SetRawInputType(InputTypes.TextFlagNoSuggestions);

                Control.Typeface = _Android.Graphics.Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, "HelveticaNeueLTStd-Cn.otf");
                Control.SetTextSize(_Android.Util.ComplexUnitType.Dip, 15);
                Control.ImeOptions = _Android.Views.InputMethods.ImeAction.Next;

                // ApplyBorder runs after the default styling and replaces that background, so
                // editors with rounded corners end up with a radius-10 outline instead of the
                // radius-5 transparent shape.
                if (entry.HasRoundedCorner)
                {
                    ApplyBorder();
                }

            }
        }

        /// <summary>
        /// Builds a new shape with a 2-pixel black stroke rather than changing the first one, and
        /// sets no fill colour on it.
        /// </summary>
        private void ApplyBorder()
        {

            var shape = new GradientDrawable();
            shape.SetCornerRadius(10);
            shape.SetStroke(2, Color.Black.ToAndroid());
            Control.Background = shape;

        }

    }
}
