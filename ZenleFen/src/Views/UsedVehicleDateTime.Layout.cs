/*
 * Builds, in code, a date-and-time overlay: a grid with a calendar column and a column holding a
 * time message, a time picker and change-date and next controls. Visibility and the time message
 * bind to the view's model, while header and button texts bind to the shared "Localized" resource.
 * Each platform choice goes through OnPlatformValue, which for the two action controls adds a
 * Button on iOS or a tappable BoxView-and-label overlay on Android, both wired to the same
 * handler.
 */
using System;
using System.Globalization;
using System.Linq;
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public partial class UsedVehicleDateTime : ContentView
    {
        #region Declaration
        private StackLayout stackDateLayout;
        private XamForms.Controls.Calendar calendar;
        private StackLayout stackTimeLayout;
        private Label SelecteTimeMessage;
        private AbsoluteLayout SelectTimePickerLayout;
        private CustomPicker SelectTimePicker;
        private Button ChangeDateButtonIOS;
        private BoxView ChangeDateButtonAndroid;
        private Button NextButtoniOS;
        private BoxView NextButtonAndroid;
        #endregion

        private static T Resource<T>(string key)
        {
            // The cast throws if the resource under this key holds another type.
            return (T)Application.Current.Resources[key];
        }

        private static T OnPlatformValue<T>(T iOS, T android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    // Any other platform gets default(T), for example a zero Thickness for margins
                    // or null for a view.
                    return default(T);
            }
        }

        private static Binding LocalizedBinding(string path)
        {
            // Paths such as "[Next]" index into the Localized resource object, so texts follow its
            // values.
            return new Binding(path, source: Resource<object>("Localized"));
        }

        private static TapGestureRecognizer Tap(EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            return tap;
        }

        private static void FillAbsolute(View view)
        {
            // Proportional bounds (0, 0, 1, 1) with all flags make the view fill its
            // AbsoluteLayout, which lets a label sit over a BoxView of the same size.
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
        }

        private void InitializeComponent()
        {
            FillAbsolute(this);
            SetBinding(IsVisibleProperty, new Binding("Model.IsDateandTimelayoutVisible"));
            BackgroundColor = Resource<Color>("OverLayColor");
            Margin = OnPlatformValue(
                Resource<Thickness>("DateTimeOverLayMarginIOS"),
                Resource<Thickness>("DateTimeOverLayMarginAndroid"));
            GestureRecognizers.Add(Tap(DateTimeContentTapGestureRecognizer_OnTapped));

            var grid = new Grid
            {
                Padding = OnPlatformValue(
                    Resource<Thickness>("PopUpServiceDetailsGridMarginIOS"),
                    Resource<Thickness>("PopUpServiceDetailsGridMarginAndroid"))
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Date column
            stackDateLayout = new StackLayout
            {
                StyleId = "stackDateLayout",
                Style = Resource<Style>("stackDateLayoutStyle"),
                Spacing = 6d
            };
            Grid.SetRow(stackDateLayout, 0);
            Grid.SetColumn(stackDateLayout, 0);
            stackDateLayout.GestureRecognizers.Add(Tap(StackLayoutTapGestureRecognizer_OnTapped));

            var headerLabel = new Label
            {
                Style = Resource<Style>("AppointmentDateHeaderLabel"),
                AutomationId = "auHeader"
            };
            headerLabel.SetBinding(Label.TextProperty, LocalizedBinding("[SelectADayText]"));
            stackDateLayout.Children.Add(headerLabel);

            calendar = new XamForms.Controls.Calendar
            {
                StyleId = "calendar",
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "auCalendarLayout",
                HorizontalOptions = LayoutOptions.Start,
                TitleRightArrowTextColor = Color.Black,
                StartDay = DayOfWeek.Sunday,
                MonthNavigationShow = true,
                EnableTitleMonthYearView = false,
                IsClippedToBounds = true,
                TitleLabelTextColor = Color.Black,
                DatesBackgroundColor = Color.FromHex("#F3F3F3"),
                TitleLeftArrowTextColor = Color.Black,
                BorderColor = Color.FromHex("#F3F3F3"),
                BackgroundColor = Color.FromHex("#D8D8D8"),
                DatesTextColor = Color.FromHex("#D8D8D8"),
                WeekdaysTextColor = Color.FromHex("#CE1126"),
                WeekdaysBackgroundColor = Color.FromHex("#F3F3F3"),
                SelectedBorderColor = Color.FromHex("#F3F3F3"),
                MultiSelectDates = false,
                DatesBackgroundColorOutsideMonth = Color.FromHex("#F3F3F3"),
                TitleLabelFontSize = 15d,
                WeekdaysFontSize = 15d,
                DatesFontSize = 15d,
                DatesTextColorOutsideMonth = Color.FromHex("#D8D8D8"),
                DisabledBackgroundColor = Color.FromHex("#F3F3F3"),
                DisabledTextColor = Color.FromHex("#D8D8D8"),
                DisabledFontSize = 15d,
                DisabledBorderColor = Color.FromHex("#F3F3F3"),
                TitleLabelFormat = "MMMM yyyy",
                SelectedFontSize = 15d,
                WeekdaysShow = true
            };
            calendar.DateClicked += Calender_DateClicked;
            calendar.WeekdaysFontFamily = OnPlatformValue(
                Resource<string>("IOSBoldFontFamily"),
                Resource<string>("AndroidBoldFontFamily"));
            calendar.TitleLabelFontFamily = OnPlatformValue(
                Resource<string>("IOSBoldFontFamily"),
                Resource<string>("AndroidBoldFontFamily"));
            calendar.TitleLeftArrowFontFamily = OnPlatformValue(
                Resource<string>("IOSCondensedFontFamily"),
                Resource<string>("AndroidCondensedFontFamily"));
            calendar.TitleRightArrowFontFamily = OnPlatformValue(
                Resource<string>("IOSCondensedFontFamily"),
                Resource<string>("AndroidCondensedFontFamily"));
            calendar.DatesFontFamily = OnPlatformValue(
                Resource<string>("IOSCondensedFontFamily"),
                Resource<string>("AndroidCondensedFontFamily"));
            calendar.DatesFontFamilyOutsideMonth = OnPlatformValue(
                Resource<string>("IOSCondensedFontFamily"),
                Resource<string>("AndroidCondensedFontFamily"));
            stackDateLayout.Children.Add(calendar);
            grid.Children.Add(stackDateLayout);

            // Time column
            stackTimeLayout = new StackLayout
            {
                StyleId = "stackTimeLayout",
                Style = Resource<Style>("stackTimeLayoutStyle")
            };
            Grid.SetRow(stackTimeLayout, 0);
            Grid.SetColumn(stackTimeLayout, 1);
            stackTimeLayout.GestureRecognizers.Add(Tap(StackLayoutTapGestureRecognizer_OnTapped));

            var timeChildStack = new StackLayout
            {
                Style = Resource<Style>("stackTimeLayoutChildStackStyle1")
            };

            SelecteTimeMessage = new Label
            {
                StyleId = "SelecteTimeMessage",
                AutomationId = "auSelectedDateMessage"
            };
            SelecteTimeMessage.SetBinding(Label.TextProperty, new Binding("Model.SelectTimeMessage"));
            SelecteTimeMessage.Style = Resource<Style>("SelecteTimeMessageLabel");
            timeChildStack.Children.Add(SelecteTimeMessage);

            SelectTimePickerLayout = new AbsoluteLayout
            {
                StyleId = "SelectTimePickerLayout",
                Style = Resource<Style>("SelectTimePickerLayout"),
                AutomationId = "auTimePickerLayout"
            };

            SelectTimePicker = new CustomPicker
            {
                StyleId = "SelectTimePicker",
                Style = Resource<Style>("SelectTimePickerStyle")
            };
            SelectTimePicker.SelectedIndexChanged += SelectTimePicker_SelectedIndexChanged;
            FillAbsolute(SelectTimePicker);
            SelectTimePicker.AutomationId = "auSelectTimePicker";
            SelectTimePicker.SetValue(CustomPicker.ImageProperty, "DropDown.png");
            SelectTimePicker.SetValue(CustomPicker.CustomFontFamilyProperty, OnPlatformValue(
                Resource<string>("IOSCondensedFontFamily"),
                Resource<string>("AndroidCondensedFontFamily")));
            SelectTimePickerLayout.Children.Add(SelectTimePicker);

            var dropDownStack = new StackLayout
            {
                Style = Resource<Style>("DropdownStackStyle")
            };
            FillAbsolute(dropDownStack);
            dropDownStack.GestureRecognizers.Add(Tap(ImageDropDown_Tapped));

            var dropDownImage = new Image
            {
                Style = Resource<Style>("DropDownStyle"),
                AutomationId = "auDropDownIcon"
            };
            dropDownImage.GestureRecognizers.Add(Tap(ImageDropDown_Tapped));
            dropDownStack.Children.Add(dropDownImage);
            SelectTimePickerLayout.Children.Add(dropDownStack);
            timeChildStack.Children.Add(SelectTimePickerLayout);

            var buttonStack = new StackLayout
            {
                Style = Resource<Style>("stackTimeLayoutChildStackStyle2")
            };

            // Change date
            ChangeDateButtonIOS = new Button
            {
                StyleId = "ChangeDateButtonIOS",
                AutomationId = "auChangeDateIOS",
                Style = Resource<Style>("ChangeDateStyle")
            };
            ChangeDateButtonIOS.SetBinding(Button.TextProperty, LocalizedBinding("[ChangeDateButtonText]"));
            ChangeDateButtonIOS.Clicked += ChangeDate_Clicked;

            var changeDateLayout = new AbsoluteLayout
            {
                Style = Resource<Style>("ChangeDateLayout")
            };

            ChangeDateButtonAndroid = new BoxView
            {
                StyleId = "ChangeDateButtonAndroid",
                AutomationId = "auChangeDateAndroid",
                Style = Resource<Style>("ChangeDateBoxViewStyle")
            };
            FillAbsolute(ChangeDateButtonAndroid);
            ChangeDateButtonAndroid.GestureRecognizers.Add(Tap(ChangeDate_Clicked));
            changeDateLayout.Children.Add(ChangeDateButtonAndroid);

            var changeDateLabel = new Label
            {
                Style = Resource<Style>("ChangeDateLabelStyle")
            };
            changeDateLabel.SetBinding(Label.TextProperty, LocalizedBinding("[ChangeDateButtonText]"));
            FillAbsolute(changeDateLabel);
            changeDateLabel.AutomationId = "auchangedateLabel";
            changeDateLabel.GestureRecognizers.Add(Tap(ChangeDate_Clicked));
            changeDateLayout.Children.Add(changeDateLabel);

            buttonStack.Children.Add(OnPlatformValue<View>(ChangeDateButtonIOS, changeDateLayout));

            // Next
            NextButtoniOS = new Button
            {
                StyleId = "NextButtoniOS",
                AutomationId = "auSubmitIOS",
                Style = Resource<Style>("ExpressIntTimeNextButtonStyle")
            };
            NextButtoniOS.SetBinding(Button.TextProperty, LocalizedBinding("[Next]"));
            NextButtoniOS.Clicked += NextButton_Clicked;

            var nextButtonLayout = new AbsoluteLayout
            {
                Style = Resource<Style>("NextButtonLayout")
            };

            NextButtonAndroid = new BoxView
            {
                StyleId = "NextButtonAndroid",
                AutomationId = "auSubmitAndroid",
                Style = Resource<Style>("NextButtonBoxViewStyle")
            };
            FillAbsolute(NextButtonAndroid);
            NextButtonAndroid.GestureRecognizers.Add(Tap(NextButton_Clicked));
            nextButtonLayout.Children.Add(NextButtonAndroid);

            var nextLabel = new Label
            {
                Style = Resource<Style>("ExpressIntTimeNextLabelStyle")
            };
            nextLabel.SetBinding(Label.TextProperty, LocalizedBinding("[Next]"));
            FillAbsolute(nextLabel);
            nextLabel.AutomationId = "auSubmitLabel";
            nextLabel.GestureRecognizers.Add(Tap(NextButton_Clicked));
            nextButtonLayout.Children.Add(nextLabel);

            buttonStack.Children.Add(OnPlatformValue<View>(NextButtoniOS, nextButtonLayout));

            timeChildStack.Children.Add(buttonStack);
            stackTimeLayout.Children.Add(timeChildStack);
            grid.Children.Add(stackTimeLayout);

            Content = grid;
        }
    }
}
