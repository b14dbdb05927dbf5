// Stand-in for Rg.Plugins.Popup's Android part, which is not served here: Init, and the Back key going to the popup on top.
using System;
using System.Linq;
using Android.Content;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // Popups are Forms pages on the popup stack here; there is no native popup window to prepare.
        public static void Init(Context context)
        {
        }

        // With a popup open, Back goes to it and closes it unless the popup keeps it (its
        // OnBackButtonPressed returns true); with none open the handler does the normal Back.
        // True when a popup took the key.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!popup.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(popup);
            return true;
        }
    }
}
