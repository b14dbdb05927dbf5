/*
 * Builds, in code rather than XAML, the list row shown for each scheduled service, and resolves
 * styles, converters and colours through a lookup that checks the page's resources before the
 * application's. The row is a two-column grid whose columns are both bound to ScreenWidth. The
 * first column holds a swipeable details strip with the vehicle icon and name, a warning icon, the
 * status and date, and a long-press menu. The second column holds the appointment and vehicle-info
 * action buttons, and a separator spans both columns in a second grid row. Every plain binding
 * path resolves against the cell's binding context, and swipe, tap, click and long-press events go
 * to handler methods of this page.
 */
using System;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Helpers;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
	[ZenleFen.Utils.ExcludeFromCodeCoverage]
	public partial class ScheduleService : MvxContentPage<UnitDetailsViewModel>
	{
		#region private functions

		///<Summary>"Looks up a resource of this page, falling back to the application resources."</Summary>
		private object GetStaticResource(string key)
		{
			// A page-level entry wins over an application entry with the same key; the null check
			// covers a page with no resource dictionary.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			// If the key is in neither dictionary, the indexer throws, and callers cast the result
			// directly, so a resource of the wrong type fails at that cast.
			return Application.Current.Resources[key];
		}

		///<Summary>"Builds the list row shown for each scheduled service."</Summary>
		private ViewCell CreateScheduleServiceViewCell()
		{
			// Both columns take ScreenWidth, so the row is two screen widths wide and the actions
			// column begins one ScreenWidth to the right of the details strip.
			var rowGrid = new Grid();
			rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			var serviceColumn = new ColumnDefinition();
			serviceColumn.SetBinding(ColumnDefinition.WidthProperty, "ScreenWidth");
			rowGrid.ColumnDefinitions.Add(serviceColumn);
			var actionsColumn = new ColumnDefinition();
			actionsColumn.SetBinding(ColumnDefinition.WidthProperty, "ScreenWidth");
			rowGrid.ColumnDefinitions.Add(actionsColumn);

			var serviceSwipeView = new SwipeGestureView();
			serviceSwipeView.StyleId = "ScheduleServiceViewCell";
			Grid.SetRow(serviceSwipeView, 0);
			Grid.SetColumn(serviceSwipeView, 0);
			serviceSwipeView.SetBinding(VisualElement.WidthRequestProperty, "ScreenWidth");
			// Left swipe, right swipe and tap each go to a different page handler; only this strip
			// handles SwipeLeft and Tapped.
			serviceSwipeView.SwipeLeft += ScheduleService_OnSwipeLeft;
			serviceSwipeView.SwipeRight += ScheduleService_OnSwipeRight;
			serviceSwipeView.Tapped += ScheduleService_OnTapped;
			serviceSwipeView.Margin = new Thickness(0, 0, 15, 0);
			// The orientation is set through the StackLayout bindable property on the swipe view
			// rather than through a typed property.
			serviceSwipeView.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
			serviceSwipeView.HorizontalOptions = LayoutOptions.FillAndExpand;

			var detailsGrid = new Grid();
			detailsGrid.SetBinding(VisualElement.WidthRequestProperty, "ScreenWidth");
			detailsGrid.Margin = (Thickness)GetStaticResource("ListGridMargin");
			// The details grid has one 60-unit row and five columns: 40 for the truck icon, two
			// bound widths for the vehicle name and warning icon, 80 for status and date, and 20
			// for the menu dots. With VehicleColumnWidth 150 and ColumnWidth 40, the row needs
			// 40+150+40+80+20 = 330 units plus the margin.
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
			var vehicleColumn = new ColumnDefinition();
			vehicleColumn.SetBinding(ColumnDefinition.WidthProperty, "VehicleColumnWidth");
			detailsGrid.ColumnDefinitions.Add(vehicleColumn);
			var warningColumn = new ColumnDefinition();
			warningColumn.SetBinding(ColumnDefinition.WidthProperty, "ColumnWidth");
			detailsGrid.ColumnDefinitions.Add(warningColumn);
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

			var truckImage = new Image();
			truckImage.SetBinding(Image.SourceProperty, "VehicleIcon");
			truckImage.Style = (Style)GetStaticResource("TruckImageStyle");
			truckImage.SetBinding(AutomationBinding.AutomationIdProperty, "TruckAutomationId");
			// No row or column is set, so the truck icon sits in the default cell, row 0 column 0,
			// the 40-unit column.
			detailsGrid.Children.Add(truckImage);

			var vehicleLabel = new Label();
			Grid.SetRow(vehicleLabel, 0);
			Grid.SetColumn(vehicleLabel, 1);
			vehicleLabel.VerticalTextAlignment = TextAlignment.Center;
			vehicleLabel.SetBinding(Label.TextProperty, "Vehicle");
			vehicleLabel.Style = (Style)GetStaticResource("VehicleLabel");
			vehicleLabel.SetBinding(AutomationBinding.AutomationIdProperty, "VinNumberAutomationId");
			detailsGrid.Children.Add(vehicleLabel);

			var warningImage = new Image();
			warningImage.SetBinding(Image.SourceProperty, "WarningIcon");
			AutomationProperties.SetIsInAccessibleTree(warningImage, true);
			warningImage.Style = (Style)GetStaticResource("WarningImageStyle");
			warningImage.HorizontalOptions = LayoutOptions.EndAndExpand;
			Grid.SetRow(warningImage, 0);
			Grid.SetColumn(warningImage, 2);
			warningImage.SetBinding(AutomationBinding.AutomationIdProperty, "WarningIconAutomationId");
			// The warning icon and the status label further down share the IsWarningIconVisible
			// flag, so they appear and disappear together.
			warningImage.SetBinding(VisualElement.IsVisibleProperty, "IsWarningIconVisible");
			detailsGrid.Children.Add(warningImage);

			var statusLayout = new FlexLayout();
			statusLayout.StyleId = "auStatusData";
			// A column flex layout stacks the status label above the date label, centred both ways
			// in the 80-unit column.
			statusLayout.Direction = FlexDirection.Column;
			statusLayout.JustifyContent = FlexJustify.Center;
			statusLayout.AlignItems = FlexAlignItems.Center;
			Grid.SetRow(statusLayout, 0);
			Grid.SetColumn(statusLayout, 3);

			var statusLabel = new Label();
			statusLabel.SetBinding(Label.TextProperty, "currentStatus");
			statusLabel.VerticalTextAlignment = TextAlignment.Center;
			statusLabel.SetBinding(Label.TextColorProperty, "DateTextColor");
			statusLabel.Style = (Style)GetStaticResource("AppointmentDateLabel");
			statusLabel.HorizontalOptions = LayoutOptions.Start;
			statusLabel.HorizontalTextAlignment = TextAlignment.Center;
			statusLabel.SetBinding(AutomationBinding.AutomationIdProperty, "DuedateAutomationId");
			statusLabel.SetBinding(VisualElement.IsVisibleProperty, "IsWarningIconVisible");
			statusLayout.Children.Add(statusLabel);

			var dateLabel = new Label();
			dateLabel.SetBinding(Label.TextProperty, "Date");
			dateLabel.VerticalTextAlignment = TextAlignment.Center;
			// The date label's visibility comes from passing Date through the
			// NullVisibilityConverter resource rather than from a boolean property.
			dateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Date", converter: (IValueConverter)GetStaticResource("NullVisibilityConverter")));
			dateLabel.SetBinding(Label.TextColorProperty, "DateTextColor");
			dateLabel.Style = (Style)GetStaticResource("AppointmentDateLabel");
			dateLabel.HorizontalTextAlignment = TextAlignment.Start;
			// Both the status and date labels take the same DuedateAutomationId.
			dateLabel.SetBinding(AutomationBinding.AutomationIdProperty, "DuedateAutomationId");
			statusLayout.Children.Add(dateLabel);
			detailsGrid.Children.Add(statusLayout);

			var menuView = new LongPressGestureView();
			// The long-press view in the 20-unit last column carries the dots image and routes
			// long presses to Handle_LongPressed.
			menuView.LongPressed += Handle_LongPressed;
			Grid.SetRow(menuView, 0);
			Grid.SetColumn(menuView, 4);
			menuView.HorizontalOptions = LayoutOptions.EndAndExpand;
			menuView.SetValue(StackLayout.SpacingProperty, 0d);

			var dotsImage = new Image();
			dotsImage.Style = (Style)GetStaticResource("DotsImageStyle");
			dotsImage.SetBinding(AutomationBinding.AutomationIdProperty, "VerticaldotsAutomationId");
			menuView.Children.Add(dotsImage);
			detailsGrid.Children.Add(menuView);

			serviceSwipeView.Children.Add(detailsGrid);
			rowGrid.Children.Add(serviceSwipeView);

			var actionsSwipeView = new SwipeGestureView();
			// The actions column subscribes only to SwipeRight, not SwipeLeft or Tapped.
			actionsSwipeView.SwipeRight += ScheduleService_OnSwipeRight;
			Grid.SetRow(actionsSwipeView, 0);
			Grid.SetColumn(actionsSwipeView, 1);
			actionsSwipeView.Style = (Style)GetStaticResource("HorizontalStackStyle");
			actionsSwipeView.HorizontalOptions = LayoutOptions.FillAndExpand;
			actionsSwipeView.VerticalOptions = LayoutOptions.FillAndExpand;

			var appointmentButton = new CustomStacklayout();
			// The button container and its label both subscribe to SwipeRight and Clicked, so the
			// same handlers are attached whether the event is raised by the container or by the
			// label.
			appointmentButton.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
			appointmentButton.HorizontalOptions = LayoutOptions.FillAndExpand;
			appointmentButton.Clicked += ViewAppointment_Clicked;
			appointmentButton.SetBinding(VisualElement.WidthRequestProperty, "ButtonWidth");
			appointmentButton.BackgroundColor = (Color)GetStaticResource("AppLevelRedColor");
			// The negative bottom margin lets the button extend 6 units below its slot.
			appointmentButton.Margin = new Thickness(0, 0, 0, -6);
			// The appointment button is shown only when HideScheduleService is false, after the
			// InverseBooleanConverter inverts it.
			appointmentButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HideScheduleService", converter: (IValueConverter)GetStaticResource("InverseBooleanConverter")));

			var appointmentLabel = new CustomLabel();
			appointmentLabel.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
			appointmentLabel.HeightRequest = 20;
			appointmentLabel.SetBinding(Label.TextProperty, "AppointmentText");
			appointmentLabel.Clicked += ViewAppointment_Clicked;
			appointmentLabel.FontSize = 15;
			appointmentLabel.TextColor = Color.White;
			appointmentLabel.Style = (Style)GetStaticResource("BoldLabelStyle");
			appointmentLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			appointmentLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			appointmentLabel.AutomationId = "auScheduleAppointment";
			appointmentButton.Children.Add(appointmentLabel);
			actionsSwipeView.Children.Add(appointmentButton);

			var vehicleInfoButton = new CustomStacklayout();
			vehicleInfoButton.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
			vehicleInfoButton.HorizontalOptions = LayoutOptions.FillAndExpand;
			vehicleInfoButton.Clicked += VehicleInfo_Clicked;
			vehicleInfoButton.SetBinding(VisualElement.WidthRequestProperty, "ButtonWidth");
			// The vehicle-info button stays visible whatever HideScheduleService holds; that flag
			// only selects its background colour through VehicleInfoBackgroundConverter.
			vehicleInfoButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("HideScheduleService", converter: (IValueConverter)GetStaticResource("VehicleInfoBackgroundConverter")));
			vehicleInfoButton.Margin = new Thickness(0, 0, 0, -6);

			var vehicleInfoLabel = new CustomLabel();
			vehicleInfoLabel.SwipeRight += ScheduleServiceChildItem_OnSwipeRight;
			vehicleInfoLabel.HeightRequest = 20;
			// This text is bound to the Localized resource's indexer with the key VehicleInfoText,
			// not to the row's binding context, because the binding has an explicit source.
			vehicleInfoLabel.SetBinding(Label.TextProperty, new Binding("[VehicleInfoText]", source: GetStaticResource("Localized")));
			vehicleInfoLabel.Clicked += VehicleInfo_Clicked;
			vehicleInfoLabel.FontSize = 15;
			vehicleInfoLabel.TextColor = Color.White;
			vehicleInfoLabel.Style = (Style)GetStaticResource("BoldLabelStyle");
			vehicleInfoLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			vehicleInfoLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			vehicleInfoLabel.Margin = new Thickness(0, 0, 20, 0);
			vehicleInfoLabel.AutomationId = "auVehicleInfo";
			vehicleInfoButton.Children.Add(vehicleInfoLabel);
			actionsSwipeView.Children.Add(vehicleInfoButton);
			rowGrid.Children.Add(actionsSwipeView);

			var separator = new BoxView();
			Grid.SetRow(separator, 1);
			// The separator sits in the second row and spans both columns, so it runs the full
			// two-screen width under the strip and the actions.
			Grid.SetColumnSpan(separator, 2);
			separator.Style = (Style)GetStaticResource("ListViewSeperatorStyle");
			separator.SetBinding(AutomationBinding.AutomationIdProperty, "separationLineAutomationId");
			rowGrid.Children.Add(separator);

			// Each call builds a new view tree with its own event subscriptions, so no view
			// instance is shared between cells.
			return new ViewCell { View = rowGrid };
		}

		#endregion
	}
}
