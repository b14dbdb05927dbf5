using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Opacity from HasCount: full for a tile with vehicles, dimmed to half for an empty one.
    /// </summary>
    public class CountToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool hasCount && hasCount ? 1.0 : 0.5;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
