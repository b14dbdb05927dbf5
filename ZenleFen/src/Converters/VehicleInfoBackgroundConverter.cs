using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Background of a fleet row's vehicle-info button from HideScheduleService: it takes the
    /// brand blue when it is the only button, and stays gray beside the red booking button.
    /// </summary>
    public class VehicleInfoBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool hideScheduleService && hideScheduleService ? Color.FromHex("#0B2D5B") : Color.FromHex("#6C6C6C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
