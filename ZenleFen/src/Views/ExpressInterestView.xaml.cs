using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    /// <summary>
    /// The express-interest form of the UsedVehicleInfo page. The page wires the entries' events to
    /// its view model and the close icon to CloseCommand.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpressInterestView : ContentView
    {
        public ExpressInterestView()
        {
            InitializeComponent();
        }

        public UsedVehicleInfoViewModel ViewModel { get; set; }
        public ScrollView CustomScroll => customScroll;
        public Image DeleteImage => imageDelete;
        public StackLayout DeleteImageLayout => deleteLayout;
        public CustomEntry EntryFirstName => entryFirstName;
        public CustomEntry EntryLastName => entryLastName;
        public CustomEntry EntryEmail => entryEmail;
        public CustomEntry EntryPhone => entryPhone;
    }
}
