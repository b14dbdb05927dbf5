/*
 * Builds the page in code. A header with banner and search entry, a gray bar with VIN-type and
 * location pickers, the vehicle list, a save button, a no-data message and a busy overlay all sit
 * in one absolute layout. Controls bind to "Model." view model properties and localized strings,
 * and taps and picker changes go to the page's handlers.
 */
using System.Linq;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Xamarin.Essentials;

namespace ZenleFen.Views
{
    public partial class NewVehicleGroup : MvxContentPage<NewVehicleGroupViewModel>
    {
        private StackLayout entryStack;
        private Header layoutHamburgerMenu;
        private PageHeader pageHeader;
        private AbsoluteLayout SearchEntryLayout;
        private StackLayout EntrySearchLayout;
        private CustomEntry searchEntryAndroid;
        private StackLayout listViewStack;
        private Grid HeadingGrid;
        /// <summary>
        /// Second HeadingGrid column, built with default width and kept as a field.
        /// </summary>
        private ColumnDefinition vehicleColumnwidth;
        private CustomPicker PickerVinType;
        private CustomPicker PickerDateType;
        private CustomListView NewVehicleGroupListView;
        private StackLayout saveLayout;
        private StackLayout NodataLayout;

        private static T FromResources<T>(string key)
        {
            // An absent key or a value of another type throws.
            return (T)Application.Current.Resources[key];
        }

        private static T OnPlatformValue<T>(T iOS, T android)
        {
            if (Device.RuntimePlatform == Device.iOS)
                return iOS;
            if (Device.RuntimePlatform == Device.Android)
                return android;
            // On any other platform the result is the type's default, for example a zero Thickness
            // or a null string.
            return default(T);
        }

        private static TapGestureRecognizer Tap(EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            return tap;
        }

        private void InitializeComponent()
        {
            Padding = OnPlatformValue(new Thickness(0, 20, 0, 0), default(Thickness));

            var rootLayout = new AbsoluteLayout();

            // Header area with banner image and search entry
            layoutHamburgerMenu = new Header();
            pageHeader = new PageHeader();

            var manageFleetImage = new Image
            {
                Source = "ManageFleetImage.png",
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "auManageFleetImage"
            };
            AbsoluteLayout.SetLayoutBounds(manageFleetImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(manageFleetImage, AbsoluteLayoutFlags.All);

            searchEntryAndroid = new CustomEntry
            {
                PlaceholderColor = FromResources<Color>("AppLevelDarkGrayBarColor"),
                Style = FromResources<Style>("EntryStyle"),
                Margin = new Thickness(-10, 0, 0, 0),
                returnType = ReturnType.Search,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = "auSearchEntry"
            };
            searchEntryAndroid.SetBinding(Entry.TextProperty, new Binding("Model.SearchVehicleText"));
            searchEntryAndroid.SetBinding(CustomEntry.BorderColorsProperty, new Binding("Model.EmailEntryBordercolor"));
            searchEntryAndroid.SetBinding(Entry.PlaceholderProperty, new Binding("[SearchByVINVehicleText]", source: FromResources<object>("Localized")));

            var searchImage = new Image
            {
                Style = FromResources<Style>("SearchGrayImageStyle"),
                AutomationId = "auSearchgrayIcon"
            };
            searchImage.SetBinding(Image.SourceProperty, new Binding("Model.SearchImage"));
            searchImage.GestureRecognizers.Add(Tap(ClearImagetapped_Tapped));

            var clearSearchLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = FromResources<double>("StackSpacing"),
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 40,
                WidthRequest = 40
            };
            clearSearchLayout.GestureRecognizers.Add(Tap(ClearImagetapped_Tapped));
            clearSearchLayout.Children.Add(searchImage);

            EntrySearchLayout = new StackLayout
            {
                Style = FromResources<Style>("ServiceSearchLocationLayout"),
                Margin = new Thickness(15, 10, 15, 0),
                VerticalOptions = LayoutOptions.Center
            };
            EntrySearchLayout.GestureRecognizers.Add(Tap(SearchEntryStackTapped));
            EntrySearchLayout.Children.Add(searchEntryAndroid);
            EntrySearchLayout.Children.Add(clearSearchLayout);

            var searchContainer = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(searchContainer, new Rectangle(0, 0.42, 1, 0.32));
            AbsoluteLayout.SetLayoutFlags(searchContainer, AbsoluteLayoutFlags.All);
            searchContainer.Children.Add(EntrySearchLayout);

            var descriptionLabel = new Label
            {
                Style = FromResources<Style>("MyGroupButtonLabel"),
                AutomationId = "auMyNewGroupDescription"
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("[NewGroupDescription]", source: FromResources<object>("Localized")));

            var descriptionLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(descriptionLayout, new Rectangle(0.5, 0.8, -1, -1));
            AbsoluteLayout.SetLayoutFlags(descriptionLayout, AbsoluteLayoutFlags.PositionProportional);
            descriptionLayout.Children.Add(descriptionLabel);

            SearchEntryLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            SearchEntryLayout.Children.Add(manageFleetImage);
            SearchEntryLayout.Children.Add(searchContainer);
            SearchEntryLayout.Children.Add(descriptionLayout);

            entryStack = new StackLayout { Spacing = FromResources<double>("StackSpacing") };
            entryStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.ShowHeader"));
            AbsoluteLayout.SetLayoutBounds(entryStack, new Rectangle(0, 0, 1, 0.45));
            AbsoluteLayout.SetLayoutFlags(entryStack, AbsoluteLayoutFlags.All);
            entryStack.Children.Add(layoutHamburgerMenu);
            entryStack.Children.Add(pageHeader);
            entryStack.Children.Add(SearchEntryLayout);
            rootLayout.Children.Add(entryStack);

            // VIN type picker column
            PickerVinType = new CustomPicker
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "auVinTypePicker"
            };
            PickerVinType.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.ShowLeftColumn"));
            PickerVinType.SetBinding(Picker.SelectedIndexProperty, new Binding("Model.SelectedVinTypeIndex"));
            PickerVinType.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
            PickerVinType.SetBinding(Picker.ItemsSourceProperty, new Binding("Model.ListVinType"));
            PickerVinType.SelectedIndexChanged += PickerVinType_SelectedIndexChanged;
            PickerVinType.SetValue(CustomPicker.CustomFontFamilyProperty,
                OnPlatformValue(FromResources<string>("IOSCondensedFontFamily"), FromResources<string>("AndroidCondensedFontFamily")));
            PickerVinType.Margin = OnPlatformValue(FromResources<Thickness>("PickerMarginVinType"), FromResources<Thickness>("PickerMarginAndroid"));

