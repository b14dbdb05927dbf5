using System.Linq;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// ListView that pages can scroll back to its first row.
    /// </summary>
    public class CustomListviewScroll : ListView
    {
        public bool IsFromLogFuelDetails { get; set; }

        public void ScrollToTop(bool animated)
        {
            var first = ItemsSource?.Cast<object>().FirstOrDefault();
            if (first != null)
                ScrollTo(first, ScrollToPosition.Start, animated);
        }
    }
}
