/*
 * Builds the item template for one browse-type tile: a vertical stack holding an image, a
 * vehicle-type label and a count label, each bound to properties of the item. HasCount on the item
 * drives both the tile's enabled state and its opacity. Tapping invokes
 * BrowseTypeTapGestureRecognizer_OnTapped. Styles and the converter come from FindResource, which
 * looks in the page's resources before the application's.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.CustomControls;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    public partial class LocationDetails : MvxContentPage<LocationDetailsViewModel>
    {
        /// <summary>
        /// The factory lambda runs once for each displayed item, so every tile gets its own layout,
        /// recognizer and labels rather than sharing instances.
        /// </summary>
        private DataTemplate CreateBrowseTypeTemplate()
        {
            return new DataTemplate(() =>
            {
                var browseTypeLayout = new StackLayout { Spacing = 1 };
                browseTypeLayout.SetBinding(VisualElement.IsEnabledProperty, "HasCount");
                // The converter turns HasCount into an opacity value, so tiles without a count
                // look faded as well as disabled.
                browseTypeLayout.SetBinding(VisualElement.OpacityProperty,
                    new Binding("HasCount", converter: (IValueConverter)FindResource("CountToOpacityConverter")));

                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGestureRecognizer.Tapped += BrowseTypeTapGestureRecognizer_OnTapped;
                // The "." path binds the recognizer's context to the whole item rather than to one
                // of its properties.
                tapGestureRecognizer.SetBinding(BindableObject.BindingContextProperty, ".");
                browseTypeLayout.GestureRecognizers.Add(tapGestureRecognizer);

                var vehicleImage = new Image
                {
                    StyleId = "uvsImgButton",
                    WidthRequest = 50,
                    HeightRequest = 50,
                    Aspect = Aspect.AspectFit
                };
                vehicleImage.SetBinding(AutomationBinding.AutomationIdProperty, "automationImage");
                vehicleImage.SetBinding(Image.SourceProperty, "Image");
                // The style is applied after the size and aspect are set, but those locally set
                // values still take precedence over any matching setters in the style.
                vehicleImage.Style = (Style)FindResource("UsedVehicleImage");
                browseTypeLayout.Children.Add(vehicleImage);

                var vehicleTypeLabel = new Label();
                vehicleTypeLabel.SetBinding(Label.TextProperty, "FormattedVehicleTypeDisplay");
                vehicleTypeLabel.SetBinding(AutomationBinding.AutomationIdProperty, "automationVehicleTypeDisplay");
                vehicleTypeLabel.Style = (Style)FindResource("BoldUvsLabelSmall");
                vehicleTypeLabel.HorizontalTextAlignment = TextAlignment.Center;
                vehicleTypeLabel.LineBreakMode = LineBreakMode.MiddleTruncation;
                browseTypeLayout.Children.Add(vehicleTypeLabel);

                var countLabel = new Label();
                countLabel.SetBinding(Label.TextProperty, "FormattedCountDisplay");
                countLabel.SetBinding(AutomationBinding.AutomationIdProperty, "automationCountDisplay");
                countLabel.HorizontalTextAlignment = TextAlignment.Center;
                countLabel.LineBreakMode = LineBreakMode.MiddleTruncation;
                countLabel.Style = (Style)FindResource("CondensedUvsLabelSmall");
                browseTypeLayout.Children.Add(countLabel);

                return browseTypeLayout;
            });
        }

        /// <summary>
        /// Page-level resources win when they define the key. If Resources is null or lacks the
        /// key, the lookup falls back to the application dictionary, whose indexer throws if the
        /// key is missing there too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
