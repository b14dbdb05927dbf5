/*
 * Code-behind for a master-detail page that lists a location's opening hours. It points the hours
 * grid at the page's view model and fills the list from the view model's Hours collection. Each
 * row shows a day label and a time label, both bound to properties of that row's item.
 */
using MvvmCross;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class LocationDetails : MvxContentPage<LocationDetailsViewModel>
    {
        public LocationDetails()
        {
            // This must run first, because the named elements used below are only assigned once
            // the XAML has loaded.
            InitializeComponent();

            OpeningHoursGrd.BindingContext = ViewModel;
            // The list is given this collection instance directly, with no binding, so it keeps
            // showing the same instance.
            OpeningHoursList.ItemsSource = ViewModel.Hours;

            // The factory runs once per cell, so each cell gets new labels that bind against that
            // cell's item.
            OpeningHoursList.ItemTemplate = new DataTemplate(() =>
            {
                // The Resources lookups fail at runtime if a style key is missing from the page's
                // resources.
                var dayLabel = new Label
                {
                    Style = (Style)Resources["DayLabel"]
                };
                dayLabel.SetBinding(Label.TextProperty, "WeekDayName");
                // Each row takes its automation id from the item, so every day and time label can
                // carry its own id.
                dayLabel.SetBinding(AutomationBinding.AutomationIdProperty, "ListDayAutomationId");

                var timeLabel = new Label
                {
                    Style = (Style)Resources["TimeLabel"]
                };
                timeLabel.SetBinding(Label.TextProperty, "OpenTimings");
                timeLabel.SetBinding(AutomationBinding.AutomationIdProperty, "ListTimeAutomationId");

                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Style = (Style)Resources["ListViewStackPadding"],
                        Children =
                        {
                            new Grid
                            {
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Style = (Style)Resources["HorizontalStackStyle"],
                                        Children =
                                        {
                                            dayLabel,
                                            timeLabel
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            });
        }
    }
}
