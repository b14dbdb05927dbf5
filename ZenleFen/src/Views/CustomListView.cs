using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// ListView that reports the scroll direction (IsScrolling, a ScrollStatus value) and the
    /// arrival of its last row (IsEndOfScroll), for headers that hide and lists that load more.
    /// </summary>
    public class CustomListView : ListView
    {
        public event EventHandler<int> IsScrolling;
        public event EventHandler<bool> IsEndOfScroll;

        /// <summary>
        /// Raised when an item is selected (not when the selection is cleared), with it as a tapped
        /// item, so one handler can serve both ItemTapped and ItemSelected.
        /// </summary>
        public new event EventHandler<ItemTappedEventArgs> ItemSelected;

        /// <summary>
        /// Whether a tapped row shows the platform's selection highlight.
        /// </summary>
        public bool IsListItemSelectionEnable { get; set; }

        /// <summary>
        /// Whether the platform list lets the user scroll it.
        /// </summary>
        public bool IsScrollEnabled { get; set; } = true;

        private double lastScrollY;

        public CustomListView()
        {
            base.ItemSelected += (sender, e) => { if (e.SelectedItem != null) ItemSelected?.Invoke(this, new ItemTappedEventArgs(null, e.SelectedItem, e.SelectedItemIndex)); };
            Scrolled += (sender, e) =>
            {
                // Moving the content up (a larger offset) is ScrolledUp; coming back to the top is
                // ScrolledDownToTop; any other move back is ScrolledDown.
                ScrollStatus status = e.ScrollY > lastScrollY ? ScrollStatus.ScrolledUp
                    : e.ScrollY <= 0 ? ScrollStatus.ScrolledDownToTop : ScrollStatus.ScrolledDown;
                lastScrollY = e.ScrollY;
                IsScrolling?.Invoke(this, (int)status);
            };
            ItemAppearing += (sender, e) =>
            {
                var items = ItemsSource as IList ?? ItemsSource?.Cast<object>().ToList();
                if (items != null && items.Count > 0 && Equals(e.Item, items[items.Count - 1]))
                    IsEndOfScroll?.Invoke(this, true);
            };
        }
    }
}
