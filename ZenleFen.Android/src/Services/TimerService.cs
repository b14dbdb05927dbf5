using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using ZenleFen.Helpers.IdleTimer;

namespace ZenleFen.Android.Services
{
    /// <summary>
    /// Runs the kiosk idle timer outside any page. MainActivity starts this service on
    /// StartTimerTaskMessage and stops it on StopTimerTaskMessage. A start while the timer is still
    /// running leaves it running; stopping the service stops the timer.
    /// </summary>
    [Service]
    public class TimerService : global::Android.App.Service
    {
        CancellationTokenSource cancellation;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (!IdleTimer.Instance.IsSessionActive)
            {
                cancellation = new CancellationTokenSource();
                IdleTimer.Instance.StartTimer(cancellation.Token);
            }
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            cancellation?.Cancel();
            IdleTimer.Instance.StopTimer();
            base.OnDestroy();
        }
    }
}
