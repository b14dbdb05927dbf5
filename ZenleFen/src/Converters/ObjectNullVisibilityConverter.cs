/*
 * Makes a visibility flag from a null test alone. Unlike NullVisibilityConverter, it treats an
 * empty string as set and shows the view. Converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// True (visible) when the object is not null.
    /// </summary>
    public class ObjectNullVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
