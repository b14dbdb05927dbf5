/*
 * Compiled XAML view that exposes its state list to callers through a read-only property and
 * underlines its cancel label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using  Plugin.Settings;

namespace  ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectState : ContentView
    {
        public  CustomListView SelectStateListView
        {
            get { return selectStateListView; }
        }

        public SelectState()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because lblCancel is only created there.
            lblCancel.ShallUnderLine = true;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
