/*
 * Hosts a vehicle-group sharing form and passes role choices from its segmented control to
 * whichever of two view models is attached. When the segment changes to 0, 1 or 2, that index is
 * written to each attached view model's Model.SelectIndex and the matching manager, driver or
 * other command runs with true. If neither view model is set, a change does nothing.
 */
using ZenleFen.ViewModels;
using SegmentedControl.FormsPlugin.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShareVehicleGroup : ContentView
	{
		/// <summary>
		/// These properties expose controls named in the XAML so the host can read or configure
		/// them.
		/// </summary>
		public CustomEntry SharedGroupEmailEntry => EmailEntry;
		public CustomEntry SharedGroupPhoneEntry => PhoneEntry;
		public StackLayout SharedGroupStackLayout => MainShareGroupStack;
		public SegmentedControl.FormsPlugin.Abstractions.SegmentedControl RoleSelectionSegmentControl => RoleSelectionSegControl;
		public ShareVehicleGroup()
		{
			InitializeComponent();
			lblCancel.ShallUnderLine = true;
		}

		private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{

		}

		private void RoleSelectionSegControl_OnValueChanged(object sender, SegmentedControl.FormsPlugin.Abstractions.ValueChangedEventArgs e)
		{
			int newvalue = e.NewValue;
			// Any index other than 0, 1 or 2 matches no case and is ignored.
			switch (newvalue)
			{
				case 0:
					if (ViewModel != null)
					{
						// The index is stored before the command runs.
						ViewModel.Model.SelectIndex = 0;
						ViewModel?.ManagerSelectCommand.Execute(true);
					}

					if (HistoryViewModel != null)
					{
						HistoryViewModel.Model.SelectIndex = 0;
						HistoryViewModel?.ManagerSelectCommand.Execute(true);
					}
					break;
				case 1:
					if (ViewModel != null)
					{
						ViewModel.Model.SelectIndex = 1;
						ViewModel?.DriverSelectCommand.Execute(true);
					}

					if (HistoryViewModel != null)
					{
						HistoryViewModel.Model.SelectIndex = 1;
						HistoryViewModel?.DriverSelectCommand.Execute(true);
					}
					break;
				case 2:

					if (ViewModel != null)
					{
						ViewModel.Model.SelectIndex = 2;
						ViewModel?.OtherSelectCommand.Execute(true);
					}

					if (HistoryViewModel != null)
					{
						HistoryViewModel.Model.SelectIndex = 2;
						HistoryViewModel?.OtherSelectCommand.Execute(true);
					}
					break;

			}
		}

		public ViewGroupViewModel ViewModel { get; set; }
		public ViewGroupHistoryViewModel HistoryViewModel { get; set; }
	}

}
