/*
 * Relays its two click handlers to delegates that the host assigns, passing the overlay as sender;
 * a click does nothing while its delegate is null.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverPromptOverLay : ContentView
    {
        #region Props
        /// <summary>
        /// Assigned by the host after construction.
        /// </summary>
        public EventHandler ScanButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }
        #endregion

        #region Constructor
        public DriverPromptOverLay()
        {
            InitializeComponent();
        }
        #endregion

        private void Scan_Clicked(object sender, EventArgs e)
        {
            // Handlers receive this overlay as sender, not the clicked button.
            ScanButtonEventHandler?.Invoke(this, e);
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            CancelButtonEventHandler?.Invoke(this, e);
        }
    }
}
