/*
 * Builds the group page's view tree in code. A header holds a search entry over a background image
 * and edit, share and my-groups buttons. Below it sit a list with two picker filters, a no-data
 * message, a loading overlay and a share panel, all placed in one AbsoluteLayout that becomes
 * Content. Most state comes through bindings to "Model." paths, and taps go to handler methods of
 * the class. InitializeComponent must run before OnSizeAllocated, which writes to
 * SearchEntryLayout.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.Views;
using Plugin.Media.Abstractions;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public partial class ViewGroup : MvxContentPage<ViewModels.ViewGroupViewModel>
    {
        private StackLayout entryStack;
        private Header layoutHamburgerMenu;
        private PageHeader pageHeader;
        private AbsoluteLayout SearchEntryLayout;
        private StackLayout EntrySearchLayout;
        private CustomEntry searchEntryAndroid;
        private StackLayout mygroupsStack;
        private StackLayout listViewStack;
        private Grid HeadingGrid;
        private ColumnDefinition vehicleColumnwidth;
        private CustomPicker PickerVinType;
        private CustomPicker PickerDateType;
        private CustomListView ScheduleServiceListView;
        private StackLayout NodataLayout;
        private ShareVehicleGroup sharegroupName;

        /// <summary>
        /// Last allocated size; starting at 0 lets the first real allocation through.
        /// </summary>
        double width = 0;
        double height = 0;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Skips repeated allocations with an unchanged size.
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;

                if (width > height) //Landscape
                {
                    // For example, 800x400 gives a 480-wide search area.
                    SearchEntryLayout.WidthRequest = width * 0.6;
                }
                else //portrait
                {
                    // A square size also lands here; for example, 400 wide gives 320.
                    SearchEntryLayout.WidthRequest = width - 80;
                }
            }
        }

        private void InitializeComponent()
        {
            object localized = StaticResource<object>("Localized");

            Padding = OnPlatformValue(new Thickness(0, 20, 0, 0), default(Thickness));

            // Header area with search bar and group buttons
            entryStack = new StackLayout { Spacing = StaticResource<double>("StackSpacing") };
            entryStack.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowHeader");
            AbsoluteLayout.SetLayoutBounds(entryStack, new Rectangle(0, 0, 1, 0.45));
            AbsoluteLayout.SetLayoutFlags(entryStack, AbsoluteLayoutFlags.All);

            layoutHamburgerMenu = new Header();
            pageHeader = new PageHeader();
            entryStack.Children.Add(layoutHamburgerMenu);
            entryStack.Children.Add(pageHeader);

            SearchEntryLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            var backgroundImage = new Image
            {
                Source = "ManageFleetImage.png",
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "auManageFleetImage"
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            SearchEntryLayout.Children.Add(backgroundImage);

            var searchOuterStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = 0
            };
            searchOuterStack.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "Model.SearchLayoutBounds");
            AbsoluteLayout.SetLayoutFlags(searchOuterStack, AbsoluteLayoutFlags.All);

            EntrySearchLayout = new StackLayout
            {
                Style = StaticResource<Style>("ServiceSearchLocationLayout"),
                Margin = new Thickness(15, 10, 15, 0),
                VerticalOptions = LayoutOptions.Center
            };
            AddTapped(EntrySearchLayout, SearchEntryStackTapped);

            searchEntryAndroid = new CustomEntry();
            searchEntryAndroid.PlaceholderColor = StaticResource<Color>("AppLevelDarkGrayBarColor");
            searchEntryAndroid.SetBinding(Entry.TextProperty, "Model.SearchVehicleText");
            searchEntryAndroid.SetBinding(CustomEntry.BorderColorsProperty, "Model.EmailEntryBordercolor");
            searchEntryAndroid.SetBinding(Entry.PlaceholderProperty, new Binding("[SearchByVINVehicleText]", source: localized));
            searchEntryAndroid.Style = StaticResource<Style>("EntryStyle");
            searchEntryAndroid.Margin = new Thickness(-10, 0, 0, 0);
            searchEntryAndroid.returnType = ReturnType.Search;
            searchEntryAndroid.HorizontalTextAlignment = TextAlignment.Start;
            searchEntryAndroid.HorizontalOptions = LayoutOptions.StartAndExpand;
            searchEntryAndroid.VerticalOptions = LayoutOptions.CenterAndExpand;
            searchEntryAndroid.AutomationId = "auEmailAddress";
            EntrySearchLayout.Children.Add(searchEntryAndroid);

            var clearStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = StaticResource<double>("StackSpacing"),
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 40,
                WidthRequest = 40
            };
            AddTapped(clearStack, ClearImagetapped_Tapped);

            var searchImage = new Image
            {
                Style = StaticResource<Style>("SearchGrayImageStyle"),
                AutomationId = "auSearchgrayIcon"
            };
            searchImage.SetBinding(Image.SourceProperty, "Model.SearchImage");
            AddTapped(searchImage, ClearImagetapped_Tapped);
            clearStack.Children.Add(searchImage);

            EntrySearchLayout.Children.Add(clearStack);
            searchOuterStack.Children.Add(EntrySearchLayout);
            SearchEntryLayout.Children.Add(searchOuterStack);

            // Edit button
            var editStack = new StackLayout { Style = StaticResource<Style>("MyGroupButtonStack") };
            AbsoluteLayout.SetLayoutBounds(editStack, new Rectangle(0.02, 0.8, -1, -1));
            AbsoluteLayout.SetLayoutFlags(editStack, AbsoluteLayoutFlags.PositionProportional);
            editStack.SetBinding(View.MarginProperty, "MyGroupStackMargin");
            var editStackTap = new TapGestureRecognizer();
            editStackTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditCommand");
            editStack.GestureRecognizers.Add(editStackTap);

            var editLabel = new Label
            {
                Style = StaticResource<Style>("MyGroupButtonLabel"),
                AutomationId = "auEdit"
            };
            editLabel.SetBinding(Label.TextProperty, new Binding("[EditText]", source: localized));
            var editLabelTap = new TapGestureRecognizer();
            editLabelTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditCommand");
            editLabel.GestureRecognizers.Add(editLabelTap);
            editStack.Children.Add(editLabel);
            SearchEntryLayout.Children.Add(editStack);

            // Share button
            var shareStack = new StackLayout { Style = StaticResource<Style>("MyGroupButtonStack") };
            AbsoluteLayout.SetLayoutBounds(shareStack, new Rectangle(0.43, 0.8, -1, -1));
            AbsoluteLayout.SetLayoutFlags(shareStack, AbsoluteLayoutFlags.PositionProportional);
            shareStack.SetBinding(View.MarginProperty, "MyGroupStackMargin");
            AddTapped(shareStack, ShareGroupTapGestureRecognizer_OnTapped);

            var shareLabel = new Label
            {
                Style = StaticResource<Style>("MyGroupButtonLabel"),
                AutomationId = "auShare"
            };
            shareLabel.SetBinding(Label.TextProperty, new Binding("[Share]", source: localized));
            AddTapped(shareLabel, ShareGroupTapGestureRecognizer_OnTapped);
            shareStack.Children.Add(shareLabel);
            SearchEntryLayout.Children.Add(shareStack);

            // My groups button
            mygroupsStack = new StackLayout { Style = StaticResource<Style>("MyGroupButtonStack") };
            AbsoluteLayout.SetLayoutBounds(mygroupsStack, new Rectangle(0.95, 0.8, -1, -1));
            AbsoluteLayout.SetLayoutFlags(mygroupsStack, AbsoluteLayoutFlags.PositionProportional);
            mygroupsStack.SetBinding(View.MarginProperty, "MyGroupStackMargin");
            AddTapped(mygroupsStack, MyGroupsTapGestureRecognizer_OnTapped);

            var myGroupsLabel = new Label
            {
                Style = StaticResource<Style>("MyGroupButtonLabel"),
                AutomationId = "auMyGroups"
            };
            myGroupsLabel.SetBinding(Label.TextProperty, new Binding("[MyGroupsButtonText]", source: localized));
            mygroupsStack.Children.Add(myGroupsLabel);
            SearchEntryLayout.Children.Add(mygroupsStack);

            entryStack.Children.Add(SearchEntryLayout);

            // List area with filter bar
            listViewStack = new StackLayout
            {
                Spacing = StaticResource<double>("StackSpacing"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = StaticResource<Color>("AppLevelWhiteBackGroundColor")
            };
            AbsoluteLayout.SetLayoutBounds(listViewStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listViewStack, AbsoluteLayoutFlags.All);

            HeadingGrid = new Grid { Style = StaticResource<Style>("PickerGrayBarStyle") };
            HeadingGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            vehicleColumnwidth = new ColumnDefinition();
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            HeadingGrid.ColumnDefinitions.Add(vehicleColumnwidth);
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            HeadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var vinTypeOuterStack = new StackLayout();
            Grid.SetRow(vinTypeOuterStack, 0);
            Grid.SetColumn(vinTypeOuterStack, 1);

            var vinTypeStack = new StackLayout
            {
                Style = StaticResource<Style>("HorizontalStackStyle"),
                Margin = OnPlatformValue(StaticResource<Thickness>("PickerVINStackMargin"), new Thickness(0, 1, 0, 0))
            };
            AddTapped(vinTypeStack, VinTypeDropdownImgTapped);

            PickerVinType = new CustomPicker
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "auVinTypePicker",
                Margin = OnPlatformValue(StaticResource<Thickness>("PickerMargin"), StaticResource<Thickness>("PickerMarginAndroid"))
            };
            PickerVinType.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowLeftColumn");
            PickerVinType.SetBinding(Picker.SelectedIndexProperty, "Model.SelectedVinTypeIndex");
            PickerVinType.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
            PickerVinType.SetBinding(Picker.ItemsSourceProperty, "Model.ListVinType");
            PickerVinType.SelectedIndexChanged += PickerVinType_SelectedIndexChanged;
            PickerVinType.SetValue(CustomPicker.CustomFontFamilyProperty,
                OnPlatformValue(StaticResource<string>("IOSCondensedFontFamily"), StaticResource<string>("AndroidCondensedFontFamily")));
            vinTypeStack.Children.Add(PickerVinType);

            var vinTypeImage = new Image
            {
                Source = "dropdowncircle.png",
                AutomationId = "auVinTypeDropDownIcon",
                Margin = OnPlatformValue(StaticResource<Thickness>("PickerImageMargin"), StaticResource<Thickness>("PickerMarginAndroid"))
            };
            vinTypeImage.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowLeftColumn");
            AddTapped(vinTypeImage, VinTypeDropdownImgTapped);
            vinTypeStack.Children.Add(vinTypeImage);

            vinTypeOuterStack.Children.Add(vinTypeStack);
            HeadingGrid.Children.Add(vinTypeOuterStack);

            var dateTypeStack = new StackLayout
            {
                Style = StaticResource<Style>("HorizontalStackStyle"),
                HorizontalOptions = LayoutOptions.End,
                Margin = OnPlatformValue(default(Thickness), new Thickness(0, 1, 0, 0))
            };
            Grid.SetRow(dateTypeStack, 0);
            Grid.SetColumn(dateTypeStack, 2);
            AddTapped(dateTypeStack, DateTypeDropdownImgTapped);

            PickerDateType = new CustomPicker
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "auDateTypePicker",
                Margin = OnPlatformValue(StaticResource<Thickness>("PickerDateTypeMargin"), StaticResource<Thickness>("PickerDateTypeImageMarginAndroid"))
            };
            PickerDateType.SetBinding(Picker.ItemsSourceProperty, "Model.ListDateType");
            PickerDateType.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
            PickerDateType.SetBinding(Picker.SelectedIndexProperty, "Model.SelectedPickerDateTypeIndex");
            PickerDateType.SelectedIndexChanged += PickerDateType_SelectedIndexChanged;
            PickerDateType.SetValue(CustomPicker.CustomFontFamilyProperty,
                OnPlatformValue(StaticResource<string>("IOSCondensedFontFamily"), StaticResource<string>("AndroidCondensedFontFamily")));
            dateTypeStack.Children.Add(PickerDateType);

            var dateTypeImage = new Image
            {
                Source = "dropdowncircle.png",
                AutomationId = "auDateTypeDropDownIcon",
                Margin = OnPlatformValue(StaticResource<Thickness>("PickerDateTypeImageMargin"), StaticResource<Thickness>("PickerDateTypeImageMarginAndroid"))
            };
            AddTapped(dateTypeImage, DateTypeDropdownImgTapped);
            dateTypeStack.Children.Add(dateTypeImage);

            HeadingGrid.Children.Add(dateTypeStack);
            listViewStack.Children.Add(HeadingGrid);

            ScheduleServiceListView = new CustomListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = StaticResource<Color>("AppLevelWhiteBackGroundColor")
            };
            ScheduleServiceListView.SetBinding(ListView.ItemsSourceProperty, "Model.ScheduleServiceList");
            AutomationProperties.SetIsInAccessibleTree(ScheduleServiceListView, false);
            ScheduleServiceListView.ItemTemplate = LoadDataTemplate();
            listViewStack.Children.Add(ScheduleServiceListView);

            // Empty list message
            NodataLayout = new StackLayout { Style = StaticResource<Style>("NodataStackStyle") };
            AbsoluteLayout.SetLayoutFlags(NodataLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(NodataLayout, new Rectangle(0.5, 0.6, -1, -1));
            NodataLayout.SetBinding(VisualElement.IsVisibleProperty, "Model.IsNoDataFound");

            var noDataLabel = new Label
            {
                Style = StaticResource<Style>("NoDataLabel"),
                AutomationId = "auNodata"
            };
            noDataLabel.SetBinding(Label.TextProperty, new Binding("[NoDataText]", source: localized));
            NodataLayout.Children.Add(noDataLabel);

            var pageLoading = new PageLoading();
            pageLoading.SetBinding(VisualElement.IsVisibleProperty, "Model.ShowBusyIndicator");

            sharegroupName = new ShareVehicleGroup();
            sharegroupName.SetBinding(VisualElement.IsVisibleProperty, "Model.IsShareGroupLayoutVisible");
            AddTapped(sharegroupName, ShareGroupRecognizer_OnTapped);

            var rootLayout = new AbsoluteLayout();
            rootLayout.Children.Add(entryStack);
            rootLayout.Children.Add(listViewStack);
            rootLayout.Children.Add(NodataLayout);
            rootLayout.Children.Add(pageLoading);
            rootLayout.Children.Add(sharegroupName);

            Content = rootLayout;
        }

        private static void AddTapped(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        private static T StaticResource<T>(string key)
        {
            // A missing key or a value of another type throws rather than yielding a default.
            return (T)Application.Current.Resources[key];
        }

        private static T OnPlatformValue<T>(T iOS, T android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    // Other platforms get default(T), such as a zero Thickness or a null string.
                    return default(T);
            }
        }

    }
}
