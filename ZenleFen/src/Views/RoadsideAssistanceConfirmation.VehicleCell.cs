/*
 * Builds, in code, the row template for a vehicle list: a truck icon, the vehicle number, and a
 * warning icon and check-mark label tied to the row's selection, with a separator line below.
 * CreateVehicleCell assembles a three-column, two-row grid whose controls bind by property name to
 * each row's data item. It pulls styles and a converter through FindResource and sets
 * platform-specific margins through PlatformThickness. FindResource looks in the page's own
 * resources before the application's, so a key defined on the page wins over an application-wide
 * key of the same name.
 */
using System.Xml.Serialization;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public partial class RoadsideAssistanceConfirmation : MvxContentPage<RoadsideAssistanceConfirmationViewModel>
    {
        /// <summary>
        /// Each call returns a new cell. Binding paths are plain strings resolved against the row's
        /// BindingContext, so they must match the item's property names exactly, including case; a
        /// mismatch leaves the control empty instead of raising an error.
        /// </summary>
        private ViewCell CreateVehicleCell()
        {
            var grid = new Grid { RowSpacing = 0 };
            // Row 0 holds the content at a fixed height of 50, and row 1 sizes itself to the
            // separator.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star weights 0.2, 0.65 and 0.15 add up to 1, so a 400-wide cell splits into
            // columns of 80, 260 and 60. Only the separator reaches the third column.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });

            var truckLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(truckLayout, 0);
            Grid.SetColumn(truckLayout, 0);

            var truckImage = new Image();
            truckImage.SetBinding(Image.SourceProperty, "TruckIcon");
            truckImage.Style = (Style)FindResource("SteeringwheelImageStyle");
            truckImage.Margin = new Thickness(15, 3, 0, 0);
            truckImage.VerticalOptions = LayoutOptions.CenterAndExpand;
            truckImage.AutomationId = "auTruckimageIcon";
            truckLayout.Children.Add(truckImage);
            grid.Children.Add(truckLayout);

            var detailLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(detailLayout, 0);
            Grid.SetColumn(detailLayout, 1);

            var vehicleNumberLabel = new Label();
            vehicleNumberLabel.SetBinding(Label.TextProperty, "vehicleNumber");
            vehicleNumberLabel.Style = (Style)FindResource("BoldLabelStyle");
            vehicleNumberLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            vehicleNumberLabel.FontSize = 15;
            vehicleNumberLabel.AutomationId = "auDriverVehicleNumber";
            // PlatformThickness uses the first margin on iOS and the second on Android.
            vehicleNumberLabel.Margin = PlatformThickness(new Thickness(0, 5, 15, 0), new Thickness(0, 0, 15, 0));
            detailLayout.Children.Add(vehicleNumberLabel);

            var issueLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // When IsShowIssue is false, the warning icon and the check mark are both hidden; when
            // it is true, each still needs IsSelected to be true.
            issueLayout.SetBinding(VisualElement.IsVisibleProperty, "IsShowIssue");

            var warningLayout = new CustomStacklayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            warningLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");

            var warningImage = new CustomImage
            {
                HeightRequest = 15,
                WidthRequest = 15
            };
            warningImage.SetBinding(Image.SourceProperty, "WarningIcon");
            warningImage.HorizontalOptions = LayoutOptions.Center;
            warningImage.VerticalOptions = LayoutOptions.CenterAndExpand;
            warningImage.Margin = new Thickness(0, 0, 5, 0);
            warningImage.SetBinding(AutomationBinding.AutomationIdProperty, "CheckImageAutomationId");
            warningLayout.Children.Add(warningImage);
            issueLayout.Children.Add(warningLayout);

            var checkMarkLayout = new CustomStacklayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            checkMarkLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");

            var checkMarkLabel = new CustomLabel();
            checkMarkLabel.SetBinding(Label.TextProperty, "CheckMarkText");
            checkMarkLabel.Style = (Style)FindResource("CallUsNowLabel");
            checkMarkLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            // The text colour follows IsSelected through a converter taken from resources. The
            // direct cast throws if the resource under that key is not an IValueConverter.
            checkMarkLabel.SetBinding(Label.TextColorProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("LabelTextColorConverter")));
            checkMarkLabel.HorizontalOptions = LayoutOptions.Center;
            checkMarkLabel.SetBinding(AutomationBinding.AutomationIdProperty, "CheckMarkTextAutomationId");
            // The negative top margin on Android lifts the label by 2 units.
            checkMarkLabel.Margin = PlatformThickness(new Thickness(0, 4, 0, 0), new Thickness(0, -2, 0, 0));
            checkMarkLayout.Children.Add(checkMarkLabel);
            issueLayout.Children.Add(checkMarkLayout);
            detailLayout.Children.Add(issueLayout);
            grid.Children.Add(detailLayout);

            var separator = new BoxView();
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            // Spanning all three columns of row 1 draws the line across the full width of the
            // cell.
            Grid.SetColumnSpan(separator, 3);
            separator.Style = (Style)FindResource("ListViewSeperatorStyle");
            separator.Color = Color.LightGray;
            separator.AutomationId = "auDriverDetailseparationLine";
            grid.Children.Add(separator);

            return new ViewCell { View = grid };
        }

        private static Thickness PlatformThickness(Thickness iOS, Thickness android)
        {
            if (Device.RuntimePlatform == Device.iOS)
                return iOS;
            if (Device.RuntimePlatform == Device.Android)
                return android;
            // On any platform other than iOS and Android, the result is a zero margin on every
            // side.
            return default(Thickness);
        }

        private object FindResource(string key)
        {
            // The null check guards against a page that has no resource dictionary; a key found
            // here shadows the application's entry.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The dictionary indexer throws KeyNotFoundException when neither the page nor the
            // application defines the key, so building a cell then fails.
            return Application.Current.Resources[key];
        }
    }
}
