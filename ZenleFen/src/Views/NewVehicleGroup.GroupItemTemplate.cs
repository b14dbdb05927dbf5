/*
 * Builds in code the list cell for one vehicle row: a two-row outer grid with the vehicle details
 * on top and a separator line below. The details grid binds its width, one column width, the
 * image, both texts and the automation IDs to the cell's binding context. Margin and styles come
 * from FindResource, which reads parentValues, so parentValues must be set before LoadDataTemplate
 * is called.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views {
	public partial class NewVehicleGroup : MvxContentPage<NewVehicleGroupViewModel> {
        private sealed partial class GroupItemTemplate {
            /// <summary>
            /// Elements searched in array order by FindResource; the first whose own Resources
            /// holds the key supplies the value.
            /// </summary>
            internal object[] parentValues;
            internal NewVehicleGroup root;

            /// <summary>
            /// Each call returns a new ViewCell, so no views are shared between rows. The bindings
            /// name no source, so they resolve against the cell's binding context.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();

                var outerGrid = new Grid();
                // Row 0 holds the vehicle grid and row 1 the separator. The two columns exist so
                // the separator can span them both.
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var vehicleGrid = new Grid();
                vehicleGrid.SetBinding(VisualElement.WidthRequestProperty, new Binding("ScreenWidth"));
                vehicleGrid.Margin = (Thickness)FindResource("ListGridMargin");
                vehicleGrid.SetBinding(AutomationBinding.AutomationIdProperty, new Binding("VehicleAutomationId"));
                // Rows are fixed at 60 units. The columns are 40 units for the image, a bound
                // width for the vehicle text, a star column that takes the remaining width for the
                // location, and a narrow platform-dependent end column.
                vehicleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var vehicleColumn = new ColumnDefinition();
                vehicleColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("VehicleColumnWidth"));
                vehicleGrid.ColumnDefinitions.Add(vehicleColumn);

                vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // The end column is 10 units on iOS and 40 on Android.
                var lastColumnWidth = new OnPlatform<GridLength>
                {
                    iOS = new GridLength(10),
                    Android = new GridLength(40)
                };
                vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = lastColumnWidth });

                var selectionImage = new Image();
                selectionImage.SetBinding(Image.SourceProperty, new Binding("SelectionImage"));
                selectionImage.Style = (Style)FindResource("TruckImageStyle");
                selectionImage.SetBinding(AutomationBinding.AutomationIdProperty, new Binding("TruckAutomationId"));
                // No row or column is set, so the image lands in row 0, column 0, the 40-unit
                // column.
                vehicleGrid.Children.Add(selectionImage);

                var vehicleLabel = new Label();
                vehicleLabel.SetValue(Grid.RowProperty, 0);
                vehicleLabel.SetValue(Grid.ColumnProperty, 1);
                vehicleLabel.SetBinding(Label.TextProperty, new Binding("Vehicle"));
                vehicleLabel.Style = (Style)FindResource("VehicleLabel");
                vehicleLabel.SetBinding(AutomationBinding.AutomationIdProperty, new Binding("VinNumberAutomationId"));
                vehicleGrid.Children.Add(vehicleLabel);

                var locationLabel = new Label();
                locationLabel.SetValue(Grid.RowProperty, 0);
                locationLabel.SetValue(Grid.ColumnProperty, 2);
                // Word wrap lets a long location name break over lines inside the star column
                // instead of widening the row.
                locationLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                locationLabel.SetBinding(Label.TextProperty, new Binding("LocationName"));
                locationLabel.Style = (Style)FindResource("FleetLocationNameLabel");
                locationLabel.SetBinding(AutomationBinding.AutomationIdProperty, new Binding("LocationNameAutomationId"));
                vehicleGrid.Children.Add(locationLabel);

                // No position is set, so the details grid sits in row 0, column 0 of the outer
                // grid.
                outerGrid.Children.Add(vehicleGrid);

                var separator = new BoxView();
                separator.SetValue(Grid.RowProperty, 1);
                separator.SetValue(Grid.ColumnSpanProperty, 2);
                separator.Style = (Style)FindResource("ListViewSeperatorStyle");
                separator.SetBinding(AutomationBinding.AutomationIdProperty, new Binding("separationLineAutomationId"));
                outerGrid.Children.Add(separator);

                cell.View = outerGrid;
                return cell;
            }

            /// <summary>
            /// Checks only each element's own Resources and not their ancestors'. The caller casts
            /// the result, so the stored value must match the expected type.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues)
                {
                    // Entries that are not VisualElements, and elements with no resources, are
                    // skipped.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Reached only when no parent element has the key.
                return Application.Current.Resources[key];
            }
        }
    }
}
