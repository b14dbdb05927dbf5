using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Text colour from a defect's status: red while it is open, black once it is closed or
    /// deferred.
    /// </summary>
    public class StatusToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string status && status.StartsWith("open", StringComparison.InvariantCultureIgnoreCase) ? Color.FromHex("#CE1126") : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
