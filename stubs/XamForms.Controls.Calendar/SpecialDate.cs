// Stand-in for XamForms.Controls.Calendar's SpecialDate (package not served here): a day the calendar shows its own way.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class SpecialDate
    {
        public SpecialDate(DateTime date)
        {
            Date = date;
        }

        public DateTime Date { get; set; }

        public Color? BackgroundColor { get; set; }

        public Color? TextColor { get; set; }

        /// <summary>Whether the day can be clicked.</summary>
        public bool Selectable { get; set; }

        public int? BorderWidth { get; set; }
    }
}
