using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenleFen.Helpers.Grouping
{
    /// <summary>
    /// One group of a grouped list: its header key and its items.
    /// </summary>
    public class Grouping : ObservableCollection<object>
    {
        public object Key { get; }

        public Grouping(object key, IEnumerable<object> items) : base(items)
        {
            Key = key;
        }
    }
}
