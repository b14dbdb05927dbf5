using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Text colour from IsSelected: red for a selected (faulty) unit, dark gray otherwise, in step
    /// with the warning and check-mark icons.
    /// </summary>
    public class LabelTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selected && selected ? Color.FromHex("#CE1126") : Color.FromHex("#6C6C6C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
