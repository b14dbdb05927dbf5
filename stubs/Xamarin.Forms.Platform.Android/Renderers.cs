// Stand-in for Xamarin.Forms' Android renderers, which need Android: each keeps a native stand-in view in step with its Forms element.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;
using AColor = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Entry), typeof(Xamarin.Forms.Platform.Android.EntryRenderer))]
[assembly: ExportRenderer(typeof(Editor), typeof(Xamarin.Forms.Platform.Android.EditorRenderer))]
[assembly: ExportRenderer(typeof(Label), typeof(Xamarin.Forms.Platform.Android.LabelRenderer))]
[assembly: ExportRenderer(typeof(Picker), typeof(Xamarin.Forms.Platform.Android.PickerRenderer))]
[assembly: ExportRenderer(typeof(Frame), typeof(Xamarin.Forms.Platform.Android.FrameRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        // The renderer registered (ExportRenderer) for the element's type, attached to it; null if none is.
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            // When no renderer is registered, this stub returns null, while Xamarin.Forms falls
            // back to a default renderer.
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context);
            renderer?.SetElement(element);
            return renderer;
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        // The renderer the platform made for the element when it came on screen; null if none is registered.
        public static IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        internal static void Render(VisualElement element, Context context)
        {
            if (!renderers.TryGetValue(element, out _))
                renderers.Add(element, CreateRendererWithContext(element, context));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;
        public global::Android.Views.ViewGroup ViewGroup => this;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            // The native view is the control a view renderer made, else the renderer itself.
            if (old == null && element != null)
                Forms.SendViewInitialized(element, ChildCount > 0 ? GetChildAt(0) : this);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        // Layout is the Forms element's; there is no native layout pass here.
        public void UpdateLayout() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null) Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => null;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null)
                    SetNativeControl(control);
            }
            base.OnElementChanged(e);
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    // The text views show the element's text.
    public abstract class TextRenderer<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : TextView
    {
        protected TextRenderer(Context context) : base(context) { }
        protected abstract string ElementText { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null) Control.Text = ElementText;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Any property change of the element rewrites the native text, and typing in the
            // native view is never copied back to the element, while Xamarin.Forms' entry and
            // editor renderers write typed text back to Text.
            if (Control != null) Control.Text = ElementText;
        }
    }

    public class EntryRenderer : TextRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
        protected override string ElementText => Element.Text;
    }

    public class EditorRenderer : TextRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
        protected override string ElementText => Element.Text;
    }

    public class LabelRenderer : TextRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context) { }
        protected override TextView CreateNativeControl() => new TextView(Context);
        protected override string ElementText => Element.Text;
    }

    public class PickerRenderer : TextRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context) { }
        protected override EditText CreateNativeControl() => new EditText(Context);
        /// <summary>
        /// With nothing selected, the title becomes the text itself, while Xamarin.Forms shows the
        /// title as the control's hint and leaves the text empty.
        /// </summary>
        protected override string ElementText => Element.SelectedIndex < 0 ? Element.Title : Element.Items[Element.SelectedIndex];
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        /// <summary>
        /// No native content is made, so nothing is drawn for the frame's background, border,
        /// corner radius or shadow, while Xamarin.Forms draws them.
        /// </summary>
        public FrameRenderer(Context context) : base(context) { }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public static class ResourceManager
    {
        // The app's drawable with that file name (without extension, lower case); null if there is none.
        // The drawables here are shapes, so this is a GradientDrawable.
        public static global::Android.Graphics.Drawables.Drawable GetDrawable(Context context, string name)
        {
            var id = context.Resources.GetIdentifier(System.IO.Path.GetFileNameWithoutExtension(name).ToLowerInvariant(), "drawable", context.PackageName);
            // Any drawable that is found comes back as a new blank GradientDrawable rather than
            // the resource's own shape and colours, while Xamarin.Forms loads the resource itself.
            return id == 0 ? null : new global::Android.Graphics.Drawables.GradientDrawable();
        }
    }
}
