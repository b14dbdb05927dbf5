// Stand-in for Android.Widget and Android.Text in Mono.Android (Android is the host, absent here): text and image views that keep their settings, toasts.
using System;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    // A toast is shown as one line on the host's output.
    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(Context context, string text) { this.text = text; View = new TextView(context) { Text = text }; }
        /// <summary>
        /// The duration is ignored here, whereas Android shows the toast for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text);
        public virtual View View { get; set; }
        public virtual void Show() => Console.WriteLine("toast: " + text);
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public int ImageResource { get; private set; }
        public virtual void SetImageResource(int resId) => ImageResource = resId;
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        /// <summary>
        /// Write-only here, and it keeps only the characters and drops any spans.
        /// </summary>
        public Android.Text.ISpanned TextFormatted { set => Text = value?.ToString(); }
        public virtual GravityFlags Gravity { get; set; }
        public virtual ITransformationMethod TransformationMethod { get; set; }
        public virtual ImeAction ImeOptions { get; set; }
        public string ImeActionLabel { get; private set; }
        public InputTypes InputType { get; private set; }
        public virtual PaintFlags PaintFlags { get; set; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        public virtual Typeface Typeface { get; set; }
        public ColorStateList HintTextColors { get; private set; }
        public float TextSize { get; private set; }
        public float LineSpacingExtra { get; private set; }
        public float LineSpacingMultiplier { get; private set; } = 1;
        public int MaxLines { get; private set; } = int.MaxValue;

        public event EventHandler<EditorActionEventArgs> EditorAction;
        // What pressing the keyboard's action key does: raises EditorAction.
        public void OnEditorAction(ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(actionCode));

        public virtual void SetHintTextColor(ColorStateList colors) => HintTextColors = colors;
        public virtual void SetLineSpacing(float add, float mult) { LineSpacingExtra = add; LineSpacingMultiplier = mult; }
        public virtual void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public virtual void SetRawInputType(InputTypes type) => InputType = type;
        public virtual void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
        public void SetImeActionLabel(string label, ImeAction actionId) { ImeActionLabel = label; ImeOptions = actionId; }
        // Text sizes are kept in pixels, as Android does.
        public virtual void SetTextSize(ComplexUnitType unit, float size) => TextSize = unit == ComplexUnitType.Px ? size : size * Resources.DisplayMetrics.Density;
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId) { ActionId = actionId; }
            public ImeAction ActionId { get; }
            public bool Handled { get; set; } = true;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassPhone = 3,
        TextVariationEmailAddress = 0x20,
        TextFlagNoSuggestions = 0x80000,
    }

    public interface ISpanned
    {
    }

    public class Html : Java.Lang.Object
    {
        // The styled text's characters: the markup's text without its tags.
        public static ISpanned FromHtml(string source) => new Spanned(WebUtility.HtmlDecode(Regex.Replace(source, "<[^>]*>", "")));

        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string text;
            public Spanned(string text) { this.text = text; }
            public override string ToString() => text;
        }
    }

    public class TextUtils : Java.Lang.Object
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            public static TruncateAt End { get; } = new TruncateAt();
        }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod : Android.Runtime.IJavaObject
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }

    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
}
