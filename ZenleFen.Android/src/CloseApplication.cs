/*
 * Closes the app by finishing the current activity and every activity below it in the same task
 * affinity.
 */
using Xamarin.Forms;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.CloseApplication))]
namespace ZenleFen.Android
{
	public class CloseApplication : ICloseApplication
	{
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            activity.FinishAffinity();

        }
    }
}
