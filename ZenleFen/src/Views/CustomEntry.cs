using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Entry whose border colour, keyboard kind, password masking, font size and return key the
    /// platform renderer applies. BorderColors is a hex string such as "#CE1126".
    /// </summary>
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty BorderColorsProperty =
            BindableProperty.Create(nameof(BorderColors), typeof(string), typeof(CustomEntry), null);

        public string BorderColors
        {
            get { return (string)GetValue(BorderColorsProperty); }
            set { SetValue(BorderColorsProperty, value); }
        }

        public static readonly BindableProperty IsCustomPasswordProperty =
            BindableProperty.Create(nameof(IsCustomPassword), typeof(bool), typeof(CustomEntry), false);

        public bool IsCustomPassword
        {
            get { return (bool)GetValue(IsCustomPasswordProperty); }
            set { SetValue(IsCustomPasswordProperty, value); }
        }

        public bool IsEmail { get; set; }

        public bool IsPhoneNumber { get; set; }

        public bool IsNumeric { get; set; }

        /// <summary>
        /// Text size in dip; zero keeps the platform default.
        /// </summary>
        public float CustomFontSize { get; set; }

        public ReturnType returnType { get; set; }

        /// <summary>
        /// Raises Completed, for the renderer's keyboard action.
        /// </summary>
        public void InvokeCompleted()
        {
            SendCompleted();
        }
    }
}
