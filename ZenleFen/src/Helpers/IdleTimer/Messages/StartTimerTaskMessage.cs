namespace ZenleFen.Helpers.IdleTimer.Messages
{
    /// <summary>
    /// Sent when the kiosk inspection starts, so that the platform starts the idle timer.
    /// </summary>
    public class StartTimerTaskMessage
    {
        public static string Key = "StartTimerTaskMessage";
    }
}
