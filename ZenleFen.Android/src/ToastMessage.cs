/*
 * Shows a short or long toast on the application context, so messages appear without a reference
 * to the current activity. The two methods differ only in display duration.
 */
using Xamarin.Forms;
using Android.Widget;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.ToastMessage))]
namespace ZenleFen.Android
{
	public class ToastMessage : IToastMessage
	{
		public void LongAlert(string message)
		{
			var toast = Toast.MakeText(global::Android.App.Application.Context, message, ToastLength.Long);
			var view = toast.View;
			toast.Show();
		}

		public void ShortAlert(string message)
		{
			var toast = Toast.MakeText(global::Android.App.Application.Context, message, ToastLength.Short);
			var view = toast.View;

			toast.Show();
		}
    }
}
