// Stand-in for Rg.Plugins.Popup's PopupPage (package not served here): a Forms ContentPage shown above the page stack.
using System;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public event EventHandler BackgroundClicked;

        /// <summary>A tap outside the popup's content: the host calls this.</summary>
        public void SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Back is not handled by a popup unless it overrides this, so back closes it.</summary>
        protected override bool OnBackButtonPressed() => false;
    }
}
