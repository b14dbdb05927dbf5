// Stand-in for the MvvmCross.Forms package, which is not served here: a XAML of ZenleFen names this converter in it.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MvvmCross.Forms.Bindings
{
    // Shows what a true flag hides: true becomes false, anything else true.
    public class VisibilityInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }
}
