/*
 * Defines a page bound to eDVIRCertificationViewModel and a nested class that builds, in code, the
 * cell shown for each list row. Each cell is a grid with a warning image on the left and three
 * labels on the right. The labels show the row's displayName, description and
 * complaint.displayName. Styles, colors and converters are looked up by key, first in the
 * resources of the elements held in parentValues, then in the application's resources.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    public partial class eDVIRCertification : MvxContentPage<eDVIRCertificationViewModel>
    {
        public eDVIRCertification() { InitializeComponent(); }

        private sealed partial class aad
        {
            /// <summary>
            /// Elements searched in array order for resources. If this is left null, only
            /// application-level resources are found.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Creates a fresh cell on each call, so rows never share controls. Any resource lookup
            /// that fails throws while the cell is being built.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Rows are Auto, so each row's height follows its content and a hidden label adds
                // no text height. The three Star columns split the width equally: the image takes
                // one third and the labels span the other two.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var warningImage = new Image
                {
                    Source = ImageSource.FromFile("Warning.png"),
                    Style = (Style) GetResource("WarningImageStyle"),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetRow(warningImage, 0);
                Grid.SetColumn(warningImage, 0);
                // Keeps the image in the accessibility tree even though it has no bound text.
                AutomationProperties.SetIsInAccessibleTree(warningImage, true);
                grid.Children.Add(warningImage);

                var nameLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style) GetResource("CondensedLabelStyle"),
                    TextColor = (Color) GetResource("AppLevelRedColor")
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 1);
                Grid.SetColumnSpan(nameLabel, 2);
                // The name label's AutomationId is the item's displayName, so UI tests can find a
                // row by its name.
                nameLabel.SetBinding(AutomationBinding.AutomationIdProperty, "displayName");
                nameLabel.SetBinding(Label.TextProperty, "displayName");
                grid.Children.Add(nameLabel);

                var descriptionLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(descriptionLabel, 1);
                Grid.SetColumn(descriptionLabel, 1);
                Grid.SetColumnSpan(descriptionLabel, 2);
                descriptionLabel.SetBinding(AutomationBinding.AutomationIdProperty, "displayName");
                // Visibility is derived by the keyed converter from description, while the text
                // binds to that same property.
                descriptionLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("description", converter: (IValueConverter) GetResource("HideEmptyElementConverter")));
                descriptionLabel.Style = (Style) GetResource("CondensedLabelStyle");
                descriptionLabel.SetBinding(Label.TextProperty, "description");
                grid.Children.Add(descriptionLabel);

                var complaintLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(complaintLabel, 2);
                Grid.SetColumn(complaintLabel, 1);
                Grid.SetColumnSpan(complaintLabel, 2);
                complaintLabel.SetBinding(AutomationBinding.AutomationIdProperty, "complaint.displayName");
                // Visibility is driven by the complaint object itself, while the text comes from
                // its nested displayName.
                complaintLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("complaint", converter: (IValueConverter) GetResource("ObjectNullVisibilityConverter")));
                complaintLabel.Style = (Style) GetResource("CondensedLabelStyle");
                complaintLabel.SetBinding(Label.TextProperty, "complaint.displayName");
                grid.Children.Add(complaintLabel);

                // The grid is wrapped in a ViewCell because list templates must yield cells, not
                // bare views.
                return new ViewCell { View = grid };
            }

            /// <summary>
            /// Returns the first match, so an element earlier in parentValues overrides later ones
            /// and the application. Elements with no resource dictionary are skipped.
            /// </summary>
            private object GetResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // The fallback uses the ResourceDictionary indexer, which throws when the key is
                // absent, instead of returning null.
                return Application.Current.Resources[key];
            }
        }
    }
}
