using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Turns a defect's IsSaved into IsEnabled: a saved defect's picker and comment are locked.
    /// </summary>
    public class HideElementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool saved && saved);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
