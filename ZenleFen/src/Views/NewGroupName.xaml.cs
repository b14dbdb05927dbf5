using System;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGroupName : ContentView
    {
        /// <summary>
        /// Exposes the XAML-declared entry so that owning code can reach it.
        /// </summary>
        public CustomEntry TxtGroupName => txtGroupName;
        public NewGroupName()
        {

            InitializeComponent();
            lblCancel.ShallUnderLine = true;
            // Focus and unfocus are paired so the layout's shift is undone whenever the entry
            // loses focus.
            txtGroupName.Focused += TxtGroupName_Focused;
            txtGroupName.Unfocused += TxtGroupName_Unfocused;
        }


        void TxtGroupName_Unfocused(object sender, FocusEventArgs e)
        {
	        stackNewGroupNameLayout.TranslationY = 0;
        }

        void TxtGroupName_Focused(object sender, FocusEventArgs e)
        {
	        // Raises the layout 70 units for as long as the entry keeps focus.
	        stackNewGroupNameLayout.TranslationY = -70;
        }
        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
        }

        void Cancel_OnTapped(object sender, EventArgs e)
        {
            // Hides the panel only by clearing the model flag; this view never changes its own
            // visibility.
            ViewModel.Model.IsNewGroupNameLayoutVisible = false;
        }

        void AddNewGroupButtoniOS_OnClicked(object sender, EventArgs e)
        {
            // The button click and the tap both create the group the same way.
            ViewModel.CreatNewGroup();
        }

        void AddNewGroup_OnTapped(object sender, EventArgs e)
        {
            ViewModel.CreatNewGroup();
        }

        /// <summary>
        /// Must be assigned before any tap or click, since those handlers dereference it.
        /// </summary>
        public MyGroupViewModel ViewModel { get; set; }
    }
}
