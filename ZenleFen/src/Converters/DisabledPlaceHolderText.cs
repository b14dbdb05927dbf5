using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Text colour from a defect's IsSaved: gray once saved (the entry is locked), black while
    /// it can be edited.
    /// </summary>
    public class DisabledPlaceHolderText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool saved && saved ? Color.FromHex("#6C6C6C") : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
