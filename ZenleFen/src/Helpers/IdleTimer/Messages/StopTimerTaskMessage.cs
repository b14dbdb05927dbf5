namespace ZenleFen.Helpers.IdleTimer.Messages
{
    /// <summary>
    /// Sent when the kiosk inspection ends or is left, so that the platform stops the idle timer.
    /// </summary>
    public class StopTimerTaskMessage
    {
        public static string Key = "StopTimerTaskMessage";
    }
}
