/*
 * Builds one row view for an option list: a horizontal stack holding a radio-button image followed
 * by a label, both bound to properties of the row's data item. Taps on the whole stack and on the
 * image each pass that item to the page's SelectOnTapped handler.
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
        #region Data Template Label Stack

        private object LoadDataTemplate()
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Style = (Style)Application.Current.Resources["RadioButtonStack"],
                Spacing = 0
            };

            // Each row gets its own name scope, so "lblNo" can be registered once per row without
            // clashing with other rows or the page.
            var nameScope = new NameScope();
            NameScope.SetNameScope(stack, nameScope);

            var tapGestureRecognizerStack = new TapGestureRecognizer();
            // Binding path "." makes the command parameter the row's BindingContext item itself.
            tapGestureRecognizerStack.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapGestureRecognizerStack.Tapped += SelectOnTapped;
            stack.GestureRecognizers.Add(tapGestureRecognizerStack);

            // The margin depends on the platform: iOS gets 5 left and 5 top, Android 5 left only,
            // and any other platform none.
            var number = new Label
            {
                Style = (Style)Application.Current.Resources["DriverNoLabel"],
                AutomationId = "auNoText",
                StyleId = "lblNo",
                HorizontalOptions = LayoutOptions.Start,
                Margin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(5, 5, 0, 0)
                    : Device.RuntimePlatform == Device.Android ? new Thickness(5, 0, 0, 0) : new Thickness()
            };
            number.SetBinding(Label.TextProperty, "displayName");
            ((INameScope)nameScope).RegisterName("lblNo", number);

            var radiobuttonImage = new Image()
            {
                AutomationId = "auNoRadioButton",
                HorizontalOptions = LayoutOptions.Start
            };
            // The image source follows the item's PositionCheckBoxButtonSelected property, so the
            // selected look tracks that value.
            radiobuttonImage.SetBinding(Image.SourceProperty, "PositionCheckBoxButtonSelected");
            var tapGestureRecognizerRadioButton = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            // The image gets its own recognizer with the same parameter and handler as the
            // stack's.
            tapGestureRecognizerRadioButton.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapGestureRecognizerRadioButton.Tapped += SelectOnTapped;
            radiobuttonImage.GestureRecognizers.Add(tapGestureRecognizerRadioButton);

            // Adding the image first puts it left of the label, whatever order they were created
            // in.
            stack.Children.Add(radiobuttonImage);
            stack.Children.Add(number);

            return stack;
        }

        #endregion
    }
}
