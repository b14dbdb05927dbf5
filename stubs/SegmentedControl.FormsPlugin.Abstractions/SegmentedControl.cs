// Stand-in for SegmentedControl.FormsPlugin's SegmentedControl (package not served here): a row of Forms buttons, one per option; pressing one selects it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace SegmentedControl.FormsPlugin.Abstractions
{
    /// <summary>
    /// Drawn here as a row of Forms buttons, while the plugin draws a native segmented control on
    /// each platform.
    /// </summary>
    public class SegmentedControl : ContentView
    {
        public static readonly BindableProperty SelectedSegmentProperty =
            BindableProperty.Create(nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay, propertyChanged: OnSelectedSegmentChanged);

        private readonly StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        private IList<SegmentedControlOption> children;

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public SegmentedControl()
        {
            Content = row;
            Children = new ObservableCollection<SegmentedControlOption>();
        }

        /// <summary>The options, one segment each, in order.</summary>
        public IList<SegmentedControlOption> Children
        {
            get => children;
            set
            {
                if (children is INotifyCollectionChanged oldList)
                    oldList.CollectionChanged -= OnChildrenChanged;
                children = value;
                if (children is INotifyCollectionChanged newList)
                    newList.CollectionChanged += OnChildrenChanged;
                Build();
            }
        }

        /// <summary>Index of the selected option; -1 selects none.</summary>
        public int SelectedSegment
        {
            get => (int)GetValue(SelectedSegmentProperty);
            set => SetValue(SelectedSegmentProperty, value);
        }

        /// <summary>
        /// These are plain properties in this stub, read only when painting, so a new color shows
        /// only after the selection or the options change; the plugin's colors are bindable
        /// properties.
        /// </summary>
        public Color TintColor { get; set; } = Color.Default;

        public Color SelectedTextColor { get; set; } = Color.Default;

        public Color DisabledColor { get; set; } = Color.Default;

        private static void OnSelectedSegmentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SegmentedControl)bindable;
            control.Paint();
            control.ValueChanged?.Invoke(control, new ValueChangedEventArgs((int)oldValue, (int)newValue));
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Build();
        }

        private void Build()
        {
            row.Children.Clear();
            foreach (var option in children ?? Enumerable.Empty<SegmentedControlOption>())
            {
                // The option is the button's logical parent, so its bindings see the control's binding context.
                option.Parent = this;
                var button = new Button { AutomationId = option.AutomationId, HorizontalOptions = LayoutOptions.FillAndExpand };
                button.SetBinding(Button.TextProperty, new Binding(nameof(SegmentedControlOption.Text), source: option));
                button.Clicked += (s, e) => SelectedSegment = children.IndexOf(option);
                row.Children.Add(button);
            }
            Paint();
        }

        private void Paint()
        {
            for (int i = 0; i < row.Children.Count; i++)
            {
                var button = (Button)row.Children[i];
                bool selected = i == SelectedSegment;
                button.BackgroundColor = selected ? TintColor : Color.Transparent;
                button.TextColor = !IsEnabled ? DisabledColor : selected ? SelectedTextColor : TintColor;
            }
        }
    }

    public class SegmentedControlOption : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SegmentedControlOption));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(int oldValue, int newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public int OldValue { get; }

        public int NewValue { get; }
    }
}