            var vinTypeDropdownImage = new Image
            {
                Source = "dropdowncircle.png",
                AutomationId = "auVinTypeDropDownIcon",
                Margin = OnPlatformValue(FromResources<Thickness>("PickerImageMargin"), FromResources<Thickness>("PickerMarginAndroid"))
            };
            vinTypeDropdownImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.ShowLeftColumn"));
            vinTypeDropdownImage.GestureRecognizers.Add(Tap(VinTypeDropdownImgTapped));

            var vinTypeLayout = new StackLayout
            {
                Style = FromResources<Style>("HorizontalStackStyle"),
                Margin = OnPlatformValue(FromResources<Thickness>("PickerVINStackMargin"), new Thickness(0, 1, 0, 0))
            };
            vinTypeLayout.GestureRecognizers.Add(Tap(VinTypeDropdownImgTapped));
            vinTypeLayout.Children.Add(PickerVinType);
            vinTypeLayout.Children.Add(vinTypeDropdownImage);

            var vinTypeColumn = new StackLayout();
            Grid.SetRow(vinTypeColumn, 0);
            Grid.SetColumn(vinTypeColumn, 1);
            vinTypeColumn.Children.Add(vinTypeLayout);

            // Location picker column
            PickerDateType = new CustomPicker
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent,
                AutomationId = "auLocationPicker"
            };
            PickerDateType.SetBinding(Picker.ItemsSourceProperty, new Binding("Model.ListLocationName"));
            PickerDateType.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
            PickerDateType.SetBinding(Picker.SelectedIndexProperty, new Binding("Model.SelectedPickerDateTypeIndex"));
            PickerDateType.SelectedIndexChanged += PickerDateType_SelectedIndexChanged;
            PickerDateType.SetValue(CustomPicker.CustomFontFamilyProperty,
                OnPlatformValue(FromResources<string>("IOSCondensedFontFamily"), FromResources<string>("AndroidCondensedFontFamily")));
            PickerDateType.Margin = OnPlatformValue(FromResources<Thickness>("PickerMarginDateType"), FromResources<Thickness>("PickerDateTypeImageMarginAndroid"));

