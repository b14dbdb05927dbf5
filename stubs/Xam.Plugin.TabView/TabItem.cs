// Stand-in for Xam.Plugin.TabView's TabItem (package not served here): one tab, its header and its content.
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    /// <summary>
    /// Bindable header text, icon, text colour and content of one tab, plus IsCurrent, which
    /// TabViewControl sets for every tab each time it redraws its headers.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class TabItem : BindableObject
    {
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabItem));

        public static readonly BindableProperty HeaderIconProperty =
            BindableProperty.Create(nameof(HeaderIcon), typeof(ImageSource), typeof(TabItem));

        public static readonly BindableProperty HeaderTextColorProperty =
            BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(TabItem), Color.Default);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(TabItem));

        public static readonly BindableProperty IsCurrentProperty =
            BindableProperty.Create(nameof(IsCurrent), typeof(bool), typeof(TabItem), false);

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public ImageSource HeaderIcon
        {
            get => (ImageSource)GetValue(HeaderIconProperty);
            set => SetValue(HeaderIconProperty, value);
        }

        public Color HeaderTextColor
        {
            get => (Color)GetValue(HeaderTextColorProperty);
            set => SetValue(HeaderTextColorProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        /// <summary>True for the tab on show.</summary>
        public bool IsCurrent
        {
            get => (bool)GetValue(IsCurrentProperty);
            set => SetValue(IsCurrentProperty, value);
        }
    }
}
