/*
 * Builds in code the list cell for one inspection item: a grid with a header label and four lines,
 * each pairing a caption with a value bound to the cell's binding context. LoadDataTemplate lays
 * out the grid, using CreateLine and CreateLabel to build each row. Styles, converters and the
 * localized caption source all come from FindResource. FindResource checks the elements in
 * parentValues first, then the application resources, so parentValues must be filled before
 * LoadDataTemplate runs if page-level resources are to be found.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using MvvmCross.Forms.Views;
using ZenleFen.Helpers;
using ZenleFen.Interfaces;
using ZenleFen.ViewModels;

namespace ZenleFen.Views
{
    public partial class eDVIRInspectionDetails : MvxContentPage<eDVIRInspectionDetailsViewModel>
    {
        private sealed partial class InspectionItemTemplate
        {
            /// <summary>
            /// FindResource searches these in array order and skips entries that are null or not a
            /// VisualElement; when the array is null, only application resources are used.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // Gives each new cell its own name scope, separate from the page's.
                NameScope.SetNameScope(viewCell, new NameScope());

                // Five auto-height rows hold the header in row 0 and the four lines in rows 1 to
                // 4; every child spans both equal star columns.
                Grid grid = new Grid { RowSpacing = 3 };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });

                Label displayNameLabel = CreateLabel("BoldLabelStyle", new Binding("displayName"), false);
                Grid.SetRow(displayNameLabel, 0);
                Grid.SetColumn(displayNameLabel, 0);
                Grid.SetColumnSpan(displayNameLabel, 2);
                // If the converter key is not found, FindResource returns null and the binding
                // applies no conversion.
                displayNameLabel.SetBinding(Label.TextColorProperty,
                    new Binding("status", converter: (IValueConverter)FindResource("StatusToTextColorConverter")));
                grid.Children.Add(displayNameLabel);

                StackLayout line0StackLayout = CreateLine(1, "displayComplaintName",
                    CreateLabel("BoldLabelStyle", LocalizedBinding("[Issue]"), false),
                    CreateLabel("CondensedLabelStyle", new Binding("displayComplaintName"), false));
                grid.Children.Add(line0StackLayout);

                StackLayout line1StackLayout = CreateLine(2, "description",
                    CreateLabel("BoldLabelStyle", LocalizedBinding("[Comments]"), false),
                    CreateLabel("CondensedLabelStyle", new Binding("description"), false));
                grid.Children.Add(line1StackLayout);

                StackLayout line2StackLayout = CreateLine(3, "displayPosition",
                    CreateLabel("BoldLabelStyle", LocalizedBinding("[Position]"), false),
                    CreateLabel("CondensedLabelStyle", new Binding("displayPosition"), false));
                grid.Children.Add(line2StackLayout);

                // Only the status line turns on word wrapping for its caption and value.
                StackLayout line3StackLayout = CreateLine(4, "status",
                    CreateLabel("BoldLabelStyle", LocalizedBinding("[Status]"), true),
                    CreateLabel("CondensedLabelStyle", new Binding("status"), true));
                // The 10-unit bottom padding on the last row separates this cell from the next
                // one.
                line3StackLayout.Padding = new Thickness(0, 0, 0, 10);
                grid.Children.Add(line3StackLayout);

                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// The same path feeds both the value label and, through NullVisibilityConverter, the
            /// line's IsVisible, so the bound value decides whether the whole line shows.
            /// </summary>
            private StackLayout CreateLine(int row, string visibilityPath, Label nameLabel, Label valueLabel)
            {
                StackLayout line = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(line, row);
                Grid.SetColumn(line, 0);
                Grid.SetColumnSpan(line, 2);
                line.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(visibilityPath, converter: (IValueConverter)FindResource("NullVisibilityConverter")));
                line.Children.Add(nameLabel);
                line.Children.Add(valueLabel);
                return line;
            }

            private Label CreateLabel(string styleKey, BindingBase textBinding, bool wordWrap)
            {
                Label label = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // Every label in a cell binds its AutomationId to displayName, so all labels in
                // one cell share the same id.
                label.SetBinding(AutomationBinding.AutomationIdProperty, new Binding("displayName"));
                if (wordWrap)
                    label.LineBreakMode = LineBreakMode.WordWrap;
                // The style is set after FontSize and the other local values, and local values
                // take precedence over style setters; a missing key leaves the label unstyled.
                label.Style = (Style)FindResource(styleKey);
                label.SetBinding(Label.TextProperty, textBinding);
                return label;
            }

            private Binding LocalizedBinding(string path)
            {
                // The path is an indexer such as "[Issue]", read from the "Localized" resource
                // object.
                return new Binding(path, source: FindResource("Localized"));
            }

            /// <summary>
            /// The first match wins: if a key exists both on a parent element and in the
            /// application, the parent's value is returned.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        VisualElement element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                // Callers cast this result, so a key found nowhere gives a null style or converter
                // rather than an exception.
                return null;
            }
        }
    }
}
