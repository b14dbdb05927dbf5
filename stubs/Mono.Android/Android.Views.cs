// Stand-in for Android.Views in Mono.Android (Android is the host, absent here): views that keep what is set on them, and layout inflation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        CenterVertical = 16,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Always copies the fixed DisplayMetrics defaults, whereas Android reports the actual
        /// display.
        /// </summary>
        public virtual void GetMetrics(DisplayMetrics outMetrics)
        {
            var screen = new DisplayMetrics();
            outMetrics.WidthPixels = screen.WidthPixels;
            outMetrics.HeightPixels = screen.HeightPixels;
            outMetrics.Density = screen.Density;
            outMetrics.DensityDpi = screen.DensityDpi;
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context) { DecorView = new FrameLayoutView(context); }
        public virtual View DecorView { get; }
        sealed class FrameLayoutView : ViewGroup { public FrameLayoutView(Context c) : base(c) { } }
    }

    public class MotionEvent : Java.Lang.Object
    {
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public IViewParent Parent { get; internal set; }
        /// <summary>
        /// Always null here, whereas Android gives the window's token once the view is attached.
        /// </summary>
        public IBinder WindowToken => null;
        public virtual Resources Resources => Context?.Resources ?? new Resources();
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Focusable { get; set; } = true;
        public virtual string ContentDescription { get; set; }
        public virtual Drawable Background { get; set; }
        public int BackgroundResource { get; private set; }
        public virtual int PaddingLeft { get; private set; }
        public virtual int PaddingTop { get; private set; }
        public virtual int PaddingRight { get; private set; }
        public virtual int PaddingBottom { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public event EventHandler Click;
        // What a tap on the view does: raises Click.
        public virtual bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }

        public virtual void SetBackground(Drawable background) => Background = background;
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) => BackgroundResource = resid;
        public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

        /// <summary>
        /// Here the raw measure specs are stored as the measured sizes, whereas Android decodes
        /// each spec's mode and size and runs OnMeasure.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { MeasuredWidth = widthMeasureSpec; MeasuredHeight = heightMeasureSpec; }
        public void Layout(int l, int t, int r, int b) { }
        public virtual void BuildDrawingCache() { }
        public virtual void Draw(Canvas canvas) { }

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
    }

    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        /// <summary>
        /// There is no check for an existing parent here, whereas Android throws
        /// IllegalStateException when the child already has one.
        /// </summary>
        public virtual void AddView(View child) { children.Add(child); child.Parent = this; }
        public virtual void RemoveView(View view) { children.Remove(view); view.Parent = null; }
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => (Parent as IViewParent)?.RequestDisallowInterceptTouchEvent(disallowIntercept);

        internal override View FindViewTraversal(int id) => base.FindViewTraversal(id) ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    // Builds views from the app's layout files. The layouts ride in the app assembly as embedded
    // resources named ".../layout/<Name>.xml"; ids are the app's Resource.Layout and Resource.Id constants.
    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        /// <summary>
        /// Here the inflated view is returned even when root is given, whereas Android then returns
        /// root; a missing layout throws InvalidOperationException here instead of
        /// Resources.NotFoundException.
        /// </summary>
        public virtual View Inflate(int resource, ViewGroup root)
        {
            var (assembly, resourceClass, name) = Resources.Find("Layout", f => (int)f.GetValue(null) == resource)
                ?? throw new InvalidOperationException($"no layout 0x{resource:x8}");
            var file = assembly.GetManifestResourceNames().FirstOrDefault(n => n.Replace('\\', '/').EndsWith("layout/" + name + ".xml", StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"layout {name} is not in {assembly.GetName().Name}");
            using (var stream = assembly.GetManifestResourceStream(file))
            {
                var view = Build(XDocument.Load(stream).Root, resourceClass);
                root?.AddView(view);
                return view;
            }
        }

        /// <summary>
        /// Here any unknown tag becomes a FrameLayout and only id, text and contentDescription are
        /// read, whereas Android instantiates the named class and applies every attribute.
        /// </summary>
        View Build(XElement element, Type resourceClass)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            View view;
            switch (element.Name.LocalName)
            {
                case "TextView": view = new Android.Widget.TextView(context) { Text = (string)element.Attribute(android + "text") }; break;
                case "ImageView": view = new Android.Widget.ImageView(context); break;
                case "LinearLayout": view = new Android.Widget.LinearLayout(context); break;
                default: view = new Android.Widget.FrameLayout(context); break;
            }
            view.ContentDescription = (string)element.Attribute(android + "contentDescription");
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = (int)resourceClass.GetNestedType("Id").GetField(id.Substring(id.IndexOf('/') + 1)).GetValue(null);
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child, resourceClass));
            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    public enum ImeAction
    {
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }

    // The host shows no soft keyboard, so there is never one to hide.
    public class InputMethodManager : Java.Lang.Object
    {
        public static InputMethodManager FromContext(Context context) => new InputMethodManager();
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
