/*
 * Builds in code the list-row template for the inspection details page. Each row is a two-row
 * grid: the first row shows a bound truck icon and a vehicle-number label, and the second holds a
 * separator across all three columns. Styles are looked up by key, first in the page's resources
 * and then in the application's, and a missing key leaves the style null. Each item's binding
 * context should expose the bound property names.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
	public partial class eDVIRInspectionDetails : MvxContentPage<eDVIRInspectionDetailsViewModel>
	{
		/// <summary>
		/// Passing the factory method, not a built cell, gives every row its own new views.
		/// </summary>
		private DataTemplate CreateInspectionItemTemplate()
		{
			return new DataTemplate(CreateInspectionItemCell);
		}

		private ViewCell CreateInspectionItemCell()
		{
			var grid = new Grid
			{
				RowSpacing = 0
			};
			// The fixed 50-unit first row holds the icon and label, and the Auto second row sizes
			// itself to the separator.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// Star weights split the width 20/45/35 percent, so a 400-wide row gives columns of
			// 80, 180 and 140. Column 2 of the first row holds nothing.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) });

			var iconLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(iconLayout, 0);
			Grid.SetColumn(iconLayout, 0);

			var truckIcon = new Image();
			truckIcon.SetBinding(Image.SourceProperty, "TruckIcon");
			truckIcon.Style = FindStyle("SteeringwheelImageStyle");
			truckIcon.Margin = new Thickness(15, 3, 0, 0);
			truckIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
			truckIcon.SetBinding(AutomationBinding.AutomationIdProperty, "TruckIconAutomationId");
			iconLayout.Children.Add(truckIcon);
			grid.Children.Add(iconLayout);

			var vehicleLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal
			};
			Grid.SetRow(vehicleLayout, 0);
			Grid.SetColumn(vehicleLayout, 1);

			var vehicleLabel = new Label();
			// The path is case-sensitive, so it must match the item's property exactly as spelled.
			vehicleLabel.SetBinding(Label.TextProperty, "vehicleNumber");
			vehicleLabel.Style = FindStyle("BoldLabelStyle");
			vehicleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
			vehicleLabel.FontSize = 15;
			vehicleLabel.SetBinding(AutomationBinding.AutomationIdProperty, "VehicleAutomationId");
			// Platforms other than Android and iOS get a zero margin.
			if (Device.RuntimePlatform == Device.Android)
				vehicleLabel.Margin = new Thickness(0, 0, 15, 0);
			else if (Device.RuntimePlatform == Device.iOS)
				vehicleLabel.Margin = new Thickness(0, 5, 15, 0);
			else
				vehicleLabel.Margin = new Thickness();
			vehicleLayout.Children.Add(vehicleLabel);
			grid.Children.Add(vehicleLayout);

			var separator = new BoxView();
			Grid.SetRow(separator, 1);
			Grid.SetColumn(separator, 0);
			// A span of 3 stretches the separator across every column.
			Grid.SetColumnSpan(separator, 3);
			separator.Style = FindStyle("ListViewSeperatorStyle");
			separator.Color = Color.LightGray;
			separator.SetBinding(AutomationBinding.AutomationIdProperty, "separationLineAutomationId");
			grid.Children.Add(separator);

			return new ViewCell
			{
				View = grid
			};
		}

		/// <summary>
		/// Returns null if neither dictionary has the key or the value found is not a Style. Page
		/// resources are checked before application resources.
		/// </summary>
		private Style FindStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
	}
}
