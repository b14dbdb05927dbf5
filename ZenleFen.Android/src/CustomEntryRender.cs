/*
 * Android renderer for the CustomEntry view that styles the native text field when the element
 * attaches and again on every property change. On attach it sets password masking, the keyboard
 * action and its label, a transparent background with an optional coloured stroke, padding, font
 * size and input type from the entry's properties. It also wires the keyboard action key to drop
 * focus and raise Completed. On each property change it repeats most of that styling with a new
 * drawable, including switching between masked and plain text. Exceptions in either path are
 * caught and only their message is kept, so a failure leaves the control partly styled.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Method;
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

[assembly: ExportRenderer(typeof(ZenleFen.Views.CustomEntry), typeof(CustomEntryRender))]
namespace ZenleFen.Android
{
    public class CustomEntryRender : EntryRenderer
    {
        public CustomEntryRender(Context context) : base(context)
        {
        }

        /// <summary>
        /// Runs on attach and on detach; it reads the new element when there is one and otherwise
        /// the outgoing one, so the styling works on whichever CustomEntry is involved.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // BaseEntry is null when the element isn't a CustomEntry, and that skips the
            // keyboard-action wiring below.
            var BaseEntry = Element as ZenleFen.Views.CustomEntry;

            try
            {
                ZenleFen.Views.CustomEntry customentry;
                if (e.NewElement != null)
                {
                    customentry = Element as ZenleFen.Views.CustomEntry;
                }
                else
                {
                    customentry = e.OldElement as ZenleFen.Views.CustomEntry;
                }
                // IsCustomPassword forces masking with the password transformation, whatever the
                // base IsPassword setting is.
                if (customentry.IsCustomPassword)
                {
                    Control.TransformationMethod = PasswordTransformationMethod.Instance;
                }


                if (Control != null && BaseEntry != null)
                {
                    setReturnType(BaseEntry);
                    // Handles the soft keyboard's action key; the entry's Completed event is
                    // raised on every press.
                    Control.EditorAction += (s, args) =>
                    {
                        // Next keeps focus on the entry, while any other return type drops focus
                        // before Completed is raised.
                        if (BaseEntry?.returnType != ZenleFen.Views.ReturnType.Next)
                            BaseEntry?.Unfocus();

                        BaseEntry?.InvokeCompleted();
                    };
                }
                if (Control != null)
                {
                    var shape = new GradientDrawable();
                    shape.SetColor((int)_Android.Graphics.Color.Transparent);
                    // A stroke is drawn only when a border colour string is given; a string that
                    // ParseColor can't parse throws into the catch below, and the rest of the
                    // styling is not applied.
                    if (customentry.BorderColors != null)
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor(customentry?.BorderColors));
                    }

                    Control.SetBackground(shape);
                    Control.Gravity = _Android.Views.GravityFlags.CenterVertical;
                    // Sets fixed 30-pixel horizontal padding and zero vertical padding, replacing
                    // whatever the base renderer set.
                    Control.SetPadding(30, 0, 30, 0);
                   
                    // A font size of 0 keeps the control's current text size; any other value is
                    // applied in dip.
                    if (customentry?.CustomFontSize != null)
                        if(customentry?.CustomFontSize != 0)
                        {
                            Control.SetTextSize(_Android.Util.ComplexUnitType.Dip, customentry.CustomFontSize);
                        }

                    // Phone takes precedence over numeric and email, and IsNumeric leaves the
                    // input type unchanged.
                    if (customentry?.IsPhoneNumber == true)
                    {
                        Control.SetRawInputType(_Android.Text.InputTypes.ClassPhone);
                    }
                    else if (customentry?.IsNumeric == true)
                    {
                    }
                    else if (customentry?.IsEmail == true)
                    {
                        Control.SetRawInputType(_Android.Text.InputTypes.TextVariationEmailAddress);
                    }

                    // Checks the border colour again: each of the four listed values sets the same
                    // 2-pixel stroke again, while any other value, or null, ends in a 0-width
                    // transparent stroke. For example, "#123456" is first stroked at width 2 above
                    // and is then reset to width 0 by the final else.
                    if (customentry.BorderColors != null && customentry.BorderColors == "#CE1126")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#CE1126"));
                    }
                    else if (customentry.BorderColors != null && customentry.BorderColors == "#6C6C6C")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#6C6C6C"));
                    }
                    else if (customentry.BorderColors != null && customentry.BorderColors == "#FFFFFF")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#FFFFFF"));
                    }
                    else if (customentry.BorderColors != null && customentry.BorderColors == "#000000")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#000000"));
                    }
                    else
                    {
                        shape.SetStroke(0, _Android.Graphics.Color.Transparent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any styling failure stops here; the message is read into a local and nothing
                // else is done with it.
                var message = ex.Message;
            }

            // Maps the entry's return type to the IME action and to the label shown on the action
            // key; values not listed fall back to Done.
            void setReturnType(ZenleFen.Views.CustomEntry entry)
            {
                switch (entry.returnType)
                {
                    case ZenleFen.Views.ReturnType.Go:
                        Control.ImeOptions = _Android.Views.InputMethods.ImeAction.Go;
                        Control.SetImeActionLabel("Go", _Android.Views.InputMethods.ImeAction.Go);
                        break;
                    case ZenleFen.Views.ReturnType.Next:
                        Control.ImeOptions = _Android.Views.InputMethods.ImeAction.Next;
                        Control.SetImeActionLabel("Next", _Android.Views.InputMethods.ImeAction.Next);
                        break;
                    case ZenleFen.Views.ReturnType.Send:
                        Control.ImeOptions = _Android.Views.InputMethods.ImeAction.Send;
                        Control.SetImeActionLabel("Send", _Android.Views.InputMethods.ImeAction.Send);
                        break;
                    case ZenleFen.Views.ReturnType.Search:
                        Control.ImeOptions = _Android.Views.InputMethods.ImeAction.Search;
                        Control.SetImeActionLabel("Search", _Android.Views.InputMethods.ImeAction.Search);
                        break;
                    default:
                        Control.ImeOptions = _Android.Views.InputMethods.ImeAction.Done;
                        Control.SetImeActionLabel("Done", _Android.Views.InputMethods.ImeAction.Done);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs for every bindable property change on the element and rebuilds the background and
        /// input settings each time.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            try
            {

                // A hard cast: a sender that isn't a CustomEntry throws InvalidCastException,
                // which the catch below absorbs.
                ZenleFen.Views.CustomEntry customentry = ((ZenleFen.Views.CustomEntry)sender);
                if (customentry.IsCustomPassword)
                {
                    Control.TransformationMethod = PasswordTransformationMethod.Instance;
                }
                else if (!customentry.IsPassword)
                {
                    Control.TransformationMethod = HideReturnsTransformationMethod.Instance;
                }

                if (Control != null)
                {
                    var shape = new GradientDrawable();
                    shape.SetColor((int)_Android.Graphics.Color.Transparent);
                    // The stroke is parsed from BorderColors with no check first; a value
                    // ParseColor rejects throws into the catch and skips the rest of this update.
                    shape.SetStroke(2, _Android.Graphics.Color.ParseColor(customentry.BorderColors));

                    Control.SetBackground(shape);
                    Control.Gravity = _Android.Views.GravityFlags.CenterVertical;
                    // Only the left padding is forced to 30; the other sides keep their current
                    // values.
                    Control.SetPadding(30, Control.PaddingTop, Control.PaddingRight, Control.PaddingBottom);
                    // A size of exactly 0 keeps the current text size; any other value is applied
                    // in dip.
                    if (customentry?.CustomFontSize != 0.0)
                        Control.SetTextSize(_Android.Util.ComplexUnitType.Dip, customentry.CustomFontSize);

                    if (customentry?.IsPhoneNumber == true)
                    {
                        Control.SetRawInputType(_Android.Text.InputTypes.ClassPhone);
                    }
                    else if (customentry?.IsNumeric == true)
                    {
                    }
                    else if (customentry?.IsEmail == true)
                    {
                        Control.SetRawInputType(_Android.Text.InputTypes.TextVariationEmailAddress);
                    }
                    else if ((customentry as Entry).IsPassword == true)
                    {
                        Control.SetPadding(30, Control.PaddingTop, Control.PaddingRight, Control.PaddingBottom);
                    }

                    // There is no final else here, so a colour that isn't listed keeps the stroke
                    // parsed above.
                    if (customentry.BorderColors != null && customentry.BorderColors == "#CE1126")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#CE1126"));
                    }
                    else if (customentry.BorderColors != null && customentry.BorderColors == "#6C6C6C")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#6C6C6C"));
                    }
                    else if (customentry.BorderColors != null && customentry.BorderColors == "#FFFFFF")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#FFFFFF"));
                    }
                    else if (customentry.BorderColors != null && customentry.BorderColors == "#000000")
                    {
                        shape.SetStroke(2, _Android.Graphics.Color.ParseColor("#000000"));
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }


        }

    }
}
