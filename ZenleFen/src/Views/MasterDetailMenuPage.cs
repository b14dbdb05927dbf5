/*
 * Builds the slide-out master menu of a master/detail page in code: a header with logo and close
 * button, a column of localized menu entries, footer links, and a busy overlay. Entry text binds
 * by indexer into the "Localized" application resource. Every tap binds a command by name on the
 * view model through CreateTap, so the page has no event handlers of its own. CreateMenuItem and
 * CreateFooterLink share the styling, and PlatformFont picks each font string. The Localized
 * resource must be in Application.Current.Resources before construction, because the build reads
 * it first.
 */
using System.Linq.Expressions;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Master)]
    public partial class MasterDetailMenuPage : MvxContentPage<MasterDetailMenuViewModel>
    {
        /// <summary>
        /// Android resolves a bundled font as "file#family"; iOS takes the family name alone, so
        /// each font needs both forms.
        /// </summary>
        private const string BoldFontIos = "HelveticaNeueLTStd-BdCn";
        private const string BoldFontAndroid = "HelveticaNeueLTStd-BdCn.otf#HelveticaNeueLTStd-BdCn";
        private const string RegularFontIos = "HelveticaNeueLTStd-Cn";
        private const string RegularFontAndroid = "HelveticaNeueLTStd-Cn.otf#HelveticaNeueLTStd-Cn";

        private StackLayout mainStack;
        /// <summary>
        /// The label fields are created in InitializeComponent before CreateMenuItem styles them;
        /// the home entry uses an unnamed Label, so no field refers to it.
        /// </summary>
        private Label RoadSideAssistance;
        private Label ScheduleMaintenance;
        private Label ViewFleet;
        private Label LogFuelReceipts;
        private Label eDVIR;
        private Label Checkin;
        private Label RentAVehicle;
        private Label BrowseVehicles;
        private Label ManageProfile;
        private StackLayout bottomStack;
        private CustomUnderLineLabel lblTandC;
        private CustomUnderLineLabel lblContact;
        private CustomUnderLineLabel lblLogout;
        private ContentView busyIndicatorLayout;

        public MasterDetailMenuPage()
        {
            // Calls the class's own private InitializeComponent, which builds the whole visual
            // tree in code and sets it as Content.
            InitializeComponent();
        }

        /// <summary>
        /// The busy overlay is added after the content so it draws on top and covers the menu while
        /// BusyIndicator is true.
        /// </summary>
        private void InitializeComponent()
        {
            var localized = Application.Current.Resources["Localized"];

            Title = "Master";
            Icon = "menu8.png";
            BackgroundColor = Color.Black;
            BackgroundImage = "menubg.png";
            AutomationId = "auHamburger";

            // Header with logo and close button
            var logo = new Image
            {
                Source = ImageSource.FromFile("menuryderlogo.png"),
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "auMenuAlrarelLogo"
            };
            logo.GestureRecognizers.Add(CreateTap("SwitchtoKioskCommand"));

            var logoStack = new StackLayout { Padding = new Thickness(10) };
            logoStack.GestureRecognizers.Add(CreateTap("SwitchtoKioskCommand"));
            logoStack.Children.Add(logo);

            var close = new Image
            {
                Source = ImageSource.FromFile("close_white.png"),
                Margin = new Thickness(0, 0, 20, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                AutomationId = "auMenuClose"
            };
            close.GestureRecognizers.Add(CreateTap("MenuCloseCommand"));

            var header = new Grid();
            header.Children.Add(logoStack);
            header.Children.Add(close);

            // Menu entries
            var menuItems = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0
            };
            menuItems.Children.Add(header);

            RoadSideAssistance = new Label();
            ScheduleMaintenance = new Label();
            ViewFleet = new Label();
            this.LogFuelReceipts = new Label();
            this.eDVIR = new Label();
            Checkin = new Label();
            RentAVehicle = new Label();
            BrowseVehicles = new Label();
            this.ManageProfile = new Label();

            menuItems.Children.Add(CreateMenuItem(new Label(), localized, "HomeMapMenuText", "auLocationSearch", "LocationSearchCommand"));
            menuItems.Children.Add(CreateMenuItem(RoadSideAssistance, localized, "RoadSideAssistanceText", "auRoadSideAssistance", "RoadSideAssistanceCommand"));

            var maintenanceItem = CreateMenuItem(ScheduleMaintenance, localized, "ScheduleMaintenanceMenuText", "auScheduleMaintenance", "ScheduleMaintenanceCommand");
            maintenanceItem.SetBinding(VisualElement.IsVisibleProperty, "ShowMaintenance");
            menuItems.Children.Add(maintenanceItem);

            menuItems.Children.Add(CreateMenuItem(ViewFleet, localized, "ViewFleetText", "auViewFleet", "ViewFleetCommand"));
            menuItems.Children.Add(CreateMenuItem(this.LogFuelReceipts, localized, "LogFuelReceiptsText", "auLogFuelReceipts", "LogFuelReceiptsCommand"));
            menuItems.Children.Add(CreateMenuItem(this.eDVIR, localized, "eDVIR", "aueDVIR", "eDVIRCommand"));
            menuItems.Children.Add(CreateMenuItem(Checkin, localized, "Checkin", "auCheckin", "CheckinCommand"));
            menuItems.Children.Add(CreateMenuItem(RentAVehicle, localized, "Rent_A_Vehicle_Text", "auRentAVehicle", "RentalLinkCommand"));
            menuItems.Children.Add(CreateMenuItem(BrowseVehicles, localized, "Browse_Vehicles", "auBrowseVehicles", "BrowseVehiclesCommand"));

            var profileItem = CreateMenuItem(this.ManageProfile, localized, "MyProfile", "auManageProfile", "ManageProfileCommand");
            profileItem.SetBinding(VisualElement.IsVisibleProperty, "ManageProfileVisible");
            menuItems.Children.Add(profileItem);

            // Footer links
            bottomStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0
            };
            bottomStack.Children.Add(new Image
            {
                Source = ImageSource.FromFile("menudivider.png"),
                Margin = new Thickness(0, 10, 0, 0),
                Aspect = Aspect.Fill,
                AutomationId = "auMenuDivider"
            });

            lblTandC = new CustomUnderLineLabel();
            bottomStack.Children.Add(CreateFooterLink(lblTandC, new Thickness(15, 10, 0, 10), "auTandC", "TermsAndConditionsCommand",
                new Binding("[TandCMenuText]", source: localized)));

            lblContact = new CustomUnderLineLabel();
            bottomStack.Children.Add(CreateFooterLink(lblContact, new Thickness(15, 8, 0, 12), "auContactUs", "ContactUsCommand",
                new Binding("[ContactUsMenuText]", source: localized)));

            lblLogout = new CustomUnderLineLabel();
            bottomStack.Children.Add(CreateFooterLink(lblLogout, new Thickness(16, 5, 0, 15), "auLoginOrLogout", "LogoutCommand",
                new Binding("LogoutText")));

            mainStack = new StackLayout
            {
                Margin = new Thickness(0, 35, 0, 20),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainStack.Children.Add(menuItems);
            mainStack.Children.Add(bottomStack);

            var scroll = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = mainStack
            };

            var contentStack = new StackLayout { Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);
            contentStack.Children.Add(scroll);

            // Busy overlay
            var activityIndicator = new ActivityIndicator
            {
                Color = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsRunning = true
            };
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "BusyIndicator");

            busyIndicatorLayout = new ContentView { Content = activityIndicator };
            busyIndicatorLayout.SetBinding(VisualElement.IsVisibleProperty, "BusyIndicator");
            AbsoluteLayout.SetLayoutBounds(busyIndicatorLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyIndicatorLayout, AbsoluteLayoutFlags.All);

            var root = new AbsoluteLayout();
            root.Children.Add(contentStack);
            root.Children.Add(busyIndicatorLayout);

            Content = root;
        }

        /// <summary>
        /// Styles the given label in place and wraps it in a padded stack, so the caller's field
        /// still refers to the label that is shown.
        /// </summary>
        private static StackLayout CreateMenuItem(Label label, object localized, string textKey, string automationId, string commandPath)
        {
            label.LineHeight = 1.2;
            // The indexer path "[key]" looks the text up in the Localized resource, so keys must
            // exist there or the label shows nothing.
            label.SetBinding(Label.TextProperty, new Binding("[" + textKey + "]", source: localized));
            label.FontSize = 18;
            label.TextColor = Color.White;
            label.AutomationId = automationId;
            // Uses bold fonts, unlike the footer links, which use the regular ones.
            label.FontFamily = PlatformFont(BoldFontIos, BoldFontAndroid);
            label.GestureRecognizers.Add(CreateTap(commandPath));

            // The 35 top padding sets the gap between entries because the menu stack itself uses
            // zero spacing.
            var item = new StackLayout { Padding = new Thickness(15, 35, 15, 0), Spacing = 0 };
            item.Children.Add(label);
            return item;
        }

        /// <summary>
        /// Takes the text binding from the caller because the logout link binds LogoutText on the
        /// view model, while the other links read the Localized resource.
        /// </summary>
        private static StackLayout CreateFooterLink(CustomUnderLineLabel label, Thickness padding, string automationId, string commandPath, BindingBase textBinding)
        {
            var link = new StackLayout { Padding = padding, HorizontalOptions = LayoutOptions.StartAndExpand };
            // The tap sits on the padded container, so the whole padded area is tappable, not just
            // the text.
            link.GestureRecognizers.Add(CreateTap(commandPath));

            label.HorizontalTextAlignment = TextAlignment.Center;
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.AutomationId = automationId;
            // Underlining is turned on through the custom label's bindable property rather than a
            // plain property.
            label.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
            label.SetBinding(Label.TextProperty, textBinding);
            label.FontSize = 14;
            label.TextColor = Color.White;
            label.FontFamily = PlatformFont(RegularFontIos, RegularFontAndroid);

            // The label goes in after styling, so the stack's tap covers the text as well.
            link.Children.Add(label);
            return link;
        }

        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command path binds against the tap's inherited BindingContext, the view model,
            // so it must match a command property name there.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// Any platform other than iOS or Android gets null, which leaves the label on the default
        /// font.
        /// </summary>
        private static string PlatformFont(string iosFont, string androidFont)
        {
            // For example, a bold label on Android gets
            // "HelveticaNeueLTStd-BdCn.otf#HelveticaNeueLTStd-BdCn", while on iOS it gets
            // "HelveticaNeueLTStd-BdCn".
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iosFont;
                case Device.Android:
                    return androidFont;
                default:
                    return null;
            }
        }
    }
}
