using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Picker with a border colour (hex string) and a right-hand icon for the platform renderer.
    /// CustomFontFamily and CustomFontSize set the picker's own font.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty BorderColorsProperty =
            BindableProperty.Create(nameof(BorderColors), typeof(string), typeof(CustomPicker), null);

        public string BorderColors
        {
            get { return (string)GetValue(BorderColorsProperty); }
            set { SetValue(BorderColorsProperty, value); }
        }

        public static readonly BindableProperty CustomFontFamilyProperty =
            BindableProperty.Create(nameof(CustomFontFamily), typeof(string), typeof(CustomPicker), null,
                propertyChanged: (bindable, oldValue, newValue) => ((Picker)bindable).FontFamily = (string)newValue);

        public string CustomFontFamily
        {
            get { return (string)GetValue(CustomFontFamilyProperty); }
            set { SetValue(CustomFontFamilyProperty, value); }
        }

        /// <summary>
        /// Zero keeps the default font size.
        /// </summary>
        public static readonly BindableProperty CustomFontSizeProperty =
            BindableProperty.Create(nameof(CustomFontSize), typeof(float), typeof(CustomPicker), 0f,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((float)newValue != 0)
                        ((Picker)bindable).FontSize = (float)newValue;
                });

        public float CustomFontSize
        {
            get { return (float)GetValue(CustomFontSizeProperty); }
            set { SetValue(CustomFontSizeProperty, value); }
        }

        /// <summary>
        /// Name of the drop-down icon drawn at the right edge.
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), null);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public bool IsFromScheduleService { get; set; }

        /// <summary>
        /// The fuel-receipt pickers use a smaller text size.
        /// </summary>
        public bool IsFromLogFuelDetails { get; set; }
    }
}
