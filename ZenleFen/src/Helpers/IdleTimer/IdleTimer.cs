using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.Helpers.IdleTimer
{
    /// <summary>
    /// The kiosk inactivity timer. StartTimer runs until the token is cancelled, StopTimer is
    /// called or no user interaction has reset it for SessionDuration; on expiry it raises
    /// OnSessionExperied on the UI thread.
    /// </summary>
    public class IdleTimer : IIdleTimer
    {
        public static IdleTimer Instance { get; } = new IdleTimer();

        /// <summary>
        /// Handler run once when the session expires.
        /// </summary>
        public EventHandler OnSessionExperied { get; set; }

        public TimeSpan SessionDuration { get; } = TimeSpan.FromMinutes(2);

        public DateTime SessionExpirationTime { get; private set; }

        public bool IsSessionActive { get; private set; }

        public async Task StartTimer(CancellationToken token)
        {
            ResetTimer();
            IsSessionActive = true;
            try
            {
                while (IsSessionActive && !token.IsCancellationRequested)
                {
                    var remaining = SessionExpirationTime - DateTime.Now;
                    if (remaining <= TimeSpan.Zero)
                    {
                        IsSessionActive = false;
                        Device.BeginInvokeOnMainThread(() => OnSessionExperied?.Invoke(this, EventArgs.Empty));
                        break;
                    }
                    // Wakes up at the current expiry time; a reset in between moves it and the loop
                    // waits again.
                    await Task.Delay(remaining, token);
                }
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                IsSessionActive = false;
            }
        }

        public void ResetTimer()
        {
            SessionExpirationTime = DateTime.Now + SessionDuration;
        }

        public void StopTimer()
        {
            IsSessionActive = false;
        }
    }
}
