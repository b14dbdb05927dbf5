/*
 * Lets shared code hide the Android soft keyboard through IKeyboardHelper, found via the
 * Xamarin.Forms dependency service registration below.
 */
using Android.OS;
using ZenleFen.Utils.Interfaces;
using Plugin.CurrentActivity;
using Android.Views.InputMethods;
using Android.Content;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.DroidKeyboardHelper))]
namespace ZenleFen.Android
{
    public class DroidKeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            // Uses the current activity's window token. If no activity is current, this throws.
            var inputMethodManager = InputMethodManager.FromContext(CrossCurrentActivity.Current.Activity.ApplicationContext);
            // NotAlways leaves the keyboard open if it was originally shown with the forced flag.
            inputMethodManager.HideSoftInputFromWindow(CrossCurrentActivity.Current.Activity.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
        }
    }
}
