/*
 * Builds the fuel receipt confirmation view in code, bound to Model and localized strings.
 */
using Xamarin.Forms;

namespace ZenleFen.Views
{
    public partial class LogFuelReceiptConfirmation : ContentView
    {
        private void InitializeComponent()
        {
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);
            this.BackgroundColor = GetStaticResource<Color>("AppLevelWhiteBackGroundColor");
            this.Margin = GetStaticResource<Thickness>("DateTimeOverLayMarginAndroid");

            StackLayout CommonStack = new StackLayout();
            CommonStack.Style = GetStaticResource<Style>("DefaultStackLayoutStyle");

            StackLayout CommonThankyouStack = new StackLayout();
            CommonThankyouStack.Style = GetStaticResource<Style>("ThankyouMessageLayoutStyle");
            CommonThankyouStack.Padding = new Thickness(10, 20, 15, 20);
            CommonThankyouStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.IsAppointmentBooked"));

            Label ThankYouTextLabel = new Label();
            ThankYouTextLabel.Style = GetStaticResource<Style>("ThankYouMessageLabel");
            ThankYouTextLabel.SetBinding(Label.TextProperty, new Binding("[ThankYouText]", source: GetStaticResource<object>("Localized")));
            ThankYouTextLabel.AutomationId = "auThankYou";
            CommonThankyouStack.Children.Add(ThankYouTextLabel);

            CustomLabel ThankYouMessageLabel = new CustomLabel();
            ThankYouMessageLabel.Style = GetStaticResource<Style>("ServiceBookedLabel");
            ThankYouMessageLabel.SetBinding(Label.TextProperty, new Binding("Model.ConfirmationMessage"));
            ThankYouMessageLabel.AutomationId = "auThankyouMessage";
            CommonThankyouStack.Children.Add(ThankYouMessageLabel);
            CommonStack.Children.Add(CommonThankyouStack);

            StackLayout CommonVerticalStack = new StackLayout();
            CommonVerticalStack.BackgroundColor = GetStaticResource<Color>("AppLevelWhiteBackGroundColor");
            CommonVerticalStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            CommonVerticalStack.Margin = new Thickness(0);
            CommonVerticalStack.Padding = new Thickness(10);

            StackLayout ReceiptVehicleDetailsStack = new StackLayout();
            ReceiptVehicleDetailsStack.Style = GetStaticResource<Style>("ReceiptsVehicleDetailsCommonStack");
            ReceiptVehicleDetailsStack.VerticalOptions = LayoutOptions.Start;
            ReceiptVehicleDetailsStack.HorizontalOptions = LayoutOptions.Start;

            Label VehicleModelLabel = new Label();
            VehicleModelLabel.SetBinding(Label.TextProperty, new Binding("Model.VehicleModel"));
            VehicleModelLabel.AutomationId = "auVehicleMake";
            VehicleModelLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            VehicleModelLabel.Margin = GetStaticResource<Thickness>("LogFuelLeftpadding");
            VehicleModelLabel.Style = GetStaticResource<Style>("UVSVehicleInfoDataBoldLabel");
            ReceiptVehicleDetailsStack.Children.Add(VehicleModelLabel);
            CommonVerticalStack.Children.Add(ReceiptVehicleDetailsStack);

            StackLayout CommonCustomerVehDetailStack = new StackLayout();
            CommonCustomerVehDetailStack.Style = GetStaticResource<Style>("ReceiptsVehicleDetailsCommonStack");
            CommonCustomerVehDetailStack.HorizontalOptions = LayoutOptions.Start;
            CommonCustomerVehDetailStack.VerticalOptions = LayoutOptions.Center;

            Label CustomerVehicleLabel = new Label();
            CustomerVehicleLabel.SetBinding(Label.TextProperty, new Binding("[VehicleNumberText]", source: GetStaticResource<object>("Localized")));
            CustomerVehicleLabel.LineBreakMode = LineBreakMode.WordWrap;
            CustomerVehicleLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            CustomerVehicleLabel.Margin = GetStaticResource<Thickness>("LogFuelLeftpadding");
            CustomerVehicleLabel.AutomationId = "auCustomerVehicle";
            CommonCustomerVehDetailStack.Children.Add(CustomerVehicleLabel);

            Label vehNameLabel = new Label();
            vehNameLabel.SetBinding(Label.TextProperty, new Binding("Model.VehicleNumber"));
            vehNameLabel.LineBreakMode = LineBreakMode.WordWrap;
            vehNameLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            vehNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            vehNameLabel.Margin = GetStaticResource<Thickness>("LogFuelRightMargin");
            vehNameLabel.AutomationId = "auvehName";
            CommonCustomerVehDetailStack.Children.Add(vehNameLabel);
            CommonVerticalStack.Children.Add(CommonCustomerVehDetailStack);

