/*
 * Builds the row template for the ViewGroup list. Each row is a two-column grid, and both columns
 * take the bound ScreenWidth, so the vehicle summary fills one screen width and the action buttons
 * (schedule appointment and vehicle info) start just past it. Swipe, tap, click and long-press
 * events from the row's parts go to handler methods of the page. Styles, colors and converters are
 * looked up by key through GetStaticResource, which checks the page's resources before the
 * application's. The returned ViewCell carries its own name scope, so two of its views can be
 * looked up by name.
 */
using Xamarin.Forms;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using Rg.Plugins.Popup.Contracts;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity;
using ZenleFen.Helpers;
using ZenleFen.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace ZenleFen.Views
{
    public partial class ViewGroup : MvxContentPage<ViewGroupViewModel>
    {
        /// <summary>
        /// The factory below builds a new view tree for every cell it makes. The handlers it
        /// attaches are page instance methods, so all cells report to the same page.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // Each view created here binds against the row item that becomes the cell's binding
            // context. As a result, paths such as "Vehicle" or "ButtonWidth" are read per row.
            return new DataTemplate(() => {
                // Row 0 holds both the summary and the action strip side by side. Row 1 holds only
                // the separator line, and each row's height is sized to its content.
                Grid root = new Grid {
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    }
                };
                ColumnDefinition firstColumn = new ColumnDefinition();
                // Both columns are bound to ScreenWidth, so the grid is twice that wide. For
                // example, a ScreenWidth of 375 gives 750 in total, and the action strip in column
                // 1 begins at x = 375.
                firstColumn.SetBinding(ColumnDefinition.WidthProperty, "ScreenWidth");
                root.ColumnDefinitions.Add(firstColumn);
                ColumnDefinition secondColumn = new ColumnDefinition();
                secondColumn.SetBinding(ColumnDefinition.WidthProperty, "ScreenWidth");
                root.ColumnDefinitions.Add(secondColumn);

                // The StyleId matches the name under which this view is registered in the cell's
                // name scope at the end of the factory.
                SwipeGestureView swipeGestureScheduleView = new SwipeGestureView {
                    Margin = new Thickness(0, 0, 15, 0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    StyleId = "ScheduleServiceViewCell"
                };
                Grid.SetRow(swipeGestureScheduleView, 0);
                Grid.SetColumn(swipeGestureScheduleView, 0);
                swipeGestureScheduleView.SetBinding(VisualElement.WidthRequestProperty, "ScreenWidth");
                // This is the only view in the row that subscribes to SwipeLeft. The action strip
                // and its buttons subscribe only to SwipeRight and their click handlers.
                swipeGestureScheduleView.SwipeLeft += ScheduleService_OnSwipeLeft;
                swipeGestureScheduleView.SwipeRight += ScheduleService_OnSwipeRight;
                swipeGestureScheduleView.Tapped += ScheduleService_OnTapped;

                // Inner layout of the summary has one 60-unit row and five columns. In order they
                // are a 40-unit icon column, a vehicle column bound to VehicleColumnWidth, a
                // warning column bound to ColumnWidth, an 80-unit status/date block and a 20-unit
                // menu column.
                Grid gridMainLayout = new Grid {
                    Margin = (Thickness)GetStaticResource("ListGridMargin")
                };
                gridMainLayout.SetBinding(VisualElement.WidthRequestProperty, "ScreenWidth");
                gridMainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) });
                gridMainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });
                ColumnDefinition vehicleColumn = new ColumnDefinition();
                vehicleColumn.SetBinding(ColumnDefinition.WidthProperty, "VehicleColumnWidth");
                gridMainLayout.ColumnDefinitions.Add(vehicleColumn);
                ColumnDefinition warningColumn = new ColumnDefinition();
                warningColumn.SetBinding(ColumnDefinition.WidthProperty, "ColumnWidth");
                gridMainLayout.ColumnDefinitions.Add(warningColumn);
                gridMainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Absolute) });
                gridMainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) });

                // The truck image gets no Grid.SetRow or SetColumn call, so it takes the defaults:
                // row 0, column 0, the 40-unit icon column.
                Image truckImage = new Image {
                    Style = (Style)GetStaticResource("TruckImageStyle")
                };
                truckImage.SetBinding(Image.SourceProperty, "VehicleIcon");
                truckImage.SetBinding(AutomationBinding.AutomationIdProperty, "TruckAutomationId");
                gridMainLayout.Children.Add(truckImage);

                Label lblVehicle = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = (Style)GetStaticResource("VehicleLabel")
                };
                Grid.SetRow(lblVehicle, 0);
                Grid.SetColumn(lblVehicle, 1);
                lblVehicle.SetBinding(Label.TextProperty, "Vehicle");
                lblVehicle.SetBinding(AutomationBinding.AutomationIdProperty, "VinNumberAutomationId");
                gridMainLayout.Children.Add(lblVehicle);

                Image warningImage = new Image {
                    Style = (Style)GetStaticResource("WarningImageStyle"),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                warningImage.SetBinding(Image.SourceProperty, "WarningIcon");
                // Puts the warning image into the accessibility tree, so assistive tools can reach
                // it.
                AutomationProperties.SetIsInAccessibleTree(warningImage, true);
                Grid.SetRow(warningImage, 0);
                Grid.SetColumn(warningImage, 2);
                warningImage.SetBinding(AutomationBinding.AutomationIdProperty, "WarningIconAutomationId");
                // IsWarningIconVisible also controls the status label in the flex block below, so
                // the icon and that label appear and hide together.
                warningImage.SetBinding(VisualElement.IsVisibleProperty, "IsWarningIconVisible");
                gridMainLayout.Children.Add(warningImage);

                // A vertical flex column in grid column 3 stacks the status label above the date,
                // both centered. Its StyleId matches the second name registered in the cell's name
                // scope.
                FlexLayout flexLayout = new FlexLayout {
                    Direction = FlexDirection.Column,
                    JustifyContent = FlexJustify.Center,
                    AlignItems = FlexAlignItems.Center,
                    StyleId = "auWarningIcon"
                };
                Grid.SetRow(flexLayout, 0);
                Grid.SetColumn(flexLayout, 3);

                Label lblAppointmentDate = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = (Style)GetStaticResource("AppointmentDateLabel"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                // Shows the row's currentStatus text in the DateTextColor color. It carries the
                // same DuedateAutomationId as the date label beneath it.
                lblAppointmentDate.SetBinding(Label.TextProperty, "currentStatus");
                lblAppointmentDate.SetBinding(Label.TextColorProperty, "DateTextColor");
                lblAppointmentDate.SetBinding(AutomationBinding.AutomationIdProperty, "DuedateAutomationId");
                lblAppointmentDate.SetBinding(VisualElement.IsVisibleProperty, "IsWarningIconVisible");
                flexLayout.Children.Add(lblAppointmentDate);

                Label lblDate = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = (Style)GetStaticResource("AppointmentDateLabel"),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                lblDate.SetBinding(Label.TextProperty, "Date");
                // Visibility is not a plain bool here: it is computed from Date through the
                // NullVisibilityConverter resource.
                lblDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("Date", converter: (IValueConverter)GetStaticResource("NullVisibilityConverter")));
                lblDate.SetBinding(Label.TextColorProperty, "DateTextColor");
                lblDate.SetBinding(AutomationBinding.AutomationIdProperty, "DuedateAutomationId");
                flexLayout.Children.Add(lblDate);
                gridMainLayout.Children.Add(flexLayout);

                // The dots image sits inside this stack in column 4, and a long press on the stack
                // goes to Handle_LongPressed.
                LongPressGestureView stackContextMenu = new LongPressGestureView {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Spacing = 0
                };
                stackContextMenu.LongPressed += Handle_LongPressed;
                Grid.SetRow(stackContextMenu, 0);
                Grid.SetColumn(stackContextMenu, 4);
                Image verticalDots = new Image {
                    Style = (Style)GetStaticResource("DotsImageStyle")
                };
                verticalDots.SetBinding(AutomationBinding.AutomationIdProperty, "VerticaldotsAutomationId");
                stackContextMenu.Children.Add(verticalDots);
                gridMainLayout.Children.Add(stackContextMenu);
                // The summary grid goes into the swipe view, and the swipe view goes into column 0
                // of the root.
                swipeGestureScheduleView.Children.Add(gridMainLayout);
                root.Children.Add(swipeGestureScheduleView);

                // Action strip for column 1. Swiping right anywhere on it goes to the same
                // ScheduleService_OnSwipeRight handler as the summary.
                SwipeGestureView swipeGestureServiceView = new SwipeGestureView {
                    Style = (Style)GetStaticResource("HorizontalStackStyle"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                swipeGestureServiceView.SwipeRight += ScheduleService_OnSwipeRight;
                Grid.SetRow(swipeGestureServiceView, 0);
                Grid.SetColumn(swipeGestureServiceView, 1);

                CustomStacklayout viewAppointment = new CustomStacklayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)GetStaticResource("AppLevelRedColor"),
                    Margin = new Thickness(0, 0, 0, -6)
                };
                // The stack and its label each subscribe to SwipeRight and Clicked with the same
                // handlers, so touching either one reaches ViewAppointment_Clicked or the child
                // swipe handler.
                viewAppointment.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
                viewAppointment.Clicked += ViewAppointment_Clicked;
                viewAppointment.SetBinding(VisualElement.WidthRequestProperty, "ButtonWidth");
                // Through InverseBooleanConverter, the appointment button is shown only when the
                // row's HideScheduleService is false.
                viewAppointment.SetBinding(VisualElement.IsVisibleProperty, new Binding("HideScheduleService", converter: (IValueConverter)GetStaticResource("InverseBooleanConverter")));

                // The AutomationId here is a fixed string rather than a binding, so every row's
                // label carries the same id.
                CustomLabel viewAppointmentLbl = new CustomLabel {
                    HeightRequest = 20,
                    FontSize = 15,
                    TextColor = Color.White,
                    Style = (Style)GetStaticResource("BoldLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    AutomationId = "auScheduleAppointment"
                };
                viewAppointmentLbl.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
                viewAppointmentLbl.SetBinding(Label.TextProperty, "AppointmentText");
                viewAppointmentLbl.Clicked += ViewAppointment_Clicked;
                viewAppointment.Children.Add(viewAppointmentLbl);
                swipeGestureServiceView.Children.Add(viewAppointment);

                CustomStacklayout vehicleInfo = new CustomStacklayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)GetStaticResource("AppLevelDarkGrayBarColor"),
                    Margin = new Thickness(0, 0, 0, -6)
                };
                // The vehicle-info button has no visibility binding, so it stays in the strip even
                // when the appointment button is hidden.
                vehicleInfo.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
                vehicleInfo.Clicked += VehicleInfo_Clicked;
                vehicleInfo.SetBinding(VisualElement.WidthRequestProperty, "ButtonWidth");

                CustomLabel lblVehicleInfo = new CustomLabel {
                    HeightRequest = 20,
                    FontSize = 15,
                    TextColor = Color.White,
                    Style = (Style)GetStaticResource("BoldLabelStyle"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 20, 0),
                    AutomationId = "auVehicleInfo"
                };
                lblVehicleInfo.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
                // This binding sets an explicit source, the "Localized" resource, indexed by the
                // key VehicleInfoText. The text therefore does not come from the row item.
                lblVehicleInfo.SetBinding(Label.TextProperty, new Binding("[VehicleInfoText]", source: GetStaticResource("Localized")));
                lblVehicleInfo.Clicked += VehicleInfo_Clicked;
                vehicleInfo.Children.Add(lblVehicleInfo);
                swipeGestureServiceView.Children.Add(vehicleInfo);
                root.Children.Add(swipeGestureServiceView);

                BoxView separationLine = new BoxView {
                    Style = (Style)GetStaticResource("ListViewSeperatorStyle")
                };
                // The separator sits in row 1 and spans both columns, so it runs the full doubled
                // width of the row.
                Grid.SetRow(separationLine, 1);
                Grid.SetColumnSpan(separationLine, 2);
                separationLine.SetBinding(AutomationBinding.AutomationIdProperty, "separationLineAutomationId");
                root.Children.Add(separationLine);

                // Wraps the root in a ViewCell and attaches a new NameScope to it. The two
                // registered names let FindByName on the cell return the summary swipe view and
                // the flex date block.
                ViewCell cell = new ViewCell { View = root };
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("ScheduleServiceViewCell", swipeGestureScheduleView);
                ((INameScope)nameScope).RegisterName("auWarningIcon", flexLayout);
                return cell;
            });
        }

        /// <summary>
        /// Looks a key up in the page's Resources first and uses TryGetValue so a missing key there
        /// is not an error. If the page has no dictionary or no such key, it falls back to the
        /// application's dictionary indexer, which throws when the key is absent there too. Callers
        /// cast the returned object, so a value of the wrong type fails at the cast.
        /// </summary>
        object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
