using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenleFen.Converters
{
    /// <summary>
    /// Button text from a defect's IsSaved: the same button adds a new defect or removes a saved
    /// one.
    /// </summary>
    public class AddDefectOrRemoveDefect : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool saved && saved ? "REMOVE DEFECT" : "ADD DEFECT";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
