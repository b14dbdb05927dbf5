/*
 * Sets up the inspection page: once the XAML loads on Android, the lblNo label gets one of two
 * margin styles from its own resources, chosen by OS version level. The page can also build a "No"
 * option row template. Taps on that row's stack or image pass the row's item to the view model's
 * select command.
 */
using System;
using MvvmCross.Forms.Views;
using ZenleFen.Resx;
using ZenleFen.Statics;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        public eDVIRInspection()
        {
            // This must run first, because lblNo and its Resources exist only after the XAML is
            // loaded.
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                Style android22Orless = (Style)lblNo.Resources["leftMargin"];
                Style android23andHigher = (Style)lblNo.Resources["leftMarginPlus"];
                DeviceInfo devInfo = new DeviceInfo();
                // The version value is turned into text and parsed, so a value that is not a whole
                // number makes int.Parse throw inside the constructor.
                int androidLevel = int.Parse(devInfo.VersionNumber.ToString());
                // For example, level 22 keeps leftMargin, while level 23 or higher gets
                // leftMarginPlus.
                if (androidLevel > 22)
                    lblNo.Style = android23andHigher;
                else
                    lblNo.Style = android22Orless;
            }
        }

        private DataTemplate CreateNoOptionTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Style = GetStyle("RadioButtonStack"),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                var stackTap = new TapGestureRecognizer();
                // Binding "." passes the whole bound item as the tap parameter, which
                // SelectOnTapped reads back.
                stackTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                stackTap.Tapped += SelectOnTapped;
                stack.GestureRecognizers.Add(stackTap);

                var image = new Image
                {
                    AutomationId = "auNoRadioButton",
                    HorizontalOptions = LayoutOptions.Start
                };
                image.SetBinding(Image.SourceProperty, new Binding("PositionCheckBoxButtonSelected"));
                var imageTap = new TapGestureRecognizer();
                imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The image has its own recognizer with the same parameter and handler as the
                // stack.
                imageTap.Tapped += SelectOnTapped;
                image.GestureRecognizers.Add(imageTap);
                stack.Children.Add(image);

                var label = new Label
                {
                    StyleId = "lblNo",
                    Style = GetStyle("DriverNoLabel"),
                    AutomationId = "auNoText",
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = Device.RuntimePlatform == Device.iOS
                        ? new Thickness(5d, 5d, 0d, 0d)
                        : Device.RuntimePlatform == Device.Android
                            ? new Thickness(5d, 0d, 0d, 0d)
                            : default(Thickness)
                };
                label.SetBinding(Label.TextProperty, new Binding("displayName"));
                stack.Children.Add(label);

                return stack;
            });
        }

        private Style GetStyle(string key)
        {
            // Page resources take priority over application resources for the same key, and a
            // value that is not a Style fails the cast.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }

        private void SelectOnTapped(object sender, EventArgs e)
        {
            // The tapped row's item, bound as the command parameter, is the option selected.
            ViewModel?.SelectCommand.Execute((e as TappedEventArgs)?.Parameter as Models.PositionItem);
        }
    }
}
