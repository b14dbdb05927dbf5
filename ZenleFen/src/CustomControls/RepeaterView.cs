/*
 * Renders a bindable list into a StackLayout and builds every item view at once, with no
 * recycling. Each change to ItemsSource, ItemTemplate or NoOfColumns clears all children and
 * builds one view per item again, and so does each CollectionChanged event of an observable
 * source. Views come from the template, or from a DataTemplateSelector that picks one per item,
 * and each view gets its item as binding context. With more than one column, items fill horizontal
 * rows from left to right. ItemCreated fires after each view is placed.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace ZenleFen.CustomControls
{
    /// <summary>
    /// Stack that creates one view from ItemTemplate per item of ItemsSource, laid out in
    /// NoOfColumns columns (a number given as text, e.g. "2"; one column when unset). It rebuilds
    /// when the source or its contents change, and raises ItemCreated for each view it adds.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public event RepeaterViewItemAddedEventHandler ItemCreated;

        /// <summary>
        /// When the source is replaced, the handler moves from the old collection to the new one,
        /// so the old collection stops causing rebuilds. A plain IEnumerable gets no handler and is
        /// rebuilt only when the property itself is set.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var repeater = (RepeaterView)bindable;
                    if (oldValue is INotifyCollectionChanged oldCollection)
                        oldCollection.CollectionChanged -= repeater.ItemsSource_CollectionChanged;
                    if (newValue is INotifyCollectionChanged newCollection)
                        newCollection.CollectionChanged += repeater.ItemsSource_CollectionChanged;
                    repeater.Populate();
                });

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public static readonly BindableProperty NoOfColumnsProperty =
            BindableProperty.Create(nameof(NoOfColumns), typeof(string), typeof(RepeaterView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        public string NoOfColumns
        {
            get { return (string)GetValue(NoOfColumnsProperty); }
            set { SetValue(NoOfColumnsProperty, value); }
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        private void Populate()
        {
            // A rebuild throws away the old views, including any changes that ItemCreated handlers
            // made to them.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            // A missing, non-numeric, zero or negative NoOfColumns, or 1, gives one column; "3"
            // gives three.
            int columns = int.TryParse(NoOfColumns, out int count) && count > 1 ? count : 1;
            StackLayout row = null;
            int index = 0;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                // A template may produce a ViewCell, whose View is used, or a View directly; any
                // other content makes the cast throw.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                if (columns == 1)
                {
                    Children.Add(view);
                }
                else
                {
                    // A new horizontal row starts every NoOfColumns items; its cells share the width.
                    if (index % columns == 0)
                    {
                        // For example, with 2 columns and 5 items, indexes 0, 2 and 4 start rows,
                        // so the last row holds a single view that fills the width.
                        row = new StackLayout { Orientation = StackOrientation.Horizontal };
                        Children.Add(row);
                    }
                    view.HorizontalOptions = LayoutOptions.FillAndExpand;
                    row.Children.Add(view);
                }
                index++;
                // Fires in item order, after the view has its binding context and sits in the
                // layout.
                ItemCreated?.Invoke(this, new RepeaterViewItemAddedEventArgs(view, item));
            }
        }
    }

    public class RepeaterViewItemAddedEventArgs : System.EventArgs
    {
        public RepeaterViewItemAddedEventArgs(View view, object model)
        {
            View = view;
            Model = model;
        }

        public View View { get; }

        public object Model { get; }
    }
}
