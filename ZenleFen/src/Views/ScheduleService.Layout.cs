/*
 * Builds the schedule service page in code as one AbsoluteLayout. It holds a search header with
 * group and scan buttons, and a list area with VIN-type and date-type pickers above the service
 * list. A no-data label, a busy indicator and a warning overlay follow, each shown through a
 * view-model binding.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    public partial class ScheduleService : MvxContentPage<UnitDetailsViewModel>
    {
        private StackLayout entryStack;
        private Header layoutHamburgerMenu;
        private PageHeader pageHeader;
        private AbsoluteLayout SearchEntryLayout;
        private StackLayout EntrySearchLayout;
        private CustomEntry searchEntryAndroid;
        private StackLayout mygroupsStack;
        private StackLayout scanNowStack;
        private StackLayout listViewStack;
        private Grid HeadingGrid;
        /// <summary>
        /// Left at the default Star width, this is column 1, which holds the VIN-type picker cell.
        /// </summary>
        private ColumnDefinition vehicleColumnwidth;
        private CustomPicker PickerVinType;
        private CustomPicker PickerDateType;
        private CustomListView ScheduleServiceListView;
        private StackLayout NodataLayout;
        private ContentView warnDriverOverLay;

        /// <summary>
        /// Later root children draw over earlier ones, so the warning overlay, added last, covers
        /// the whole page when visible.
        /// </summary>
        private void InitializeComponent()
        {
            T Resource<T>(string key) => (T)Application.Current.Resources[key];

            Thickness PlatformThickness(Thickness iOS, Thickness android)
            {
                if (Device.RuntimePlatform == Device.iOS)
                    return iOS;
                if (Device.RuntimePlatform == Device.Android)
                    return android;
                return default(Thickness);
            }

            var localized = Resource<object>("Localized");

            BackgroundColor = Resource<Color>("AppLevelWhiteBackGroundColor");
            Padding = PlatformThickness(new Thickness(0, 20, 0, 0), default(Thickness));

            var rootLayout = new AbsoluteLayout();

            // Header area with the search entry and the group / scan buttons
            entryStack = new StackLayout { Spacing = Resource<double>("StackSpacing") };
            entryStack.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowHeader");
            AbsoluteLayout.SetLayoutBounds(entryStack, new Rectangle(0, 0, 1, 0.45));
            AbsoluteLayout.SetLayoutFlags(entryStack, AbsoluteLayoutFlags.All);

            layoutHamburgerMenu = new Header();
            layoutHamburgerMenu.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowHeader");
            entryStack.Children.Add(layoutHamburgerMenu);

            pageHeader = new PageHeader();
            pageHeader.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowHeader");
            entryStack.Children.Add(pageHeader);

            SearchEntryLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            SearchEntryLayout.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowHeader");

            var backgroundImage = new Image
            {
                Source = ImageSource.FromFile("ScheduleServiceBg.png"),
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "auScheduleServiceBg"
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            SearchEntryLayout.Children.Add(backgroundImage);

            var searchContainer = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(searchContainer, new Rectangle(0, 0.42, 1, 0.32));
            AbsoluteLayout.SetLayoutFlags(searchContainer, AbsoluteLayoutFlags.All);

            EntrySearchLayout = new StackLayout
            {
                Style = Resource<Style>("ServiceSearchLocationLayout"),
                Margin = new Thickness(15, 10, 15, 0),
                VerticalOptions = LayoutOptions.Center
            };
            EntrySearchLayout.SetBinding(VisualElement.IsEnabledProperty, "SpeedComponentEnabled");
            var searchEntryTap = new TapGestureRecognizer();
            searchEntryTap.Tapped += SearchEntryStackTapped;
            EntrySearchLayout.GestureRecognizers.Add(searchEntryTap);

            searchEntryAndroid = new CustomEntry
            {
                PlaceholderColor = Resource<Color>("AppLevelDarkGrayBarColor"),
                Style = Resource<Style>("EntryStyle"),
                Margin = new Thickness(-10, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "auEmailAddress"
            };
            searchEntryAndroid.SetBinding(Entry.TextProperty, "Model.SearchVehicleText");
            searchEntryAndroid.SetBinding(CustomEntry.BorderColorsProperty, "Model.EmailEntryBordercolor");
            searchEntryAndroid.SetBinding(Entry.PlaceholderProperty, new Binding("[SearchByVINVehicleText]", source: localized));
            searchEntryAndroid.returnType = ReturnType.Search;
            EntrySearchLayout.Children.Add(searchEntryAndroid);

            var clearImageStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = Resource<double>("StackSpacing"),
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 40,
                WidthRequest = 40
            };
            var clearStackTap = new TapGestureRecognizer();
            clearStackTap.Tapped += ClearImagetapped_Tapped;
            clearImageStack.GestureRecognizers.Add(clearStackTap);

            var searchImage = new Image
            {
                Style = Resource<Style>("SearchGrayImageStyle"),
                AutomationId = "auSearchgrayIcon"
            };
            searchImage.SetBinding(Image.SourceProperty, "Model.SearchImage");
            var searchImageTap = new TapGestureRecognizer();
            searchImageTap.Tapped += ClearImagetapped_Tapped;
            searchImage.GestureRecognizers.Add(searchImageTap);
            clearImageStack.Children.Add(searchImage);

            EntrySearchLayout.Children.Add(clearImageStack);
            searchContainer.Children.Add(EntrySearchLayout);
            SearchEntryLayout.Children.Add(searchContainer);

            mygroupsStack = new StackLayout { Style = Resource<Style>("MyGroupButtonStack") };
            AbsoluteLayout.SetLayoutBounds(mygroupsStack, new Rectangle(0.9, 0.8, -1, -1));
            AbsoluteLayout.SetLayoutFlags(mygroupsStack, AbsoluteLayoutFlags.PositionProportional);
            mygroupsStack.SetBinding(VisualElement.IsVisibleProperty, "Model.IsVisibleMyGroupsButton");
            var myGroupsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            myGroupsTap.Tapped += MyGroupsTapGestureRecognizer_OnTapped;
            mygroupsStack.GestureRecognizers.Add(myGroupsTap);

            var myGroupsLabel = new Label
            {
                Style = Resource<Style>("MyGroupButtonLabel"),
                AutomationId = "auMyGroups"
            };
            myGroupsLabel.SetBinding(Label.TextProperty, new Binding("[MyGroupsButtonText]", source: localized));
            mygroupsStack.Children.Add(myGroupsLabel);
            SearchEntryLayout.Children.Add(mygroupsStack);

            scanNowStack = new StackLayout { Style = Resource<Style>("MyGroupButtonStack") };
            AbsoluteLayout.SetLayoutBounds(scanNowStack, new Rectangle(0.9, 0.8, -1, -1));
            AbsoluteLayout.SetLayoutFlags(scanNowStack, AbsoluteLayoutFlags.PositionProportional);
            scanNowStack.SetBinding(VisualElement.IsVisibleProperty, "Model.IsVisibleMyScanButton");
            var myScanTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            myScanTap.Tapped += MyScanTapGestureRecognizer_OnTapped;
            scanNowStack.GestureRecognizers.Add(myScanTap);

            var scanLabel = new Label
            {
                Style = Resource<Style>("MyGroupButtonLabel"),
                AutomationId = "auMyGroups"
            };
            scanLabel.SetBinding(Label.TextProperty, new Binding("[ScanButtonText]", source: localized));
            scanNowStack.Children.Add(scanLabel);
            SearchEntryLayout.Children.Add(scanNowStack);

            entryStack.Children.Add(SearchEntryLayout);
            rootLayout.Children.Add(entryStack);

            // List area with the filter pickers and the service list
            listViewStack = new StackLayout
            {
                Spacing = Resource<double>("StackSpacing"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("AppLevelWhiteBackGroundColor")
            };
            AbsoluteLayout.SetLayoutBounds(listViewStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listViewStack, AbsoluteLayoutFlags.All);

            HeadingGrid = new Grid { Style = Resource<Style>("PickerGrayBarStyle") };
            HeadingGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            vehicleColumnwidth = new ColumnDefinition();
            HeadingGrid.ColumnDefinitions.Add(vehicleColumnwidth);
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var vinTypeCell = new StackLayout();
            Grid.SetRow(vinTypeCell, 0);
            Grid.SetColumn(vinTypeCell, 1);

            var vinTypeStack = new StackLayout
            {
                Style = Resource<Style>("HorizontalStackStyle"),
                Margin = PlatformThickness(Resource<Thickness>("PickerVINStackMargin"), new Thickness(0, 1, 0, 0))
            };
            var vinTypeStackTap = new TapGestureRecognizer();
            vinTypeStackTap.Tapped += VinTypeDropdownImgTapped;
            vinTypeStack.GestureRecognizers.Add(vinTypeStackTap);

            PickerVinType = new CustomPicker
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "auVinTypePicker",
                Margin = PlatformThickness(Resource<Thickness>("PickerMargin"), Resource<Thickness>("PickerMarginAndroid"))
            };
            PickerVinType.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowLeftColumn");
            PickerVinType.SetBinding(Picker.SelectedIndexProperty, "Model.SelectedVinTypeIndex");
            PickerVinType.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
            PickerVinType.SetBinding(Picker.ItemsSourceProperty, "Model.ListVinType");
            PickerVinType.SelectedIndexChanged += PickerVinType_SelectedIndexChanged;
            vinTypeStack.Children.Add(PickerVinType);

            var vinTypeDropDownImage = new Image
            {
                Source = ImageSource.FromFile("dropdowncircle.png"),
                AutomationId = "auVinTypeDropDownIcon",
                Margin = PlatformThickness(Resource<Thickness>("PickerImageMargin"), Resource<Thickness>("PickerMarginAndroid"))
            };
            vinTypeDropDownImage.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowLeftColumn");
            var vinTypeImageTap = new TapGestureRecognizer();
            vinTypeImageTap.Tapped += VinTypeDropdownImgTapped;
            vinTypeDropDownImage.GestureRecognizers.Add(vinTypeImageTap);
            vinTypeStack.Children.Add(vinTypeDropDownImage);

            vinTypeCell.Children.Add(vinTypeStack);
            HeadingGrid.Children.Add(vinTypeCell);

            var dateTypeStack = new StackLayout
            {
                Style = Resource<Style>("HorizontalStackStyle"),
                HorizontalOptions = LayoutOptions.End,
                Margin = PlatformThickness(default(Thickness), new Thickness(0, 1, 0, 0))
            };
            Grid.SetRow(dateTypeStack, 0);
            Grid.SetColumn(dateTypeStack, 2);
            var dateTypeStackTap = new TapGestureRecognizer();
            dateTypeStackTap.Tapped += DateTypeDropdownImgTapped;
            dateTypeStack.GestureRecognizers.Add(dateTypeStackTap);

            PickerDateType = new CustomPicker
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "auDateTypePicker",
                Margin = PlatformThickness(Resource<Thickness>("PickerDateTypeMargin"), Resource<Thickness>("PickerDateTypeImageMarginAndroid"))
            };
            PickerDateType.SetBinding(Picker.ItemsSourceProperty, "Model.ListDateType");
            PickerDateType.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
            PickerDateType.SetBinding(Picker.SelectedIndexProperty, "Model.SelectedPickerDateTypeIndex");
            PickerDateType.SelectedIndexChanged += PickerDateType_SelectedIndexChanged;
            dateTypeStack.Children.Add(PickerDateType);

            var dateTypeDropDownImage = new Image
            {
                Source = ImageSource.FromFile("dropdowncircle.png"),
                AutomationId = "auDateTypeDropDownIcon",
                Margin = PlatformThickness(Resource<Thickness>("PickerDateTypeImageMargin"), Resource<Thickness>("PickerDateTypeImageMarginAndroid"))
            };
            var dateTypeImageTap = new TapGestureRecognizer();
            dateTypeImageTap.Tapped += DateTypeDropdownImgTapped;
            dateTypeDropDownImage.GestureRecognizers.Add(dateTypeImageTap);
            dateTypeStack.Children.Add(dateTypeDropDownImage);

            HeadingGrid.Children.Add(dateTypeStack);
            listViewStack.Children.Add(HeadingGrid);

            ScheduleServiceListView = new CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Resource<Color>("AppLevelWhiteBackGroundColor")
            };
            ScheduleServiceListView.SetBinding(ListView.ItemsSourceProperty, "Model.ScheduleServiceList");
            ScheduleServiceListView.ItemTapped += ScheduleServiceListView_ItemTapped;
            AutomationProperties.SetIsInAccessibleTree(ScheduleServiceListView, false);
            ScheduleServiceListView.ItemTemplate = new DataTemplate(CreateScheduleServiceViewCell);
            listViewStack.Children.Add(ScheduleServiceListView);

            rootLayout.Children.Add(listViewStack);

            // No data message
            NodataLayout = new StackLayout { Style = Resource<Style>("NodataStackStyle") };
            AbsoluteLayout.SetLayoutFlags(NodataLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(NodataLayout, new Rectangle(0.5, 0.75, -1, -1));
            NodataLayout.SetBinding(VisualElement.IsVisibleProperty, "Model.IsNoDataFound");

            var noDataLabel = new Label { Style = Resource<Style>("NoDataLabel") };
            noDataLabel.SetBinding(Label.TextProperty, new Binding("[NoDataText]", source: localized));
            NodataLayout.Children.Add(noDataLabel);
            rootLayout.Children.Add(NodataLayout);

            // Busy indicator
            var pageLoading = new PageLoading();
            pageLoading.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowBusyIndicator");
            rootLayout.Children.Add(pageLoading);

            // Driver warning overlay
            warnDriverOverLay = new ContentView
            {
                BackgroundColor = Resource<Color>("OverLayColor"),
                Content = new WarnDriverOverLay()
            };
            AbsoluteLayout.SetLayoutBounds(warnDriverOverLay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(warnDriverOverLay, AbsoluteLayoutFlags.All);
            warnDriverOverLay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWarnUserOverLayVisible", BindingMode.TwoWay));
            rootLayout.Children.Add(warnDriverOverLay);

            Content = rootLayout;
        }
    }
}