            var dateTypeDropdownImage = new Image
            {
                Source = "dropdowncircle.png",
                AutomationId = "auLocationDropDownIcon",
                Margin = OnPlatformValue(FromResources<Thickness>("PickerDateTypeImageMarginMF"), FromResources<Thickness>("PickerDateTypeImageMarginAndroid"))
            };
            dateTypeDropdownImage.GestureRecognizers.Add(Tap(DateTypeDropdownImgTapped));

            var dateTypeColumn = new StackLayout
            {
                Style = FromResources<Style>("HorizontalStackStyle"),
                HorizontalOptions = LayoutOptions.End,
                Margin = OnPlatformValue(default(Thickness), new Thickness(0, 1, 0, 0))
            };
            Grid.SetRow(dateTypeColumn, 0);
            Grid.SetColumn(dateTypeColumn, 2);
            dateTypeColumn.GestureRecognizers.Add(Tap(DateTypeDropdownImgTapped));
            dateTypeColumn.Children.Add(PickerDateType);
            dateTypeColumn.Children.Add(dateTypeDropdownImage);

            vehicleColumnwidth = new ColumnDefinition();
            HeadingGrid = new Grid
            {
                Style = FromResources<Style>("PickerGrayBarStyle"),
                VerticalOptions = LayoutOptions.End,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(45) },
                    vehicleColumnwidth,
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            HeadingGrid.Children.Add(vinTypeColumn);
            HeadingGrid.Children.Add(dateTypeColumn);

            // Vehicle list
            listViewStack = new StackLayout
            {
                Spacing = FromResources<double>("StackSpacing"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = FromResources<Color>("AppLevelWhiteBackGroundColor")
            };
            AbsoluteLayout.SetLayoutBounds(listViewStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listViewStack, AbsoluteLayoutFlags.All);
            listViewStack.Children.Add(HeadingGrid);

            NewVehicleGroupListView = new CustomListView
            {
                IsListItemSelectionEnable = true,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                AutomationId = "auNewVehicleGroupList"
            };
            NewVehicleGroupListView.SetBinding(ListView.ItemsSourceProperty, new Binding("Model.ScheduleServiceList"));
            AutomationProperties.SetIsInAccessibleTree(NewVehicleGroupListView, false);

            var groupItemTemplate = new DataTemplate();
            var templateLoader = new GroupItemTemplate
            {
                parentValues = new object[] { groupItemTemplate, NewVehicleGroupListView, listViewStack, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)groupItemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            NewVehicleGroupListView.ItemTemplate = groupItemTemplate;

            listViewStack.Children.Add(NewVehicleGroupListView);
            rootLayout.Children.Add(listViewStack);

            // Save button
            var saveImage = new Image
            {
                Source = "SaveTick.png",
                AutomationId = "auSave"
            };
            var saveTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CreateGroupCommand"));
            saveImage.GestureRecognizers.Add(saveTap);

            saveLayout = new StackLayout { Padding = new Thickness(18) };
            AbsoluteLayout.SetLayoutFlags(saveLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(saveLayout, new Rectangle(0, 1, -1, -1));
            saveLayout.Children.Add(saveImage);
            rootLayout.Children.Add(saveLayout);

            // No data message
            var noDataLabel = new Label
            {
                Style = FromResources<Style>("NoDataLabel"),
                AutomationId = "auNodata"
            };
            noDataLabel.SetBinding(Label.TextProperty, new Binding("[NoDataText]", source: FromResources<object>("Localized")));

            NodataLayout = new StackLayout { Style = FromResources<Style>("NodataStackStyle") };
            NodataLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.IsNoDataFound"));
            AbsoluteLayout.SetLayoutFlags(NodataLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(NodataLayout, new Rectangle(0.5, 0.6, -1, -1));
            NodataLayout.Children.Add(noDataLabel);
            rootLayout.Children.Add(NodataLayout);

            // Busy indicator
            var pageLoading = new PageLoading();
            pageLoading.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.ShowBusyIndicator"));
            rootLayout.Children.Add(pageLoading);

            Content = rootLayout;
        }
    }
}
