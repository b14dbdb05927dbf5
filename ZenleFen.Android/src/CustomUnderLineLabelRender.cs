/*
 * Android renderer that shows a CustomUnderLineLabel with one underlined run of characters. When
 * ShallUnderLine is set, it splits the text into three parts: a prefix up to StartIndex, a middle
 * of computed length, and the rest. It wraps them in HTML with the middle inside <u> and passes
 * the result to the TextView through Html.FromHtml. OnElementChanged and OnElementPropertyChanged
 * repeat the same build, and the element field set by OnElementChanged is what later property
 * changes read. ShallMoveTop picks between a wrap-content paragraph layout and a match-parent,
 * vertically centred table layout. Exceptions are caught, so a failed build leaves the previous
 * text showing.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using _Android = Android;
using Xamarin.Forms.Internals;
using ZenleFen.Utils;
using Android.OS;
using Android.Net;
using Android.Util;
using FFImageLoading.Forms.Platform;
using Java.Util;
using ZenleFen.Android;
using Android.Text;

[assembly: ExportRenderer(typeof(ZenleFen.Views.CustomUnderLineLabel), typeof(CustomUnderLineLabelRender))]
namespace ZenleFen.Android
{
    public class CustomUnderLineLabelRender : LabelRenderer
    {
        /// <summary>
        /// Holds the label as a CustomUnderLineLabel, or null when the Forms element is some other
        /// type; OnElementPropertyChanged checks it for null before building.
        /// </summary>
        ZenleFen.Views.CustomUnderLineLabel element;

        /// <summary>
        /// Passes the Android context to LabelRenderer; the renderer keeps no other state.
        /// </summary>
        public CustomUnderLineLabelRender(Context context) : base(context)
        {
        }

        /// <summary>
        /// Rebuilds the text as HTML with one underlined span chosen by StartIndex, EndIndex and
        /// NoOfChar.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            element = Element as ZenleFen.Views.CustomUnderLineLabel;

            // While detaching, NewElement is null, so the field falls back to the departing
            // OldElement instead of being left null.
            if (e.NewElement != null)
            {
                element = Element as ZenleFen.Views.CustomUnderLineLabel;
            }
            else
            {
                element = e.OldElement as ZenleFen.Views.CustomUnderLineLabel;
            }

            // Control is the native view created by base.OnElementChanged; if it is absent there
            // is nothing to format.
            if (Control != null)
            {
                try
                {
                    // A null element makes this line throw, and the catch below absorbs it.
                    if (element.ShallUnderLine)
                    {
                        int count = 0;
                        var textView = Control as _Android.Widget.TextView;
                        var text = element.Text;
                        // Count rules: both zero underlines the whole text from StartIndex;
                        // NoOfChar wins when set; otherwise EndIndex minus StartIndex. Example:
                        // StartIndex 2, EndIndex 6, NoOfChar 0 gives count 4.
                        if (element.NoOfChar == 0 && element.EndIndex == 0)
                        {
                            // With null text the count stays 0, and the Text check further down
                            // skips the rebuild.
                            if (text != null)
                                count = text.Length;
                        }
                        else if (element.EndIndex != 0 && element.NoOfChar != 0)
                        {
                            count = element.NoOfChar;
                        }
                        else if (element.EndIndex == 0)
                        {
                            count = element.NoOfChar;
                        }
                        else if (element.NoOfChar == 0)
                        {
                            // An EndIndex below StartIndex gives a negative count, which makes the
                            // Substring call below throw into the catch.
                            count = (element.EndIndex - element.StartIndex);
                        }
                        else
                        {
                            count = text.Length;
                        }
                        // With null Text nothing is written, so the TextView keeps whatever the
                        // base renderer set.
                        if (element.Text != null)
                        {
                            // Substring throws if StartIndex plus count exceeds the length; the
                            // catch below then leaves the label unchanged.
                            string beforeUnderlining = element.Text.Substring(0, element.StartIndex);
                            // Only a prefix that is exactly one "<" gets escaped so FromHtml does
                            // not read it as a tag; other text is inserted raw.
                            if (beforeUnderlining == "<")
                            {
                                beforeUnderlining = "&lt;";
                            }
                            // Example: Text "Hello World", StartIndex 6, count 5 gives prefix
                            // "Hello ", this part "World", and a text2 of length 11 - 11 = 0, an
                            // empty string.
                            string text1 = element.Text.Substring(element.StartIndex, count);
                            string text2 = element.Text.Substring(element.StartIndex + count, element.Text.Length - (element.StartIndex + count));
                            var finControl = "";

                            if (element.ShallMoveTop)
                            {
                                finControl = "<center><p valign=\"center\">" + beforeUnderlining + "<u>" + text1 + "</u>" + text2 + "</p></center>";
                                // -2 is wrap content; the other branch uses -1, match parent,
                                // filling the parent and centring vertically.
                                textView.LayoutParameters = new ViewGroup.LayoutParams(width: -2, height: -2);
                                // Left gravity only; the label is sized to its content, so no
                                // vertical centring is needed.
                                textView.Gravity = GravityFlags.Left;
                            }
                            else
                            {
                                finControl = "<table><tr><td>" + beforeUnderlining + "<u>" + text1 + "</u>" + text2 + "</td></tr></table>";
                                textView.LayoutParameters = new ViewGroup.LayoutParams(width: -1, height: -1);

                                // The label fills its parent, so CenterVertical is what keeps the
                                // line in the middle of the available height.
                                textView.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                            }
                            // FromHtml turns the markup into styled spans, with <u> becoming an
                            // underline, replacing any plain text set before.
                            textView.TextFormatted = _Android.Text.Html.FromHtml(finControl);
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    // Failures such as out-of-range indexes or a null element end here, so the
                    // label is left as it was.
                    var message = ex.Message;
                }
            }
        }

        /// <summary>
        /// Repeats the same underline build on every property change, using the element captured
        /// when the renderer was attached.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base runs first so any stock update, such as a new Text, is applied before the
            // underline build overwrites TextFormatted.
            base.OnElementPropertyChanged(sender, e);
            // element comes from OnElementChanged, not from sender; it stays null for labels of
            // another type.
            if (element != null && Control != null)
            {
                try
                {
                    // This runs on every property change, even unrelated ones, so layout
                    // parameters and gravity are reset each time.
                    if (element.ShallUnderLine)
                    {
                        int count = 0;

                        var textView = Control as _Android.Widget.TextView;
                        var text = element.Text;

                        // Same count rules as in OnElementChanged, applied to the current property
                        // values.
                        if (element.NoOfChar == 0 && element.EndIndex == 0)
                        {
                            if (text != null)
                                count = text.Length;
                        }
                        else if (element.EndIndex != 0 && element.NoOfChar != 0)
                        {
                            count = element.NoOfChar;
                        }
                        else if (element.EndIndex == 0)
                        {
                            count = element.NoOfChar;
                        }
                        else if (element.NoOfChar == 0)
                        {
                            count = (element.EndIndex - element.StartIndex);
                        }
                        else
                        {
                            count = text.Length;
                        }

                        // Slices are taken from element.Text, while the count above may have used
                        // the same value read into text.
                        if (element.Text != null)
                        {
                            string beforeUnderlining = element.Text.Substring(0, element.StartIndex);
                            if (beforeUnderlining == "<")
                            {
                                beforeUnderlining = "&lt;";
                            }
                            string text1 = element.Text.Substring(element.StartIndex, count);
                            string text2 = element.Text.Substring(element.StartIndex + count, element.Text.Length - (element.StartIndex + count));
                            var finControl = "";

                            // Same layout choice as in OnElementChanged; the two methods must stay
                            // in step or the label changes look after its first property change.
                            if (element.ShallMoveTop)
                            {
                                finControl = "<center><p valign=\"center\">" + beforeUnderlining + "<u>" + text1 + "</u>" + text2 + "</p></center>";
                                textView.LayoutParameters = new ViewGroup.LayoutParams(width: -2, height: -2);

                                textView.Gravity = GravityFlags.Left;
                            }
                            else
                            {
                                finControl = "<table><tr><td>" + beforeUnderlining + "<u>" + text1 + "</u>" + text2 + "</td></tr></table>";

                                textView.LayoutParameters = new ViewGroup.LayoutParams(width: -1, height: -1);
                                textView.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                            }
                            // Reapplying here keeps the underline in place after Forms updates the
                            // native text.
                            textView.TextFormatted = _Android.Text.Html.FromHtml(finControl);
                        }

                    }


                }
                catch (System.Exception ex)
                {
                    // An index error from new property values ends here, leaving the previous
                    // formatted text showing.
                    var message = ex.Message;
                }
            }
        }

    }
}