            StackLayout CommonVinDteailsStack = new StackLayout();
            CommonVinDteailsStack.Style = GetStaticResource<Style>("ReceiptsVehicleDetailsCommonStack");
            CommonVinDteailsStack.HorizontalOptions = LayoutOptions.Start;
            CommonVinDteailsStack.VerticalOptions = LayoutOptions.End;

            Label VinTextLabel = new Label();
            VinTextLabel.SetBinding(Label.TextProperty, new Binding("[VINText]", source: GetStaticResource<object>("Localized")));
            VinTextLabel.LineBreakMode = LineBreakMode.WordWrap;
            VinTextLabel.HorizontalOptions = LayoutOptions.Start;
            VinTextLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            VinTextLabel.AutomationId = "auVin";
            VinTextLabel.Margin = GetStaticResource<Thickness>("LogFuelLeftpadding");
            CommonVinDteailsStack.Children.Add(VinTextLabel);

            Label vinLabel = new Label();
            vinLabel.SetBinding(Label.TextProperty, new Binding("Model.VehicleVIN"));
            vinLabel.AutomationId = "auVinNumber";
            vinLabel.LineBreakMode = LineBreakMode.WordWrap;
            vinLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            vinLabel.Margin = GetStaticResource<Thickness>("LogFuelRightMargin");
            CommonVinDteailsStack.Children.Add(vinLabel);
            CommonVerticalStack.Children.Add(CommonVinDteailsStack);
            CommonStack.Children.Add(CommonVerticalStack);

            StackLayout ReceiptHeaderStack = new StackLayout();
            ReceiptHeaderStack.Style = GetStaticResource<Style>("ReceiptHeaderStackStyle");
            OnPlatform<Thickness> OnPlatformpadding = new OnPlatform<Thickness>();
            OnPlatformpadding.Android = GetStaticResource<Thickness>("NextAppointmentHeadingStackAndroid");
            OnPlatformpadding.iOS = GetStaticResource<Thickness>("NextAppointmentHeadingStackios");
            ReceiptHeaderStack.Padding = (Thickness)OnPlatformpadding;

            Label NextAppointmentText = new Label();
            NextAppointmentText.SetBinding(Label.TextProperty, new Binding("[ReceiptDetails]", source: GetStaticResource<object>("Localized")));
            NextAppointmentText.Style = GetStaticResource<Style>("NextAppointmentHeadingLabel");
            NextAppointmentText.AutomationId = "auNextAppointmentHeading";
            ReceiptHeaderStack.Children.Add(NextAppointmentText);
            CommonStack.Children.Add(ReceiptHeaderStack);

            StackLayout DateAndTimeStack = new StackLayout();
            DateAndTimeStack.Padding = new Thickness(15, 15, 0, 0);
            DateAndTimeStack.Orientation = StackOrientation.Vertical;
            DateAndTimeStack.HorizontalOptions = LayoutOptions.FillAndExpand;

            StackLayout DateSpaceStack = new StackLayout();
            DateSpaceStack.Style = GetStaticResource<Style>("CommonSpaceStackBody");
            DateAndTimeStack.Children.Add(DateSpaceStack);

            StackLayout DateHeaderStack = new StackLayout();
            DateHeaderStack.Orientation = StackOrientation.Horizontal;

            Label DateTextLabel = new Label();
            DateTextLabel.SetBinding(Label.TextProperty, new Binding("[DateText]", source: GetStaticResource<object>("Localized")));
            DateTextLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            DateTextLabel.AutomationId = "auDateText";
            DateHeaderStack.Children.Add(DateTextLabel);

            Label DateLabel = new Label();
            DateLabel.SetBinding(Label.TextProperty, new Binding("Model.FuelDatesubmit"));
            DateLabel.Style = GetStaticResource<Style>("UVSVehicleInfoDataBoldLabel");
            DateLabel.AutomationId = "auFuelDate";
            DateHeaderStack.Children.Add(DateLabel);
            DateAndTimeStack.Children.Add(DateHeaderStack);

            StackLayout StateSpaceStack = new StackLayout();
            StateSpaceStack.Style = GetStaticResource<Style>("CommonSpaceStackBody");
            DateAndTimeStack.Children.Add(StateSpaceStack);

            StackLayout TimeHeaderStack = new StackLayout();
            TimeHeaderStack.Orientation = StackOrientation.Horizontal;

            Label StateTextLabel = new Label();
            StateTextLabel.SetBinding(Label.TextProperty, new Binding("[StateText]", source: GetStaticResource<object>("Localized")));
            StateTextLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            StateTextLabel.AutomationId = "auStateText";
            TimeHeaderStack.Children.Add(StateTextLabel);

