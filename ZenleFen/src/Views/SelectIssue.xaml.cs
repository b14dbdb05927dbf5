/*
 * Content view that builds its layout from XAML and gives outside code its list control through a
 * read-only property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectIssue : ContentView
    {
        public CustomListView SelectIssueListView
        {
            get { return selectIssueListView; }
        }

        public SelectIssue()
        {
            InitializeComponent();
        }
    }
}
