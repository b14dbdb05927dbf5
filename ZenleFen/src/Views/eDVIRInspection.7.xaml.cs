/*
 * Builds the list rows of an inspection page in code, each a horizontal stack with an image bound
 * to the item's PositionCheckBoxButtonSelected and a label bound to its displayName. Taps on the
 * row or on the image go to one shared handler. The handler runs the view model's SelectBtnCommand
 * only for items whose image value is the selected radio-button file.
 */
using System;
using ZenleFen.ViewModels;
using ZenleFen.ViewModels.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using MvvmCross.Forms.Views;
using ZenleFen.CustomControls;
using ZenleFen.Views.CustomCells;
using ZenleFen.CustomControls.CustomRenderers;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        public eDVIRInspection()
        {
            InitializeComponent();
            // The template factory runs once per row, so each row gets its own views and gesture
            // recognizers, bound to that row's item.
            ComponentListView.ItemTemplate = new DataTemplate(() =>
            {
                StackLayout stack = new StackLayout()
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["RadioButtonStack"],
                };
                TapGestureRecognizer gesture = new TapGestureRecognizer();
                // Binding "." makes the command parameter the row's item itself, though the
                // handler reads the sender's BindingContext instead.
                gesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                gesture.Tapped += SelectOnTapped;
                stack.GestureRecognizers.Add(gesture);
                stack.Orientation = StackOrientation.Horizontal;
                stack.Spacing = 0;

                Image image = new Image();
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                image.SetBinding(Image.SourceProperty, new Binding("PositionCheckBoxButtonSelected"));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.Tapped += SelectOnTapped;
                image.GestureRecognizers.Add(tapGesture);
                image.AutomationId = "auNoRadioButton";
                image.HorizontalOptions = LayoutOptions.Start;

                stack.Children.Add(image);

                Label label = new Label
                {
                    Style = (Style)Application.Current.Resources["DriverNoLabel"]
                };
                label.StyleId = "lblNo";
                label.AutomationId = "auNoText";
                label.SetBinding(Label.TextProperty, new Binding("displayName"));
                label.HorizontalOptions = LayoutOptions.Start;

                // Device.OnPlatform takes values in iOS, Android, Windows Phone order, so iOS gets
                // 5 left and 5 top, Android 5 left only, and the third case no margin.
                label.Margin = (Thickness)Device.OnPlatform(new Thickness(5,5,0,0),
                    new Thickness(5, 0, 0, 0),
                    new Thickness(0)
                    );

                stack.Children.Add(label);
                return stack;
            });
        }

        void SelectOnTapped(object sender, EventArgs e)
        {
            var view = sender as BindableObject;

            var listitem = view?.BindingContext as InspectionInfoItem;
            // A sender with no BindingContext, an item of another type, or any other image value
            // leaves the tap with no effect.
            if (listitem != null && listitem.PositionCheckBoxButtonSelected == "radio_button_selected.png")
            {
                // The loading dialog is shown before the command and hidden after Execute returns.
                UserDialogs.Instance.ShowLoading("");
                ViewModel.SelectBtnCommand.Execute((listitem));
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
