// Stand-in for Xam.Plugin.TabView's TabViewControl (package not served here): a row of header buttons over the content of the current tab.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    /// <summary>
    /// Show rebuilds every header button on each position or tab-list change, and all tab contents
    /// sit in one stack with only the current one visible, so tabs switch by header click,
    /// SelectedTabIndex or SelectNext; the plugin's content is a swipeable carousel instead.
    /// PositionChanging can cancel SetPosition before PositionChanged fires. The header style
    /// properties are plain properties, and a change shows only at the next Show or Paint.
    /// </summary>
    [ContentProperty(nameof(ItemSource))]
    public class TabViewControl : ContentView
    {
        private readonly StackLayout header = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        private readonly StackLayout body = new StackLayout { Spacing = 0 };
        private int position = -1;

        public event PositionChangedEventHandler PositionChanged;

        public event PositionChangingEventHandler PositionChanging;

        public TabViewControl()
        {
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(header);
            layout.Children.Add(body);
            Content = layout;
            ItemSource.CollectionChanged += OnTabsChanged;
        }

        /// <summary>The tabs, in header order.</summary>
        public ObservableCollection<TabItem> ItemSource { get; } = new ObservableCollection<TabItem>();

        /// <summary>Index of the tab on show; -1 when there is none.</summary>
        public int SelectedTabIndex
        {
            get => position;
            set => SetPosition(value);
        }

        public Color HeaderBackgroundColor { get => header.BackgroundColor; set => header.BackgroundColor = value; }

        public Color HeaderSelectionUnderlineColor { get; set; } = Color.Default;

        public Color HeaderTabTextColor { get; set; } = Color.Default;

        [TypeConverter(typeof(FontSizeConverter))]
        public double HeaderTabTextFontSize { get; set; } = 14;

        public string HeaderTabTextFontFamily { get; set; }

        public void AddTab(TabItem tab, int position = 0, bool selectNewPosition = false)
        {
            ItemSource.Insert(position, tab);
            if (selectNewPosition)
                SetPosition(position);
        }

        public void RemoveTab(int position = 0)
        {
            ItemSource.RemoveAt(position);
        }

        public void SelectNext()
        {
            if (position + 1 < ItemSource.Count)
                SetPosition(position + 1);
        }

        /// <summary>Switches to a tab: PositionChanging may cancel, then the tab shows and PositionChanged follows.</summary>
        private void SetPosition(int newPosition)
        {
            if (newPosition == position || newPosition < 0 || newPosition >= ItemSource.Count)
                return;
            var changing = new PositionChangingEventArgs(position, newPosition);
            PositionChanging?.Invoke(this, changing);
            if (changing.Canceled)
                return;
            int oldPosition = position;
            position = newPosition;
            Show();
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(oldPosition, newPosition));
        }

        private void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (TabItem tab in e.OldItems)
                {
                    tab.PropertyChanged -= OnTabPropertyChanged;
                    body.Children.Remove(tab.Content);
                }
            if (e.NewItems != null)
                foreach (TabItem tab in e.NewItems)
                    tab.PropertyChanged += OnTabPropertyChanged;

            // The tab on show stays on show when tabs before it come or go; the first tab shows once there is one.
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex < position)
                position--;
            else if (e.Action == NotifyCollectionChangedAction.Add && position >= 0 && e.NewStartingIndex <= position)
                position++;
            if (position >= ItemSource.Count)
                position = ItemSource.Count - 1;
            if (position < 0 && ItemSource.Count > 0)
                position = 0;
            Show();
        }

        private void OnTabPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != TabItem.IsCurrentProperty.PropertyName)
                Paint();
        }

        private void Show()
        {
            header.Children.Clear();
            for (int i = 0; i < ItemSource.Count; i++)
            {
                var tab = ItemSource[i];
                int index = i;
                tab.IsCurrent = i == position;
                var button = new Button { FontFamily = HeaderTabTextFontFamily, FontSize = HeaderTabTextFontSize, HorizontalOptions = LayoutOptions.FillAndExpand };
                button.SetBinding(Button.TextProperty, new Binding(nameof(TabItem.HeaderText), source: tab));
                button.Clicked += (s, e) => SetPosition(index);
                header.Children.Add(button);
            }
            // Every tab's content stays in the tree (its bindings live on); only the current one shows.
            for (int i = 0; i < ItemSource.Count; i++)
            {
                if (!body.Children.Contains(ItemSource[i].Content))
                    body.Children.Add(ItemSource[i].Content);
                ItemSource[i].Content.IsVisible = i == position;
            }
            Paint();
        }

        private void Paint()
        {
            for (int i = 0; i < header.Children.Count; i++)
            {
                var tab = ItemSource[i];
                var button = (Button)header.Children[i];
                button.TextColor = tab.HeaderTextColor != Color.Default ? tab.HeaderTextColor : HeaderTabTextColor;
                button.ImageSource = tab.HeaderIcon;
                // The selection shows as a 2-wide border around the whole header button, not as an
                // underline under the tab.
                button.BorderColor = HeaderSelectionUnderlineColor;
                button.BorderWidth = i == position ? 2 : 0;
            }
        }
    }
}
