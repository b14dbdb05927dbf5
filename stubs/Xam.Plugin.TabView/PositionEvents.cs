// Stand-in for Xam.Plugin.TabView's tab-change events (package not served here): the tab switched to, and a chance to cancel the switch.
using System;

namespace Xam.Plugin.TabView
{
    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

    public delegate void PositionChangingEventHandler(object sender, PositionChangingEventArgs e);

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int oldPosition, int newPosition)
        {
            OldPosition = oldPosition;
            NewPosition = newPosition;
        }

        public int OldPosition { get; }

        public int NewPosition { get; }
    }

    public class PositionChangingEventArgs : EventArgs
    {
        public PositionChangingEventArgs(int oldPosition, int newPosition)
        {
            OldPosition = oldPosition;
            NewPosition = newPosition;
        }

        /// <summary>Set by a handler to keep the current tab.</summary>
        public bool Canceled { get; set; }

        public int OldPosition { get; }

        public int NewPosition { get; }
    }
}
