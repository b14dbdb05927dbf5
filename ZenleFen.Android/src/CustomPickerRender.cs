/*
 * Android renderer for CustomPicker. On attach, the native picker field gets a transparent
 * background with a stroke taken from BorderColors, or no stroke when that is absent. It also gets
 * black hint text, 30-pixel left padding, a text size of 13 or 15 dip, and it can't take focus.
 * When an image name is given, the background is replaced by a layered drawable: a gray stroked
 * outline under the named image, scaled to 50 by 50 and aligned to the right. Failures are caught
 * and only their message is kept.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using ZenleFen.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using _Android = Android;

[assembly: ExportRenderer(typeof(ZenleFen.Views.CustomPicker), typeof(CustomPickerRender))]
namespace ZenleFen.Android
{
    public class CustomPickerRender : PickerRenderer
    {

        public CustomPickerRender(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            try
            {
                ZenleFen.Views.CustomPicker customPicker;
                // Uses the new element when attaching and the outgoing one otherwise; the as-cast
                // yields null for other picker types, which skips the custom styling.
                if (e.NewElement != null)
                {
                    customPicker = Element as ZenleFen.Views.CustomPicker;
                }
                else
                {
                    customPicker = e.OldElement as ZenleFen.Views.CustomPicker;
                }
                if (Control != null)
                {

                    var shape = new GradientDrawable();
                    shape.SetColor((int)_Android.Graphics.Color.Transparent);
                    // A default gray 2-pixel stroke, replaced below once the CustomPicker is
                    // known.
                    shape.SetStroke(2, _Android.Graphics.Color.Gray);

                    Control.SetBackground(shape);
                    Control.SetRawInputType(_Android.Text.InputTypes.TextFlagNoSuggestions);
                    Control.SetHintTextColor(_Android.Content.Res.ColorStateList.ValueOf(_Android.Graphics.Color.Black));
                    Control.SetPadding(30, Control.PaddingTop, Control.PaddingRight, Control.PaddingBottom);
                    if (customPicker != null)
                    {
                        if (customPicker.BorderColors != null)
                        {
                            shape.SetStroke(2, _Android.Graphics.Color.ParseColor(customPicker.BorderColors));
                        }
                        else
                        {
                            shape.SetStroke(0, _Android.Graphics.Color.Transparent);
                        }
                        // IsFromLogFuelDetails selects 13 dip; every other picker gets 15 dip.
                        Control.SetTextSize(_Android.Util.ComplexUnitType.Dip, customPicker.IsFromLogFuelDetails ? 13 : 15);
                        Control.Focusable = false;
                        if (!string.IsNullOrEmpty(customPicker.Image))
                        {
                            // Replaces the outline shape set above, so pickers with an image show
                            // the layered outline and icon instead.
                            Control.Background = AddPickerStyles(customPicker.Image);
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                var message = ex.Message;
            }
            
        }

        /// <summary>
        /// Stacks two layers: layer 0 is a gray shape with stroke only, and layer 1 is the icon
        /// from GetDrawable aligned to the right.
        /// </summary>
        public LayerDrawable AddPickerStyles(string imagePath)
        {
            var gd = new ShapeDrawable(); //Create a new ShaperDrawable for customization
            gd.Paint.Color = _Android.Graphics.Color.Gray;
            gd.SetPadding(30, 0, 30, 0); //Set Padding on all 4 sides so arrow Icon doesn't touch border
            gd.Paint.SetStyle(_Android.Graphics.Paint.Style.Stroke); //Make it just a border with no filling

            //Set your icon to Right Drawable
            Drawable[] layers = { gd, GetDrawable(imagePath) };
            LayerDrawable layerDrawable = new LayerDrawable(layers);
            // Zero insets make the outline layer fill the whole bounds of the layered drawable.
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);

            return layerDrawable;
        }

        private BitmapDrawable GetDrawable(string imagePath)
        {
            //Get your Image file as Bitmap
            //Resize it according to your need, note that a drawable need to be created in order to get gravity
            Drawable d = ResourceManager.GetDrawable(Context, imagePath);
            // The cast needs the resource to be a bitmap drawable; any other kind throws, and the
            // caller's catch absorbs it when this is reached from OnElementChanged.
            var bitmap = ((BitmapDrawable)d).Bitmap;
            // Scales to a fixed 50 by 50 pixels with filtering, so a 100 by 40 source is stretched
            // to a square.
            var dr = new BitmapDrawable(Resources, Bitmap.CreateScaledBitmap(bitmap, 50, 50, true));
            // Right gravity keeps the icon at its scaled size, pinned to the right edge rather
            // than stretched across the layer.
            dr.Gravity = GravityFlags.Right;

            return dr;
        }

}
}