            Label StateLabel = new Label();
            StateLabel.SetBinding(Label.TextProperty, new Binding("Model.SelectedState"));
            StateLabel.Style = GetStaticResource<Style>("UVSVehicleInfoDataBoldLabel");
            StateLabel.AutomationId = "auState";
            TimeHeaderStack.Children.Add(StateLabel);
            DateAndTimeStack.Children.Add(TimeHeaderStack);

            StackLayout PriceSpaceStack = new StackLayout();
            PriceSpaceStack.Style = GetStaticResource<Style>("CommonSpaceStackBody");
            DateAndTimeStack.Children.Add(PriceSpaceStack);

            Grid PriceInGalGrid = new Grid();
            PriceInGalGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            PriceInGalGrid.VerticalOptions = LayoutOptions.Center;
            PriceInGalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            StackLayout CommonGrid_Left = new StackLayout();
            Grid.SetColumn(CommonGrid_Left, 0);
            CommonGrid_Left.Orientation = StackOrientation.Horizontal;

            Label Grid_LeftHeading = new Label();
            Grid_LeftHeading.SetBinding(Label.TextProperty, new Binding("Model.PricePerGallonText"));
            Grid_LeftHeading.Style = GetStaticResource<Style>("CondensedLabelStyle");
            Grid_LeftHeading.AutomationId = "auGallonText";
            CommonGrid_Left.Children.Add(Grid_LeftHeading);

            Label PriceGalounsText = new Label();
            PriceGalounsText.SetBinding(Label.TextProperty, new Binding("Model.TotalpriceperGallon"));
            PriceGalounsText.Style = GetStaticResource<Style>("UVSVehicleInfoDataBoldLabel");
            PriceGalounsText.LineBreakMode = LineBreakMode.WordWrap;
            PriceGalounsText.AutomationId = "auPrice";
            CommonGrid_Left.Children.Add(PriceGalounsText);
            PriceInGalGrid.Children.Add(CommonGrid_Left);
            DateAndTimeStack.Children.Add(PriceInGalGrid);

            StackLayout GallonSpaceStack = new StackLayout();
            GallonSpaceStack.Style = GetStaticResource<Style>("CommonSpaceStackBody");
            DateAndTimeStack.Children.Add(GallonSpaceStack);

            Grid GallonsGrid = new Grid();
            GallonsGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            GallonsGrid.VerticalOptions = LayoutOptions.Center;
            GallonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            StackLayout ReceiptHeaderStack2 = new StackLayout();
            ReceiptHeaderStack2.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(ReceiptHeaderStack2, 0);

            Label NumOfGallonLabel = new Label();
            NumOfGallonLabel.SetBinding(Label.TextProperty, new Binding("Model.GallonsText"));
            NumOfGallonLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            NumOfGallonLabel.AutomationId = "auGallonsText";
            ReceiptHeaderStack2.Children.Add(NumOfGallonLabel);

            Label galallonslbl = new Label();
            galallonslbl.SetBinding(Label.TextProperty, new Binding("Model.Gallons"));
            galallonslbl.Style = GetStaticResource<Style>("UVSVehicleInfoDataBoldLabel");
            galallonslbl.AutomationId = "auGallons";
            ReceiptHeaderStack2.Children.Add(galallonslbl);
            GallonsGrid.Children.Add(ReceiptHeaderStack2);
            DateAndTimeStack.Children.Add(GallonsGrid);

            StackLayout TotalSpaceStack = new StackLayout();
            TotalSpaceStack.Style = GetStaticResource<Style>("CommonSpaceStackBody");
            DateAndTimeStack.Children.Add(TotalSpaceStack);

            StackLayout ReceiptHeaderStack3 = new StackLayout();
            ReceiptHeaderStack3.Orientation = StackOrientation.Horizontal;

            Label TotalTextLabel = new Label();
            TotalTextLabel.SetBinding(Label.TextProperty, new Binding("[TotalText]", source: GetStaticResource<object>("Localized")));
            TotalTextLabel.Style = GetStaticResource<Style>("CondensedLabelStyle");
            TotalTextLabel.AutomationId = "auTotalText";
            ReceiptHeaderStack3.Children.Add(TotalTextLabel);

            Label TotalPriceLabel = new Label();
            TotalPriceLabel.SetBinding(Label.TextProperty, new Binding("Model.Totalprice"));
            TotalPriceLabel.Style = GetStaticResource<Style>("UVSVehicleInfoDataBoldLabel");
            TotalPriceLabel.LineBreakMode = LineBreakMode.WordWrap;
            TotalPriceLabel.AutomationId = "auTotal";
            ReceiptHeaderStack3.Children.Add(TotalPriceLabel);
            DateAndTimeStack.Children.Add(ReceiptHeaderStack3);
            CommonStack.Children.Add(DateAndTimeStack);

            this.Content = CommonStack;
        }

        private static T GetStaticResource<T>(string key)
        {
            // The cast throws if the stored resource is not of type T.
            return (T)Application.Current.Resources[key];
        }
    }
}
