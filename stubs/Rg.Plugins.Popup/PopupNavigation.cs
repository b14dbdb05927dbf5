// Stand-in for Rg.Plugins.Popup's PopupNavigation (package not served here): one popup stack over the app's pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> popupStack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => popupStack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // The popup belongs to the app, like a page, so it finds the app's resources and can reach its navigation.
            page.Parent = Application.Current;
            popupStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            // With no popup open there is nothing to close.
            if (popupStack.Count == 0)
                return Task.CompletedTask;
            return RemovePageAsync(popupStack[popupStack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in popupStack.ToList())
                await RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!popupStack.Remove(page))
                return Task.CompletedTask;
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
