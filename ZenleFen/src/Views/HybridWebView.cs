using System;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Web view showing Uri whose page can call back into the app: the platform passes each
    /// message from the page to InvokeAction, which hands it to the registered action.
    /// </summary>
    public class HybridWebView : View
    {
        private Action<string> action;

        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(HybridWebView), default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void InvokeAction(string data)
        {
            action?.Invoke(data);
        }
    }
}
