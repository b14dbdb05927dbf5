// Stand-in for XamForms.Controls.Calendar's Calendar (package not served here): a month of day buttons built from Forms views; a click raises DateClicked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace XamForms.Controls
{
    /// <summary>
    /// Every change to a bindable property other than MultiSelectDates, and each
    /// RaiseSpecialDatesChanged, runs Render, which builds new weekday labels and day buttons; the
    /// arrows, title label and navigation row are kept. The many style properties below are plain
    /// properties here, unlike the plugin's bindable ones, so a change shows only at the next
    /// Render. A day click updates SelectedDates and SelectedDate, which leads to a Render, and
    /// then raises DateClicked.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(Calendar), DateTime.Today, propertyChanged: Rebuild);

        public static readonly BindableProperty MinDateProperty =
            BindableProperty.Create(nameof(MinDate), typeof(DateTime?), typeof(Calendar), null, propertyChanged: Rebuild);

        public static readonly BindableProperty MaxDateProperty =
            BindableProperty.Create(nameof(MaxDate), typeof(DateTime?), typeof(Calendar), null, propertyChanged: Rebuild);

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay, propertyChanged: Rebuild);

        public static readonly BindableProperty SpecialDatesProperty =
            BindableProperty.Create(nameof(SpecialDates), typeof(ICollection<SpecialDate>), typeof(Calendar), null, propertyChanged: Rebuild);

        public static readonly BindableProperty DisableAllDatesProperty =
            BindableProperty.Create(nameof(DisableAllDates), typeof(bool), typeof(Calendar), false, propertyChanged: Rebuild);

        public static readonly BindableProperty MultiSelectDatesProperty =
            BindableProperty.Create(nameof(MultiSelectDates), typeof(bool), typeof(Calendar), false);

        public static readonly BindableProperty SelectedBorderWidthProperty =
            BindableProperty.Create(nameof(SelectedBorderWidth), typeof(int), typeof(Calendar), 1, propertyChanged: Rebuild);

        public event EventHandler<DateTimeEventArgs> DateClicked;

        public Calendar()
        {
            TitleLeftArrow = new CalendarButton { Text = "<" };
            TitleRightArrow = new CalendarButton { Text = ">" };
            TitleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            TitleLeftArrow.Clicked += (s, e) => StartDate = StartDate.AddMonths(-1);
            TitleRightArrow.Clicked += (s, e) => StartDate = StartDate.AddMonths(1);
            MonthNavigationLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            MonthNavigationLayout.Children.Add(TitleLeftArrow);
            MonthNavigationLayout.Children.Add(TitleLabel);
            MonthNavigationLayout.Children.Add(TitleRightArrow);
            Render();
        }

        /// <summary>A day of the month shown; the calendar shows that whole month.</summary>
        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        /// <summary>Days before this one can't be clicked.</summary>
        public DateTime? MinDate
        {
            get => (DateTime?)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        /// <summary>Days after this one can't be clicked.</summary>
        public DateTime? MaxDate
        {
            get => (DateTime?)GetValue(MaxDateProperty);
            set => SetValue(MaxDateProperty, value);
        }

        /// <summary>The day clicked last; null when none is.</summary>
        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        /// <summary>The days clicked, in click order; with MultiSelectDates each click adds one, otherwise it holds the last.</summary>
        public List<DateTime> SelectedDates { get; } = new List<DateTime>();

        /// <summary>Days with their own colours and clickability; after changing the collection itself call RaiseSpecialDatesChanged.</summary>
        public ICollection<SpecialDate> SpecialDates
        {
            get => (ICollection<SpecialDate>)GetValue(SpecialDatesProperty);
            set => SetValue(SpecialDatesProperty, value);
        }

        /// <summary>No day can be clicked except selectable special dates.</summary>
        public bool DisableAllDates
        {
            get => (bool)GetValue(DisableAllDatesProperty);
            set => SetValue(DisableAllDatesProperty, value);
        }

        public bool MultiSelectDates
        {
            get => (bool)GetValue(MultiSelectDatesProperty);
            set => SetValue(MultiSelectDatesProperty, value);
        }

        /// <summary>Border width of the selected day.</summary>
        public int SelectedBorderWidth
        {
            get => (int)GetValue(SelectedBorderWidthProperty);
            set => SetValue(SelectedBorderWidthProperty, value);
        }

        public Label TitleLabel { get; }

        public CalendarButton TitleLeftArrow { get; }

        public CalendarButton TitleRightArrow { get; }

        /// <summary>The row with the arrows and the month title.</summary>
        public StackLayout MonthNavigationLayout { get; }

        public string TitleLabelFormat { get; set; } = "MMMM yyyy";

        public TextAlignment TitleLabelVerticalTextAlignment { get => TitleLabel.VerticalTextAlignment; set => TitleLabel.VerticalTextAlignment = value; }
        public LineBreakMode TitleLabelLineBreakMode { get => TitleLabel.LineBreakMode; set => TitleLabel.LineBreakMode = value; }
        public Color TitleLabelTextColor { get => TitleLabel.TextColor; set => TitleLabel.TextColor = value; }
        public double TitleLabelFontSize { get => TitleLabel.FontSize; set => TitleLabel.FontSize = value; }
        public string TitleLabelFontFamily { get => TitleLabel.FontFamily; set => TitleLabel.FontFamily = value; }
        public Color TitleLeftArrowTextColor { get => TitleLeftArrow.TextColor; set => TitleLeftArrow.TextColor = value; }
        public string TitleLeftArrowFontFamily { get => TitleLeftArrow.FontFamily; set => TitleLeftArrow.FontFamily = value; }
        public Color TitleRightArrowTextColor { get => TitleRightArrow.TextColor; set => TitleRightArrow.TextColor = value; }
        public string TitleRightArrowFontFamily { get => TitleRightArrow.FontFamily; set => TitleRightArrow.FontFamily = value; }
        public bool MonthNavigationShow { get => MonthNavigationLayout.IsVisible; set => MonthNavigationLayout.IsVisible = value; }

        /// <summary>Kept for the callers that set it; the title here always shows the month.</summary>
        public bool EnableTitleMonthYearView { get; set; }

        public DayOfWeek StartDay { get; set; } = DayOfWeek.Sunday;
        public bool WeekdaysShow { get; set; } = true;
        public Color WeekdaysTextColor { get; set; } = Color.Default;
        public Color WeekdaysBackgroundColor { get; set; } = Color.Default;
        public double WeekdaysFontSize { get; set; } = 14;
        public string WeekdaysFontFamily { get; set; }
        public Color BorderColor { get; set; } = Color.Default;
        public Color DatesBackgroundColor { get; set; } = Color.Default;
        public Color DatesTextColor { get; set; } = Color.Default;
        public double DatesFontSize { get; set; } = 14;
        public string DatesFontFamily { get; set; }
        public Color DatesBackgroundColorOutsideMonth { get; set; } = Color.Default;
        public Color DatesTextColorOutsideMonth { get; set; } = Color.Default;
        public string DatesFontFamilyOutsideMonth { get; set; }
        public Color SelectedBorderColor { get; set; } = Color.Default;
        public double SelectedFontSize { get; set; } = 14;
        public Color DisabledBackgroundColor { get; set; } = Color.Default;
        public Color DisabledTextColor { get; set; } = Color.Default;
        public Color DisabledBorderColor { get; set; } = Color.Default;
        public double DisabledFontSize { get; set; } = 14;

        /// <summary>Shows the special dates again after their collection changed.</summary>
        public void RaiseSpecialDatesChanged()
        {
            Render();
        }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue)
        {
            ((Calendar)bindable).Render();
        }

        /// <summary>
        /// Builds the month anew as the calendar's content: the navigation row, then a stack holding a stack of the
        /// weekday header grid (7 labels) and the grid of day buttons. Setting Content raises ChildAdded each time.
        /// </summary>
        private void Render()
        {
            if (TitleLabel == null)
                return;
            (Content as StackLayout)?.Children.Clear();

            var first = new DateTime(StartDate.Year, StartDate.Month, 1);
            TitleLabel.Text = first.ToString(TitleLabelFormat, CultureInfo.CurrentCulture);

            var weekdays = new Grid { IsVisible = WeekdaysShow, BackgroundColor = WeekdaysBackgroundColor };
            for (int i = 0; i < 7; i++)
            {
                var day = (DayOfWeek)(((int)StartDay + i) % 7);
                weekdays.Children.Add(new Label
                {
                    Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day),
                    TextColor = WeekdaysTextColor,
                    FontSize = WeekdaysFontSize,
                    FontFamily = WeekdaysFontFamily,
                    HorizontalTextAlignment = TextAlignment.Center
                }, i, 0);
            }

            var dates = new Grid { BackgroundColor = BorderColor };
            // Only the month's own days get buttons, in 4 to 6 rows. With a Sunday start, a 31-day
            // month that begins on a Saturday has offset 6, so its last day lands in cell 36,
            // which is row 5 (the sixth row). The plugin fills six full weeks with days of the
            // neighbouring months, which the OutsideMonth colours and font style; those properties
            // have no effect here.
            int offset = ((int)first.DayOfWeek - (int)StartDay + 7) % 7;
            int days = DateTime.DaysInMonth(first.Year, first.Month);
            for (int d = 0; d < days; d++)
            {
                var date = first.AddDays(d);
                var button = DayButton(date);
                dates.Children.Add(button, (offset + d) % 7, (offset + d) / 7);
            }

            var month = new StackLayout();
            month.Children.Add(weekdays);
            month.Children.Add(dates);
            var body = new StackLayout();
            body.Children.Add(month);
            var root = new StackLayout();
            root.Children.Add(MonthNavigationLayout);
            root.Children.Add(body);
            Content = root;
        }

        private CalendarButton DayButton(DateTime date)
        {
            bool enabled = !DisableAllDates
                && (MinDate == null || date >= MinDate.Value.Date)
                && (MaxDate == null || date <= MaxDate.Value.Date);
            bool selected = SelectedDate?.Date == date || SelectedDates.Any(s => s.Date == date);
            var button = new CalendarButton
            {
                Date = date,
                StyleId = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                Text = date.Day.ToString(CultureInfo.InvariantCulture),
                FontFamily = DatesFontFamily,
                FontSize = selected ? SelectedFontSize : DatesFontSize,
                TextColor = DatesTextColor,
                BackgroundColor = DatesBackgroundColor,
                BorderColor = selected ? SelectedBorderColor : BorderColor,
                BorderWidth = selected ? SelectedBorderWidth : 0
            };
            // Special dates override the plain look and decide whether the day can be clicked; later entries win.
            foreach (var special in SpecialDates?.Where(s => s.Date.Date == date) ?? Enumerable.Empty<SpecialDate>())
            {
                enabled = special.Selectable;
                if (special.BackgroundColor.HasValue)
                    button.BackgroundColor = special.BackgroundColor.Value;
                if (special.TextColor.HasValue)
                    button.TextColor = special.TextColor.Value;
                if (special.BorderWidth.HasValue)
                    button.BorderWidth = special.BorderWidth.Value;
            }
            if (!enabled)
            {
                button.BackgroundColor = DisabledBackgroundColor;
                button.TextColor = DisabledTextColor;
                button.BorderColor = DisabledBorderColor;
                button.FontSize = DisabledFontSize;
            }
            button.IsEnabled = enabled;
            button.Clicked += (s, e) => OnDateClicked(date);
            return button;
        }

        private void OnDateClicked(DateTime date)
        {
            if (!MultiSelectDates)
                SelectedDates.Clear();
            SelectedDates.Add(date);
            // Setting the same day again would not rebuild, so the selection shows through Render.
            if (SelectedDate == date)
                Render();
            else
                SelectedDate = date;
            DateClicked?.Invoke(this, new DateTimeEventArgs(date));
        }
    }
}
