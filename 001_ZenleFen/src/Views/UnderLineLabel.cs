using Xamarin.Forms;

namespace ZenleFen.Views
{
    [Utils.ExcludeFromCodeCoverage]
    public class UnderLineLabel : Label
    {
        #region Constructor
        public UnderLineLabel()           
        {           
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Bindable, one-way, default false. Nothing in this class reads the value or changes how
        /// the text is drawn.
        /// </summary>
        public static readonly BindableProperty IsUnderlinedProperty =
            BindableProperty.Create("IsUnderlined", typeof(bool), typeof(UnderLineLabel), false, defaultBindingMode: BindingMode.OneWay);

        public bool IsUnderlined
        {
            get { return (bool)GetValue(IsUnderlinedProperty); }
            set { SetValue(IsUnderlinedProperty, value); }
        }
        #endregion        
    }
}
