// Stand-in for XamForms.Controls.Calendar's DateClicked arguments (package not served here): the day that was clicked.
using System;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTimeEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }
}
