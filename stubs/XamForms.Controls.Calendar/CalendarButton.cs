// Stand-in for XamForms.Controls.Calendar's CalendarButton (package not served here): a button of the calendar, a day or a month arrow.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class CalendarButton : Button
    {
        /// <summary>The day this button stands for; null for the month arrows.</summary>
        public DateTime? Date { get; set; }
    }
}
