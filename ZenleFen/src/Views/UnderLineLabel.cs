using Xamarin.Forms;

namespace ZenleFen.Views
{
    [Utils.ExcludeFromCodeCoverage]
    public class CustomUnderLineLabel : Label
    {
        #region Constructor
        public CustomUnderLineLabel()           
        {           
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Bindable, one-way, default false. The platform renderer underlines the text when set.
        /// </summary>
        public static readonly BindableProperty ShallUnderLineProperty =
            BindableProperty.Create("ShallUnderLine", typeof(bool), typeof(CustomUnderLineLabel), false, defaultBindingMode: BindingMode.OneWay);

        public bool ShallUnderLine
        {
            get { return (bool)GetValue(ShallUnderLineProperty); }
            set { SetValue(ShallUnderLineProperty, value); }
        }

        /// <summary>
        /// The underlined part: from StartIndex, NoOfChar characters, or up to EndIndex; all zero
        /// underlines the whole text.
        /// </summary>
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public int NoOfChar { get; set; }

        /// <summary>
        /// Keeps the text at the top-left instead of centring it vertically.
        /// </summary>
        public bool ShallMoveTop { get; set; }
        #endregion        
    }
}
