// Stand-in for Plugin.CurrentActivity, which is not served here: it holds the activity on screen, as the app's activity sets it.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; set; } = new CurrentActivityImplementation();
    }

    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }

        // The activity that is being created becomes the current one.
        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }
}
