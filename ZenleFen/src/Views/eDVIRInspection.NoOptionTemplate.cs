/*
 * Builds the item template for a "No" choice row: a horizontal stack holding a radio image and a
 * label, both bound to the row's item. Taps on the stack or on the image both go to
 * SelectOnTapped, with the item itself as the parameter. Styles are looked up through FindStyle.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{

    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        private DataTemplate CreateNoOptionTemplate()
        {
            // The factory runs once per rendered item, so each row gets its own controls,
            // recognizers and name scope.
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Style = FindStyle("RadioButtonStack"),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };

                var label = new Label
                {
                    StyleId = "lblNo"
                };
                // A scope per row lets "lblNo" be registered once in each row rather than
                // repeatedly in one shared scope.
                var nameScope = new NameScope();
                NameScope.SetNameScope(stack, nameScope);
                ((INameScope)nameScope).RegisterName("lblNo", label);

                var stackTap = new TapGestureRecognizer();
                // The "." path binds the parameter to the row's binding context, the item itself.
                stackTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                stackTap.Tapped += SelectOnTapped;
                stack.GestureRecognizers.Add(stackTap);

                var radioImage = new Image
                {
                    AutomationId = "auNoRadioButton",
                    HorizontalOptions = LayoutOptions.Start
                };
                radioImage.SetBinding(Image.SourceProperty, "PositionCheckBoxButtonSelected");
                var imageTap = new TapGestureRecognizer();
                imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                imageTap.Tapped += SelectOnTapped;
                radioImage.GestureRecognizers.Add(imageTap);
                stack.Children.Add(radioImage);

                label.Style = FindStyle("DriverNoLabel");
                label.AutomationId = "auNoText";
                label.SetBinding(Label.TextProperty, "displayName");
                label.HorizontalOptions = LayoutOptions.Start;
                // iOS also gets a 5-unit top margin, while Android gets only the 5-unit left
                // margin.
                if (Device.RuntimePlatform == Device.iOS)
                    label.Margin = new Thickness(5d, 5d, 0d, 0d);
                else if (Device.RuntimePlatform == Device.Android)
                    label.Margin = new Thickness(5d, 0d, 0d, 0d);
                else
                    label.Margin = default(Thickness);
                stack.Children.Add(label);

                return stack;
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources; a missing key or a non-Style
        /// value yields null.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;
            return null;
        }
    }
}
