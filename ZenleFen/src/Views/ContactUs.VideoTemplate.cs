/*
 * Builds the list-cell template for a video entry on the contact page. For each item, the
 * template's factory creates a ViewCell holding a two-column grid: a thumbnail on the left, and on
 * the right a title and an underlined localized "watch" link. Separate tablet and phone layouts
 * are chosen at runtime by device idiom. The thumbnail and the link each get their own tap
 * recognizer, which calls the page's OnOpenVideo handler and carries the cell's item as its
 * command parameter.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.Views
{ 
    public partial class ContactUs : MvxContentPage<ContactUsViewModel>
    {
        private DataTemplate CreateVideoTemplate()
        {
            // The factory runs once per cell, so every cell gets its own fresh views rather than
            // sharing instances.
            return new DataTemplate(() =>
            {
                // The phone thumbnail is created first so its aspect and height can be set after
                // construction. The tablet thumbnail is created inline with a zero margin and
                // default aspect.
                var phoneImage = CreateThumbnail(new Thickness(0, 15, 0, 0));
                phoneImage.Aspect = Aspect.AspectFill;
                phoneImage.HeightRequest = 100;

                // Both the tablet and phone grids are constructed for every cell, and OnIdiom
                // hands the one matching the device to the ViewCell. In each grid, the two
                // 0.5-star columns split the width evenly.
                return new ViewCell
                {
                    View = new OnIdiom<View>
                    {
                        Tablet = new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) }
                            },
                            Children =
                            {
                                { CreateThumbnail(new Thickness(0)), 0, 0 },
                                {
                                    new StackLayout
                                    {
                                        // On tablet, the text stack has 25 units of padding above
                                        // and below. The phone stack instead gets a 15-unit top
                                        // offset that matches the phone thumbnail's margin.
                                        Margin = new Thickness(0,25,0,25),
                                        Children =
                                        {
                                            CreateTitleLabel(),
                                            CreateWatchVideoLabel()
                                        }
                                    },
                                    1, 0
                                }
                            }
                        },
                        Phone = new Grid
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) }
                            },
                            Children =
                            {
                                { phoneImage, 0, 0 },
                                {
                                    new StackLayout
                                    {
                                        Margin = new Thickness(0,15,0,0),
                                        Children =
                                        {
                                            CreateTitleLabel(),
                                            CreateWatchVideoLabel()
                                        }
                                    },
                                    1, 0
                                }
                            }
                        }
                    }
                };
            });
        }

        private Image CreateThumbnail(Thickness margin)
        {
            var image = new Image
            {
                Margin = margin,
                GestureRecognizers =
                {
                    CreateOpenVideoTap()
                }
            };
            // The path is resolved against the cell's binding context, which is the item the list
            // supplies.
            image.SetBinding(Image.SourceProperty, "Video.Thumbs.Medium");
            return image;
        }

        private Label CreateTitleLabel()
        {
            // The bold font family comes from application resources for iOS and Android only.
            // Other platforms keep the default font.
            var label = new Label
            {
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = new OnPlatform<string>
                {
                    Platforms =
                    {
                        new On { Platform = new[] { Device.iOS }, Value = Application.Current.Resources["IOSBoldFontFamily"] },
                        new On { Platform = new[] { Device.Android }, Value = Application.Current.Resources["AndroidBoldFontFamily"] }
                    }
                }
            };
            label.SetBinding(Label.TextProperty, "Video.Title");
            return label;
        }

        private Label CreateWatchVideoLabel()
        {
            var label = new Label
            {
                Style = (Style)Application.Current.Resources["TruckPhoneLabel"],
                TextDecorations = TextDecorations.Underline,
                VerticalOptions = LayoutOptions.EndAndExpand,
                GestureRecognizers =
                {
                    CreateOpenVideoTap()
                }
            };
            // The binding source is the "Localized" application resource, not the cell's item, and
            // the text is read through its indexer with the key WatchTheVideoText.
            label.SetBinding(Label.TextProperty, new Binding("[WatchTheVideoText]", source: Application.Current.Resources["Localized"]));
            return label;
        }

        private TapGestureRecognizer CreateOpenVideoTap()
        {
            // A new recognizer is built on each call, so the thumbnail and the link never share
            // one.
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnOpenVideo;
            // The "." path binds the parameter to the whole binding context, which is the cell's
            // item.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }
    }
}
