/*
 * Exposes controls from a compiled XAML layout through read-only properties so outside code can
 * reach the header, overlay and email editor, then sets that editor's keyboard.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareReceipt : ContentView
    {
        public PageHeader PopUpHeader
        {
            get { return popUpHeader; }
        }

        public StackLayout LoginOverLayLayout
        {
            get { return loginOverLayLayout; }
        }

        public StackLayout EmailEntryStack
        {
            get { return emailEntryStack; }
        }

        public CustomEditor TextEmail
        {
            get { return txtEmail; }
        }

        public ShareReceipt()
        {
            InitializeComponent();
          // This must follow InitializeComponent, which assigns txtEmail from the XAML.
          txtEmail.Keyboard = Keyboard.Default;
        }
    }
}
