/*
 * Builds, in code, the row used to show one vehicle on the road-side assistance details page, with
 * a truck icon, the vehicle number with its issue state, and an edit link above a full-width
 * separator. Each visual property is bound by string path to whatever item becomes the cell's
 * binding context. The exception is the edit caption, which reads from the shared "Localized"
 * resource. Styles and converters are looked up by key, first in the page's resources and then in
 * the application's resources. Some margins differ between Android and iOS.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;

namespace ZenleFen.Views
{
    public partial class RoadSideAssistanceDetails : MvxContentPage<RoadSideAssistanceDetailsViewmodel>
    {
        /// <summary>
        /// Every call builds a new element tree and returns it wrapped in a ViewCell. Row 0 holds
        /// the content at a fixed height of 50. Row 1 is sized by its content, the separator. The
        /// star widths 0.2, 0.45 and 0.35 add up to 1, so the columns take 20%, 45% and 35% of the
        /// row's width.
        /// </summary>
        private ViewCell CreateVehicleCell()
        {
            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) });

            // Truck icon column
            var truckLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(truckLayout, 0);
            Grid.SetColumn(truckLayout, 0);

            var truckIcon = new Image();
            // The binding paths here and below resolve against the cell's BindingContext. A path
            // the item lacks leaves the property at its default and does not throw.
            truckIcon.SetBinding(Image.SourceProperty, "TruckIcon");
            truckIcon.Style = GetResource<Style>("SteeringwheelImageStyle");
            truckIcon.Margin = new Thickness(15, 3, 0, 0);
            truckIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            truckIcon.SetBinding(AutomationBinding.AutomationIdProperty, "TruckIconAutomationId");
            truckLayout.Children.Add(truckIcon);
            grid.Children.Add(truckLayout);

            // Vehicle number and issue state column
            var vehicleLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(vehicleLayout, 0);
            Grid.SetColumn(vehicleLayout, 1);

            var vehicleNumber = new Label();
            vehicleNumber.SetBinding(Label.TextProperty, "vehicleNumber");
            vehicleNumber.Style = GetResource<Style>("BoldLabelStyle");
            vehicleNumber.VerticalOptions = LayoutOptions.CenterAndExpand;
            vehicleNumber.FontSize = 15;
            vehicleNumber.SetBinding(AutomationBinding.AutomationIdProperty, "VehicleAutomationId");
            // On Android this adds only a right gap of 15. On iOS the label is also pushed down by
            // 5.
            vehicleNumber.Margin = PlatformThickness(new Thickness(0, 0, 15, 0), new Thickness(0, 5, 15, 0));
            vehicleLayout.Children.Add(vehicleNumber);

            var issueLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            // The whole issue area, with the warning, the text and the check mark, is hidden
            // unless the item's IsShowIssue is true.
            issueLayout.SetBinding(VisualElement.IsVisibleProperty, "IsShowIssue");
            issueLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            issueLayout.Orientation = StackOrientation.Horizontal;

            var warningLayout = new CustomStacklayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // CheckBox_Clicked is attached to each container and to its child, so whichever of
            // them raises Clicked reaches the same handler.
            warningLayout.Clicked += CheckBox_Clicked;
            // The warning icon appears when IsSelected is true. The check-mark group below uses
            // the same flag, passed through the converter keyed "InverseBoolConverter".
            warningLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");

            var warningIcon = new CustomImage();
            warningIcon.Clicked += CheckBox_Clicked;
            warningIcon.HeightRequest = 15;
            warningIcon.WidthRequest = 15;
            warningIcon.SetBinding(Image.SourceProperty, "WarningIcon");
            warningIcon.HorizontalOptions = LayoutOptions.Center;
            warningIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            warningIcon.Margin = new Thickness(0, 0, 5, 0);
            warningIcon.SetBinding(AutomationBinding.AutomationIdProperty, "WarningIconAutomationId");
            warningLayout.Children.Add(warningIcon);
            issueLayout.Children.Add(warningLayout);

            var checkMarkTextLayout = new CustomStacklayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            checkMarkTextLayout.Clicked += CheckBox_Clicked;

            var checkMarkText = new CustomLabel();
            checkMarkText.Clicked += CheckBox_Clicked;
            checkMarkText.SetBinding(Label.TextProperty, "CheckMarkText");
            checkMarkText.Style = GetResource<Style>("CallUsNowLabel");
            checkMarkText.VerticalOptions = LayoutOptions.CenterAndExpand;
            // The text color follows IsSelected through the converter keyed
            // "LabelTextColorConverter", not through a color property on the item.
            checkMarkText.SetBinding(Label.TextColorProperty, new Binding("IsSelected", converter: GetResource<IValueConverter>("LabelTextColorConverter")));
            checkMarkText.HorizontalOptions = LayoutOptions.Center;
            checkMarkText.SetBinding(AutomationBinding.AutomationIdProperty, "CheckMarkTextAutomationId");
            // The top margin is -2 on Android, which lifts the label, and 4 on iOS, which lowers
            // it.
            checkMarkText.Margin = PlatformThickness(new Thickness(0, -2, 0, 0), new Thickness(0, 4, 0, 0));
            checkMarkTextLayout.Children.Add(checkMarkText);
            issueLayout.Children.Add(checkMarkTextLayout);

            var checkMarkLayout = new CustomStacklayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            checkMarkLayout.Clicked += CheckBox_Clicked;
            checkMarkLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected", converter: GetResource<IValueConverter>("InverseBoolConverter")));

            var checkMarkIcon = new CustomImage();
            checkMarkIcon.Clicked += CheckBox_Clicked;
            checkMarkIcon.HeightRequest = 15;
            checkMarkIcon.WidthRequest = 15;
            checkMarkIcon.SetBinding(Image.SourceProperty, "CheckMarkIcon");
            checkMarkIcon.HorizontalOptions = LayoutOptions.Center;
            checkMarkIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            checkMarkIcon.Margin = new Thickness(0, 0, 5, 0);
            checkMarkIcon.SetBinding(AutomationBinding.AutomationIdProperty, "CheckImageAutomationId");
            checkMarkLayout.Children.Add(checkMarkIcon);
            issueLayout.Children.Add(checkMarkLayout);

            vehicleLayout.Children.Add(issueLayout);
            grid.Children.Add(vehicleLayout);

            // Edit column
            var editLayout = new CustomStacklayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(editLayout, 0);
            Grid.SetColumn(editLayout, 2);
            editLayout.Clicked += EditVehicle_Clicked;
            editLayout.HorizontalOptions = LayoutOptions.EndAndExpand;
            editLayout.Margin = new Thickness(0, 0, 15, 0);

            var pencilIcon = new CustomImage();
            pencilIcon.Style = GetResource<Style>("PencilIconStyle");
            // Unlike the other images, the pencil's source is a fixed file name and does not
            // change with the item.
            pencilIcon.Source = "PencilBlack.png";
            pencilIcon.Clicked += EditVehicle_Clicked;
            pencilIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            pencilIcon.SetBinding(AutomationBinding.AutomationIdProperty, "PencilImageAutomationId");
            pencilIcon.HorizontalOptions = LayoutOptions.End;
            editLayout.Children.Add(pencilIcon);

            var editText = new CustomUnderLineLabel();
            editText.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
            // The "[EditText]" path calls the indexer of the "Localized" resource object with the
            // key EditText. Because the source is set explicitly, this text ignores the item bound
            // to the cell.
            editText.SetBinding(Label.TextProperty, new Binding("[EditText]", source: GetResource<object>("Localized")));
            editText.Style = GetResource<Style>("CondensedLabelStyle");
            editText.VerticalOptions = LayoutOptions.CenterAndExpand;
            editText.HorizontalOptions = LayoutOptions.End;
            editText.SetBinding(AutomationBinding.AutomationIdProperty, "EditVehicleTextAutomationId");

            var editTap = new TapGestureRecognizer();
            editTap.Tapped += EditVehicle_Clicked;
            // The path "." binds the parameter to the cell's whole binding context, so the tap
            // passes the vehicle item itself in TappedEventArgs.Parameter to EditVehicle_Clicked.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            editText.GestureRecognizers.Add(editTap);
            editLayout.Children.Add(editText);
            grid.Children.Add(editLayout);

            // Separator line
            var separator = new BoxView();
            // The separator goes in the auto-sized second row and spans all three columns, so it
            // draws one line under the full row.
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 3);
            separator.Style = GetResource<Style>("ListViewSeperatorStyle");
            // This color is set after the style, so it overrides any color the style sets.
            separator.Color = Color.LightGray;
            separator.SetBinding(AutomationBinding.AutomationIdProperty, "separationLineAutomationId");
            grid.Children.Add(separator);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key. If neither holds
        /// the key, the application dictionary's indexer throws KeyNotFoundException. A value of a
        /// different type makes the cast throw InvalidCastException.
        /// </summary>
        private T GetResource<T>(string key)
        {
            // Resources is checked for null before the lookup, so a page without its own
            // dictionary falls through to the application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Thickness values are in the order left, top, right, bottom.
        /// </summary>
        private static Thickness PlatformThickness(Thickness android, Thickness iOS)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                // Any other platform gets a zero thickness, so neither supplied margin is applied
                // there.
                default:
                    return default(Thickness);
            }
        }
    }
}
