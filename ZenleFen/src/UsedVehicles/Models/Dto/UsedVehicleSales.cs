/*
 * Holds one used-vehicle category entry for data binding: plain properties carry type, count and
 * image data, getters derive display and automation strings, and only IsSelected raises a change
 * notification.
 */
using System;
using Xamarin.Forms;
using ZenleFen.ViewModels;

namespace ZenleFen.UsedVehicles.Models.Dto
{
	public class UsedVehicleSales : ObservableBase
	{
		public string Type { get; set; }
		public string Display { get; set; }
		public int Count { get; set; }
        public bool HasCount { get; set; }
		public string Image { get; set; }
		public string FormattedVehicleTypeDisplay { get; set; }

		public string FormattedCountDisplay
		{
			get
			{
				// A Count of 12 gives "(12)".
				return String.Format("({0})", this.Count);
			}
		}

		public string automationImage {
			get
			{
				return "auImage" + this.FormattedVehicleTypeDisplay;
			}
		}
		public string automationVehicleTypeDisplay {
			get
			{
				return "au" + this.FormattedVehicleTypeDisplay;
			}
		}
		public string automationCountDisplay {
			get
			{
				// With FormattedVehicleTypeDisplay "Car" and Count 3 this yields "auCar3".
				return String.Format("au" + "{0}" + "{1}", this.FormattedVehicleTypeDisplay, this.Count);
			}
		}

		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected = value;
				RaisePropertyChanged("IsSelected");
			}
		}

		public string CurrentLocationAlias { get; set; }
		public bool IsBrowsAll { get; set; }

		private string _firstPageUrl;
		public string FirstPageUrl
		{
			get
			{
				return (string.IsNullOrEmpty(_firstPageUrl)) ? string.Empty : new Uri(_firstPageUrl).PathAndQuery;
			}
			set
			{
				_firstPageUrl = value;
			}
		}

		public int Display4ItemsWidthPrice
		{
			get
			{
				// A quarter of the screen width plus one, so a width of 400 gives 101.
				return (BaseContentPage.screenWidth / 4) + 1;
			}
		}
	}
}
