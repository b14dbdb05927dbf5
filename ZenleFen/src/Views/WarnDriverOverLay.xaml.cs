using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Shown while the vehicle moves (IsWarnUserOverLayVisible): a passenger may go on, a driver
    /// has the location search blocked. Binds to the page's BaseViewModel commands.
    /// </summary>
    public partial class WarnDriverOverLay : ContentView
    {
        public WarnDriverOverLay()
        {
            InitializeComponent();
        }
    }
}
