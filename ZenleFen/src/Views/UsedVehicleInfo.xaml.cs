/*
 * Shows the details page for one used vehicle. When MvvmCross assigns the view model,
 * OnViewModelSet does the setup in order: it copies the incoming details into the model, then
 * hands them to ValdiateVehicleType, which picks a specification list by vehicle type and lays it
 * out as a four-column grid. It then styles the date calendar and fills it through
 * GetAvailableDateAndTime. Finally it wires the express-interest form to the view model and sizes
 * the bottom button row for the hour of day. Most shared state lives on ViewModel.Model, which
 * this page, DateTimeview and ExpressInterestview all read and write. CustomizeCalendarView is not
 * called directly; it runs each time the calendar adds a child element.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Resources;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.ViewModels;
using Xamarin.Forms.Xaml;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using XamForms.Controls;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class UsedVehicleInfo : MvxContentPage<UsedVehicleInfoViewModel>
    {

        #region Declaration

        /// <summary>
        /// Holds the details objects passed to ValdiateVehicleType. OnViewModelSet only ever adds
        /// to it and nothing here removes entries, so if setup ran twice the list would hold two
        /// entries. Only the first entry is turned into specification rows.
        /// </summary>
        List<UsedVehicleSalesTypeDetails> usedVehicleSalesTypeDetailsList = new List<UsedVehicleSalesTypeDetails>();

        #endregion

        #region Constructor
        /// <summary>
        /// The constructor prepares only what needs no view model. Everything that reads ViewModel
        /// waits for OnViewModelSet, because the view model is not assigned until after
        /// construction.
        /// </summary>
        public UsedVehicleInfo()
        {
            // Must run first, because the named XAML elements used below, such as buttonLayout, do
            // not exist until it has run.
            InitializeComponent();
            // On iOS this keeps the content inside the safe area, clear of the notch and the home
            // indicator. Because the call goes through the iOS platform-specific API, other
            // platforms are unaffected.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Hides the navigation bar. Back and close actions go through the custom pageHeader
            // images that are wired up in OnViewModelSet.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // The button row stays hidden until OnViewModelSet has set the button widths for the
            // time of day. It is then shown at line 140.
            buttonLayout.IsVisible = false;
        }
        #endregion

        #region View Model Set

        /// <summary>
        /// Called when [view model set].
        /// </summary>
        protected override void OnViewModelSet()
        {
            // The base call comes first so MvvmCross finishes its own binding before ViewModel and
            // ViewModel.Model are read below.
            base.OnViewModelSet();
            // CurrentUsedVehicleDetails is set from the incoming details before any view that
            // reads the model is wired up.
            ViewModel.Model.CurrentUsedVehicleDetails = ViewModel.Model.UsedVehicleSalesTypeDetails;
            // Puts the header text from the resource file into the page's custom header control.
            pageHeader.GetheaderDetails(ResourceFile.VehicleTypeDetailsHeaderText);

            // There are three recognizers and two handlers. pageHeaderTapped and backButtonTapped
            // both run DeleteIconTapped_Tapped, and closeButtonTapped runs CloseCommand.
            var pageHeaderTapped = new TapGestureRecognizer();
            var backButtonTapped = new TapGestureRecognizer();
            var closeButtonTapped = new TapGestureRecognizer();

            // Each recognizer is added to both an image and the layout around it. A tap on either
            // one fires the same action, which gives a larger touch area than the image alone.
            pageHeader.DeleteImage.GestureRecognizers.Add(pageHeaderTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(pageHeaderTapped);
            // The close icon belongs to the express-interest view, not the page header, and unlike
            // the header icons it runs a command rather than an event handler.
            ExpressInterestview.DeleteImage.GestureRecognizers.Add(closeButtonTapped);
            ExpressInterestview.DeleteImageLayout.GestureRecognizers.Add(closeButtonTapped);
            // Tapping the header's delete icon and tapping its back arrow both run the same reset.
            // The close icon on the express-interest view uses CloseCommand instead.
            pageHeaderTapped.Tapped += DeleteIconTapped_Tapped;
            // Assigning the command here, before any tap can happen, means a tap on the close icon
            // always runs the view model's CloseCommand.
            closeButtonTapped.Command = ViewModel.CloseCommand;
            backButtonTapped.Tapped += DeleteIconTapped_Tapped;
          
            // These recognizers are added to the header's back arrow image and to its layout, in
            // the same way as the delete icon above.
            pageHeader.BackImage.GestureRecognizers.Add(backButtonTapped);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backButtonTapped);

            // The list always gets exactly one entry here, the details object from the model.
            usedVehicleSalesTypeDetailsList.Add(ViewModel.Model.UsedVehicleSalesTypeDetails);

            // Builds the specification grid and, for trailers only, sets IsTrailer on the model.
            // It needs the list filled on the line above and the type selected in the model. A
            // failure inside is swallowed, so the rest of the setup still runs.
            ValdiateVehicleType(usedVehicleSalesTypeDetailsList, ViewModel.Model.SelectedUsedVehicleType);

            // Records a page view with the analytics service under a fixed page name.
            ViewModelLocator.AnalyticsService.TrackPageInformation("Used Vehicle Details");

            // Margins and sizes for the calendar arrows and title differ by platform. Other
            // platforms keep the calendar's defaults.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the month navigation row is inset by 20 on each side. Negative side
                // margins of -25 let the arrow buttons reach past that inset, and their 50-unit
                // width with fill-and-expand options makes them larger touch targets.
                DateTimeview.Calendar.MonthNavigationLayout.Margin = new Thickness(20, 0, 20, 0);
                DateTimeview.Calendar.TitleLabel.Margin = new Thickness(0, 6, 0, 0);
                DateTimeview.Calendar.TitleLeftArrow.Margin = new Thickness(-25, 6, 0, 0);
                DateTimeview.Calendar.TitleRightArrow.Margin = new Thickness(0, 6, -25, 0);
                DateTimeview.Calendar.TitleLeftArrow.HorizontalOptions = LayoutOptions.StartAndExpand;
                DateTimeview.Calendar.TitleLeftArrow.WidthRequest = 50;
                DateTimeview.Calendar.TitleLeftArrow.VerticalOptions = LayoutOptions.FillAndExpand;
                DateTimeview.Calendar.TitleRightArrow.WidthRequest = 50;
                DateTimeview.Calendar.TitleRightArrow.VerticalOptions = LayoutOptions.FillAndExpand;
                DateTimeview.Calendar.TitleRightArrow.HorizontalOptions = LayoutOptions.EndAndExpand;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // Android only adjusts the top margins and uses smaller negative side margins for
                // the arrows. The month navigation layout keeps its default margin.
                DateTimeview.Calendar.TitleLabel.Margin = new Thickness(0, 5, 0, 0);
                DateTimeview.Calendar.TitleLeftArrow.Margin = new Thickness(-7, 6, 0, 0);
                DateTimeview.Calendar.TitleRightArrow.Margin = new Thickness(0, 6, -5, 0);
            }
            // Both arrows show images on every platform. The left image is named with its
            // extension and the right one without, so each name is resolved as written.
            DateTimeview.Calendar.TitleLeftArrow.ImageSource = ImageSource.FromFile("previous.png");
            DateTimeview.Calendar.TitleRightArrow.ImageSource = ImageSource.FromFile("next");
            // The arrow text is cleared so that only the arrow images show.
            DateTimeview.Calendar.TitleLeftArrow.Text = string.Empty;
            DateTimeview.Calendar.TitleRightArrow.Text = string.Empty;

            // The handler runs each time the calendar adds a child, so the header styling is
            // applied again whenever the calendar rebuilds that part.
            DateTimeview.Calendar.ChildAdded += (sender, e) => { CustomizeCalendarView(sender, e); };
            DateTimeview.Calendar.MinDate = DateTime.Now.AddHours(Convert.ToDouble(ResourceFile.ServiceMinimumDate)).AddDays(-1);
            // The latest date is one year from now, which matches the one-year span of weekdays
            // that GetAvailableDateAndTime produces.
            DateTimeview.Calendar.MaxDate = DateTime.Now.AddYears(1);
            // These three settings center the month title between the two arrows and let the
            // navigation row fill the full width.
            DateTimeview.Calendar.TitleLabelVerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            DateTimeview.Calendar.TitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            DateTimeview.Calendar.MonthNavigationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The date and express-interest views share this page's view model, so what they
            // change is visible here.
            DateTimeview.ViewModel = ViewModel;
            ExpressInterestview.ViewModel = ViewModel;
            // This must run before SpecialDates is assigned below, because it builds the
            // collection that line reads.
            GetAvailableDateAndTime();
            // The calendar is given the instance that GetAvailableDateAndTime has just created.
            // That method replaces the collection instead of editing it, so a later call would not
            // reach the calendar unless this assignment ran again.
            DateTimeview.Calendar.SpecialDates = ViewModel.Model.SpecialAvailableDates;
            DateTimeview.Calendar.TitleLabelLineBreakMode = LineBreakMode.NoWrap;
            // Sets the border width drawn around the selected day.
            DateTimeview.Calendar.SelectedBorderWidth = 3;
            // The entry events are handled on the view model rather than on the page, so focus and
            // text changes in the express-interest form update the shared model directly. The
            // handlers are added each time this method runs.
            ExpressInterestview.EntryPhone.TextChanged += ViewModel.UserPhoneNumberTextChanged;
            ExpressInterestview.EntryPhone.Focused += ViewModel.UserPhoneNumberFocused;
            ExpressInterestview.EntryPhone.Unfocused += ViewModel.UserPhoneNumberUnfocused;
            // The name fields only report text changes. Phone and email also report focus and
            // unfocus.
            ExpressInterestview.EntryFirstName.TextChanged += ViewModel.UserFirstNameTextChanged;
            ExpressInterestview.EntryLastName.TextChanged += ViewModel.UserLastNameTextChanged;
            ExpressInterestview.EntryEmail.TextChanged += ViewModel.UserEmailTextChanged;
            ExpressInterestview.EntryEmail.Unfocused += ViewModel.UserEmailUnfocused;
            ExpressInterestview.EntryEmail.Focused += ViewModel.UserEmailFocused;
            // The model keeps the express-interest scroll view so the view model can scroll it.
            ViewModel.Model.CustomScroll = ExpressInterestview.CustomScroll;
            var estNow = DateTime.UtcNow.AddHours(-4);

            // The hour comes from UTC moved back a fixed four hours, with no daylight-saving
            // change. From hour 17 up to hour 8 the next morning the call button is hidden and
            // Express Interest takes the full width; from 08:00 up to 16:59 both buttons show side
            // by side.
            if (estNow.Hour >= 17 || estNow.Hour < 8)
            {
                callUsbuttonLayout.IsVisible = false;

                // Off hours on Android: with the call button's layout hidden, the express-interest
                // button takes the full screen width and is centered.
                btnExpressInterestAndroid.WidthRequest = BaseContentPage.screenWidth;
                btnExpressInterestAndroid.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // The row is widened to the whole screen so that the full-width button is not
                // clipped by a narrower parent.
                buttonLayout.WidthRequest = BaseContentPage.screenWidth;
                // The iOS button keeps 10 units on each side. A 400-wide screen gives it a width
                // of 380.
                btnExpressInterestIOS.WidthRequest = (BaseContentPage.screenWidth - 20);
                // The iOS call button is hidden on its own, separately from callUsbuttonLayout, so
                // the iOS Express Interest button is the only one shown.
                btnCallUsIOS.IsVisible = false;
            }
            else
            {
                // In business hours the two buttons each take 46% of the width and 6% of the
                // height. A 400 × 800 screen gives each button 184 wide and 48 high.
                btnExpressInterestAndroid.WidthRequest = (BaseContentPage.screenWidth * 46) / 100;
                // Only the Android buttons get a height here. The iOS buttons get widths only and
                // keep their XAML heights.
                btnExpressInterestAndroid.HeightRequest = (BaseContentPage.screenHeight * 6) / 100;
                btnCallUsAndroid.WidthRequest = (BaseContentPage.screenWidth * 46) / 100;
                btnCallUsAndroid.HeightRequest = (BaseContentPage.screenHeight * 6) / 100;
                btnExpressInterestIOS.WidthRequest = (BaseContentPage.screenWidth * 46) / 100;
                btnCallUsIOS.WidthRequest = (BaseContentPage.screenWidth * 46) / 100;
            }

            // Shown only after the widths above are set, so the row never appears at its default
            // size.
            buttonLayout.IsVisible = true;
            // Gives the hamburger menu the view model's navigation service, so menu items can
            // navigate from this page.
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;

        }

        /// <summary>
        /// Adds nothing to the base behavior. All setup is done in OnViewModelSet.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Handles the Tapped event of the DeleteIconTapped_ control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DeleteIconTapped_Tapped(object sender, EventArgs e)
        {
            // TranslateTo with a duration of 0 moves the date and time layouts straight back to
            // their starting position.
            ViewModel.DeleteCommand.Execute(true);
            // Runs after DeleteCommand. The zero-duration translations put both layouts back at
            // their origin at once, so when the view comes back the date and time panels are not
            // still shifted by an earlier animation.
            DateTimeview.StackDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
            DateTimeview.StackTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
        }

        /// <summary>
        /// Returning true stops the platform's own back navigation. Leaving the page is left to
        /// DeleteCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
             // Executes the same command with the same argument as the header taps. Unlike
             // DeleteIconTapped_Tapped, this path does not move the date and time layouts back to
             // their origin.
             ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        /// <summary>
        /// Valdiates the type of the vehicle.
        /// </summary>
        /// <param name="usedVehicleSalesTypeDetails">The used vehicle sales type details.</param>
        /// <param name="usedVehicleType">Type of the used vehicle.</param>
        private void ValdiateVehicleType(List<UsedVehicleSalesTypeDetails> usedVehicleSalesTypeDetails, UsedVehicleSales usedVehicleType)
        {
            // Any exception stops the build with no error shown. The grid then holds only the rows
            // added up to that point.
            try
            {
                ///validate used vehicles type details
                List<UVSVehicle> vehicleSpecifications = new List<UVSVehicle>();
                // The type is compared in lower case, so "Truck" and "TRUCK" both match. An
                // unrecognised type leaves the list empty, and no specification rows are built. A
                // null Type throws here and is swallowed by the catch below.
                switch (usedVehicleType.Type.ToLower())
                {
                    // For a truck, the list begins with the VIN and has no vehicle number entry,
                    // unlike the other three types. The grid shows the rows in list order, and any
                    // entry whose value is missing or "0" is skipped.
                    case "truck": vehicleSpecifications = usedVehicleSalesTypeDetails.Select(v => new UVSVehicle { vehicleSpecifications = new List<VehicleSpecification> {
                                                                                                         new VehicleSpecification { Label =v.VinNumberLabel, Value= v.VinNumber},
                                                                                                         new VehicleSpecification { Label =v.EngineHpLabel, Value= v.EngineHp},
                                                                                                         new VehicleSpecification { Label =v.ReeferLabel, Value= v.Reefer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionLabel, Value= v.Suspension},
                                                                                                         new VehicleSpecification { Label =v.VehicleColorLabel, Value= v.VehicleColor},
                                                                                                         new VehicleSpecification { Label =v.GVWLabel, Value= v.GVW},
                                                                                                         new VehicleSpecification { Label =v.CALabel, Value= v.CA},
                                                                                                         new VehicleSpecification { Label =v.LiftGateTypeLabel, Value= v.LiftGateType},
                                                                                                         new VehicleSpecification { Label =v.LiftGateExtendedLabel, Value= v.LiftGateExtended},
                                                                                                         new VehicleSpecification { Label =v.LiftGateSideGateLabel, Value= v.LiftGateSideGate},
                                                                                                         new VehicleSpecification { Label =v.RampLabel, Value= v.Ramp},
                                                                                                         new VehicleSpecification { Label =v.RefrigeratorMakeLabel, Value= v.RefrigeratorMake},
                                                                                                         new VehicleSpecification { Label =v.RefrigeratorModelLabel, Value= v.RefrigeratorModel},
                                                                                                         new VehicleSpecification { Label =v.ReeferMlTipTempLabel, Value= v.ReeferMlTipTemp},
                                                                                                         new VehicleSpecification { Label =v.ReeferElectricStandbyLabel, Value= v.ReeferElectricStandby},
                                                                                                         new VehicleSpecification { Label =v.ReeferEngineHoursLabel, Value= v.ReeferEngineHours},
                                                                                                         new VehicleSpecification { Label =v.ColdPlateLabel, Value= v.ColdPlate},
                                                                                                         new VehicleSpecification { Label =v.BodyLengthLabel, Value= v.BodyLength},
                                                                                                         new VehicleSpecification { Label =v.BodyHeightLabel, Value= v.BodyHeight},
                                                                                                         new VehicleSpecification { Label =v.BodyWidthLabel, Value= v.BodyWidth},
                                                                                                         new VehicleSpecification { Label =v.RearDoorLabel, Value= v.RearDoor},
                                                                                                         new VehicleSpecification { Label =v.TransmissionManufacturerLabel, Value= v.TransmissionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.TransmissionModelLabel, Value= v.TransmissionModel},
                                                                                                         new VehicleSpecification { Label =v.GearRatioLabel, Value= v.GearRatio},
                                                                                                         new VehicleSpecification { Label =v.WetKitLabel, Value= v.WetKit},
                                                                                                         new VehicleSpecification { Label =v.PtoPumpLabel, Value= v.PtoPump},
                                                                                                         new VehicleSpecification { Label =v.SuspensionManufacturerLabel, Value= v.SuspensionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionModelLabel, Value= v.SuspensionModel},
                                                                                                         new VehicleSpecification { Label =v.AirRideSlidingRearAxleLabel, Value= v.AirRideSlidingRearAxle},
                                                                                                         new VehicleSpecification { Label =v.AirConditionerLabel, Value= v.AirConditioner},
                                                                                                         new VehicleSpecification { Label =v.SeatTypeLabel, Value= v.SeatType},
                                                                                                         new VehicleSpecification { Label =v.EtracLabel, Value= v.Etrac},
                                                                                                         new VehicleSpecification { Label =v.LogisticPostLabel, Value= v.LogisticPost},
                                                                                                         new VehicleSpecification { Label =v.RoadSideDoorLabel, Value= v.RoadSideDoor},
                                                                                                         new VehicleSpecification { Label =v.RoadSideDoorLabel, Value= v.RoadSideDoor},
                                                                                                         new VehicleSpecification { Label =v.CurbSideDoorLabel, Value= v.CurbSideDoor},
                                                                                                         new VehicleSpecification { Label =v.CurtainSideDoorLabel, Value= v.CurtainSideDoor}}
                    }).ToList();
                        break;

                    // Tractor list: it starts with the vehicle number and VIN and includes the
                    // sleeper, fifth wheel, fuel tank and cab comfort fields. It has none of the
                    // body, lift gate or refrigerator fields that the truck list has.
                    case "tractor": vehicleSpecifications = usedVehicleSalesTypeDetails.Select(v => new UVSVehicle
                    {
                        vehicleSpecifications = new List<VehicleSpecification> {
                                                                                                         new VehicleSpecification { Label =v.VehicleNumberLabel, Value= v.VehicleNumber},
                                                                                                         new VehicleSpecification { Label =v.VinNumberLabel, Value= v.VinNumber},
                                                                                                         new VehicleSpecification { Label =v.EngineHpLabel, Value= v.EngineHp},
                                                                                                         new VehicleSpecification { Label =v.ReeferLabel, Value= v.Reefer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionLabel, Value= v.Suspension},
                                                                                                         new VehicleSpecification { Label =v.VehicleColorLabel, Value= v.VehicleColor},
                                                                                                         new VehicleSpecification { Label =v.GVWLabel, Value= v.GVW},
                                                                                                         new VehicleSpecification { Label =v.CALabel, Value= v.CA},
                                                                                                         new VehicleSpecification { Label =v.TransmissionManufacturerLabel, Value= v.TransmissionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.TransmissionModelLabel, Value= v.TransmissionModel},
                                                                                                         new VehicleSpecification { Label =v.GearRatioLabel, Value= v.GearRatio},
                                                                                                         new VehicleSpecification { Label =v.WetKitLabel, Value= v.WetKit},
                                                                                                         new VehicleSpecification { Label =v.PtoPumpLabel, Value= v.PtoPump},
                                                                                                         new VehicleSpecification { Label =v.SuspensionManufacturerLabel, Value= v.SuspensionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionModelLabel, Value= v.SuspensionModel},
                                                                                                         new VehicleSpecification { Label =v.AirRideSlidingRearAxleLabel, Value= v.AirRideSlidingRearAxle},
                                                                                                         new VehicleSpecification { Label =v.WheelbaseLabel, Value= v.Wheelbase},
                                                                                                         new VehicleSpecification { Label =v.BreakTypeLabel, Value= v.BreakType},
                                                                                                         new VehicleSpecification { Label =v.LiterEngineLabel, Value= v.LiterEngine},
                                                                                                         new VehicleSpecification { Label =v.RearAxleManufacturerLabel, Value= v.RearAxleManufacturer},
                                                                                                         new VehicleSpecification { Label =v.RearAxleModelLabel, Value= v.RearAxleModel},
                                                                                                         new VehicleSpecification { Label =v.RearAxleTypeLabel, Value= v.RearAxleType},
                                                                                                         new VehicleSpecification { Label =v.WheelsLabel, Value= v.Wheels},
                                                                                                         new VehicleSpecification { Label =v.SleeperSizeLabel, Value= v.SleeperSize},
                                                                                                         new VehicleSpecification { Label =v.SleeperTypeLabel, Value= v.SleeperType},
                                                                                                         new VehicleSpecification { Label =v.FifthWheelTypeLabel, Value= v.FifthWheelType},
                                                                                                         new VehicleSpecification { Label =v.AluminumFuelTankLabel, Value= v.AluminumFuelTank},
                                                                                                         new VehicleSpecification { Label =v.SingleFuelTankLabel, Value= v.SingleFuelTank},
                                                                                                         new VehicleSpecification { Label =v.AirFairingLabel, Value= v.AirFairing},
                                                                                                         new VehicleSpecification { Label =v.AirRideCabLabel, Value= v.AirRideCab},
                                                                                                         new VehicleSpecification { Label =v.DoubleBunkLabel, Value= v.DoubleBunk},
                                                                                                         new VehicleSpecification { Label =v.AirConditionerLabel, Value= v.AirConditioner},
                                                                                                         new VehicleSpecification { Label =v.PowerLockLabel, Value= v.PowerLock},
                                                                                                         new VehicleSpecification { Label =v.PowerMirrorLabel, Value= v.PowerMirror},
                                                                                                         new VehicleSpecification { Label =v.PowerWindowLabel, Value= v.PowerWindow},
                                                                                                         new VehicleSpecification { Label =v.ApuLabel, Value= v.Apu}
                                                                                   }
                    }).ToList();
                        break;
                    // Only the trailer case sets IsTrailer on the model. The other cases leave it
                    // as it was.
                    case "trailer":
                        ViewModel.Model.IsTrailer = true;
                        // Trailer list: it starts with the vehicle number and has no VIN, engine
                        // horsepower or reefer entries. It adds floor, lining, roof and deck
                        // fields and ends with MOTUntil.
                        vehicleSpecifications = usedVehicleSalesTypeDetails.Select(v => new UVSVehicle
                    {
                        vehicleSpecifications = new List<VehicleSpecification> {
                                                                                                         new VehicleSpecification { Label =v.VehicleNumberLabel, Value= v.VehicleNumber},
                                                                                                         new VehicleSpecification { Label =v.SuspensionLabel, Value= v.Suspension},
                                                                                                         new VehicleSpecification { Label =v.VehicleColorLabel, Value= v.VehicleColor},
                                                                                                         new VehicleSpecification { Label =v.GVWLabel, Value= v.GVW},
                                                                                                         new VehicleSpecification { Label =v.CALabel, Value= v.CA},
                                                                                                         new VehicleSpecification { Label =v.TransmissionManufacturerLabel, Value= v.TransmissionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.TransmissionModelLabel, Value= v.TransmissionModel},
                                                                                                         new VehicleSpecification { Label =v.GearRatioLabel, Value= v.GearRatio},
                                                                                                         new VehicleSpecification { Label =v.WetKitLabel, Value= v.WetKit},
                                                                                                         new VehicleSpecification { Label =v.PtoPumpLabel, Value= v.PtoPump},
                                                                                                         new VehicleSpecification { Label =v.SuspensionManufacturerLabel, Value= v.SuspensionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionModelLabel, Value= v.SuspensionModel},
                                                                                                         new VehicleSpecification { Label =v.AirRideSlidingRearAxleLabel, Value= v.AirRideSlidingRearAxle},
                                                                                                         new VehicleSpecification { Label =v.LiftGateTypeLabel, Value= v.LiftGateType},
                                                                                                         new VehicleSpecification { Label =v.LiftGateExtendedLabel, Value= v.LiftGateExtended},
                                                                                                         new VehicleSpecification { Label =v.LiftGateSideGateLabel, Value= v.LiftGateSideGate},
                                                                                                         new VehicleSpecification { Label =v.RampLabel, Value= v.Ramp},
                                                                                                         new VehicleSpecification { Label =v.RefrigeratorMakeLabel, Value= v.RefrigeratorMake},
                                                                                                         new VehicleSpecification { Label =v.RefrigeratorModelLabel, Value= v.RefrigeratorModel},
                                                                                                         new VehicleSpecification { Label =v.ReeferMlTipTempLabel, Value= v.ReeferMlTipTemp},
                                                                                                         new VehicleSpecification { Label =v.ReeferElectricStandbyLabel, Value= v.ReeferElectricStandby},
                                                                                                         new VehicleSpecification { Label =v.ReeferEngineHoursLabel, Value= v.ReeferEngineHours},
                                                                                                         new VehicleSpecification { Label =v.ColdPlateLabel, Value= v.ColdPlate},
                                                                                                         new VehicleSpecification { Label =v.BreakTypeLabel, Value= v.BreakType},
                                                                                                         new VehicleSpecification { Label =v.RearDoorLabel, Value= v.RearDoor},
                                                                                                         new VehicleSpecification { Label =v.PlywoodLiningLabel, Value= v.PlywoodLining},
                                                                                                         new VehicleSpecification { Label =v.TranslucentRoofLabel, Value= v.TranslucentRoof},
                                                                                                         new VehicleSpecification { Label =v.WoodSlatsLabel, Value= v.WoodSlats},
                                                                                                         new VehicleSpecification { Label =v.FloorTypeLabel, Value= v.FloorType},
                                                                                                         new VehicleSpecification { Label =v.DropDeckLabel, Value= v.DropDeck},
                                                                                                         new VehicleSpecification { Label =v.RearAxleManufacturerLabel, Value= v.RearAxleManufacturer},
                                                                                                         new VehicleSpecification { Label =v.RearAxleModelLabel, Value= v.RearAxleModel},
                                                                                                         new VehicleSpecification { Label =v.RearAxleTypeLabel, Value= v.RearAxleType},
                                                                                                         new VehicleSpecification { Label =v.WheelsLabel, Value= v.Wheels},
                                                                                                         new VehicleSpecification { Label =v.EtracLabel, Value= v.Etrac},
                                                                                                         new VehicleSpecification { Label =v.LogisticPostLabel, Value= v.LogisticPost},
                                                                                                         new VehicleSpecification { Label =v.RoadSideDoorLabel, Value= v.RoadSideDoor},
                                                                                                         new VehicleSpecification { Label =v.RoadSideDoorLabel, Value= v.RoadSideDoor},
                                                                                                         new VehicleSpecification { Label =v.CurbSideDoorLabel, Value= v.CurbSideDoor},
                                                                                                         new VehicleSpecification { Label =v.CurtainSideDoorLabel, Value= v.CurtainSideDoor},
                                                                                                         new VehicleSpecification { Label =v.BellyBoxLabel, Value= v.BellyBox},
                                                                                                         new VehicleSpecification { Label =v.MOTUntilLabel, Value= v.MOTUntil} }
                    }).ToList();
                        break;

                    case "vansandcars":
                        // The vansandcars list holds the widest set. It combines the truck's body
                        // and refrigerator fields, the tractor's cab and axle fields and the
                        // trailer's floor and MOTUntil fields.
                        vehicleSpecifications = usedVehicleSalesTypeDetails.Select(v => new UVSVehicle
                    {
                        vehicleSpecifications = new List<VehicleSpecification> {
                                                                                                         new VehicleSpecification { Label =v.VehicleNumberLabel, Value= v.VehicleNumber},
                                                                                                         new VehicleSpecification { Label =v.VinNumberLabel, Value= v.VinNumber},
                                                                                                         new VehicleSpecification { Label =v.EngineHpLabel, Value= v.EngineHp},
                                                                                                         new VehicleSpecification { Label =v.ReeferLabel, Value= v.Reefer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionLabel, Value= v.Suspension},
                                                                                                         new VehicleSpecification { Label =v.VehicleColorLabel, Value= v.VehicleColor},
                                                                                                         new VehicleSpecification { Label =v.GVWLabel, Value= v.GVW},
                                                                                                         new VehicleSpecification { Label =v.CALabel, Value= v.CA},
                                                                                                         new VehicleSpecification { Label =v.LiftGateTypeLabel, Value= v.LiftGateType},
                                                                                                         new VehicleSpecification { Label =v.LiftGateExtendedLabel, Value= v.LiftGateExtended},
                                                                                                         new VehicleSpecification { Label =v.LiftGateSideGateLabel, Value= v.LiftGateSideGate},
                                                                                                         new VehicleSpecification { Label =v.RampLabel, Value= v.Ramp},
                                                                                                         new VehicleSpecification { Label =v.RefrigeratorMakeLabel, Value= v.RefrigeratorMake},
                                                                                                         new VehicleSpecification { Label =v.RefrigeratorModelLabel, Value= v.RefrigeratorModel},
                                                                                                         new VehicleSpecification { Label =v.ReeferMlTipTempLabel, Value= v.ReeferMlTipTemp},
                                                                                                         new VehicleSpecification { Label =v.ReeferElectricStandbyLabel, Value= v.ReeferElectricStandby},
                                                                                                         new VehicleSpecification { Label =v.ReeferEngineHoursLabel, Value= v.ReeferEngineHours},
                                                                                                         new VehicleSpecification { Label =v.ColdPlateLabel, Value= v.ColdPlate},
                                                                                                         new VehicleSpecification { Label =v.BodyLengthLabel, Value= v.BodyLength},
                                                                                                         new VehicleSpecification { Label =v.BodyHeightLabel, Value= v.BodyHeight},
                                                                                                         new VehicleSpecification { Label =v.BodyWidthLabel, Value= v.BodyWidth},
                                                                                                         new VehicleSpecification { Label =v.RearDoorLabel, Value= v.RearDoor},
                                                                                                         new VehicleSpecification { Label =v.TransmissionManufacturerLabel, Value= v.TransmissionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.TransmissionModelLabel, Value= v.TransmissionModel},
                                                                                                         new VehicleSpecification { Label =v.GearRatioLabel, Value= v.GearRatio},
                                                                                                         new VehicleSpecification { Label =v.WetKitLabel, Value= v.WetKit},
                                                                                                         new VehicleSpecification { Label =v.PtoPumpLabel, Value= v.PtoPump},
                                                                                                         new VehicleSpecification { Label =v.SuspensionManufacturerLabel, Value= v.SuspensionManufacturer},
                                                                                                         new VehicleSpecification { Label =v.SuspensionModelLabel, Value= v.SuspensionModel},
                                                                                                         new VehicleSpecification { Label =v.AirRideSlidingRearAxleLabel, Value= v.AirRideSlidingRearAxle},
                                                                                                         new VehicleSpecification { Label =v.AirConditionerLabel, Value= v.AirConditioner},
                                                                                                         new VehicleSpecification { Label =v.SeatTypeLabel, Value= v.SeatType},
                                                                                                         new VehicleSpecification { Label =v.EtracLabel, Value= v.Etrac},
                                                                                                         new VehicleSpecification { Label =v.LogisticPostLabel, Value= v.LogisticPost},
                                                                                                         new VehicleSpecification { Label =v.RoadSideDoorLabel, Value= v.RoadSideDoor},
                                                                                                         new VehicleSpecification { Label =v.RoadSideDoorLabel, Value= v.RoadSideDoor},
                                                                                                         new VehicleSpecification { Label =v.CurbSideDoorLabel, Value= v.CurbSideDoor},
                                                                                                         new VehicleSpecification { Label =v.CurtainSideDoorLabel, Value= v.CurtainSideDoor},
                                                                                                         new VehicleSpecification { Label =v.WheelbaseLabel, Value= v.Wheelbase},
                                                                                                         new VehicleSpecification { Label =v.BreakTypeLabel, Value= v.BreakType},
                                                                                                         new VehicleSpecification { Label =v.RearAxleManufacturerLabel, Value= v.RearAxleManufacturer},
                                                                                                         new VehicleSpecification { Label =v.RearAxleModelLabel, Value= v.RearAxleModel},
                                                                                                         new VehicleSpecification { Label =v.RearAxleTypeLabel, Value= v.RearAxleType},
                                                                                                         new VehicleSpecification { Label =v.WheelsLabel, Value= v.Wheels},
                                                                                                         new VehicleSpecification { Label =v.SleeperSizeLabel, Value= v.SleeperSize},
                                                                                                         new VehicleSpecification { Label =v.SleeperTypeLabel, Value= v.SleeperType},
                                                                                                         new VehicleSpecification { Label =v.FifthWheelTypeLabel, Value= v.FifthWheelType},
                                                                                                         new VehicleSpecification { Label =v.AluminumFuelTankLabel, Value= v.AluminumFuelTank},
                                                                                                         new VehicleSpecification { Label =v.SingleFuelTankLabel, Value= v.SingleFuelTank},
                                                                                                         new VehicleSpecification { Label =v.AirFairingLabel, Value= v.AirFairing},
                                                                                                         new VehicleSpecification { Label =v.AirRideCabLabel, Value= v.AirRideCab},
                                                                                                         new VehicleSpecification { Label =v.DoubleBunkLabel, Value= v.DoubleBunk},
                                                                                                         new VehicleSpecification { Label =v.PowerLockLabel, Value= v.PowerLock},
                                                                                                         new VehicleSpecification { Label =v.PowerMirrorLabel, Value= v.PowerMirror},
                                                                                                         new VehicleSpecification { Label =v.PowerWindowLabel, Value= v.PowerWindow},
                                                                                                         new VehicleSpecification { Label =v.ApuLabel, Value= v.Apu},
                                                                                                         new VehicleSpecification { Label =v.PlywoodLiningLabel, Value= v.PlywoodLining},
                                                                                                         new VehicleSpecification { Label =v.TranslucentRoofLabel, Value= v.TranslucentRoof},
                                                                                                         new VehicleSpecification { Label =v.WoodSlatsLabel, Value= v.WoodSlats},
                                                                                                         new VehicleSpecification { Label =v.FloorTypeLabel, Value= v.FloorType},
                                                                                                         new VehicleSpecification { Label =v.DropDeckLabel, Value= v.DropDeck},
                                                                                                         new VehicleSpecification { Label =v.BellyBoxLabel, Value= v.BellyBox},
                                                                                                         new VehicleSpecification { Label =v.MOTUntilLabel, Value= v.MOTUntil} }
                    }).ToList();
                        break;
                }

                //Create Dynamic Details View 

                var grid = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand };
                // Four star columns of equal weight split the width into equal quarters. For
                // example, 400 units of width gives about 100 per column, less any column spacing.
                // Columns 0 and 2 hold labels and columns 1 and 3 hold values.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });

                // Starts empty, so an unknown vehicle type gives a grid with no rows instead of
                // failing.
                var vehicleSpecs = new List<VehicleSpecification>();

                // Only the first vehicle is used. The list holds the single details object added
                // in OnViewModelSet.
                if (vehicleSpecifications?.Count > 0)
                    vehicleSpecs = vehicleSpecifications[0].vehicleSpecifications;

                // leftColumnOffset is the column where the next shown pair starts, and rowIndex is
                // the grid row that pair goes into.
                int leftColumnOffset = 0;
                int rowIndex = 0;
                // Each pair of label and value takes two of the four columns, so one row holds two
                // specifications. leftColumnOffset is only ever 0, 2 or 4, and it goes back to 0
                // with a new row once it reaches 4. For specifications A, B and C, A fills columns
                // 0–1 of row 0, B fills columns 2–3 of row 0, and C fills columns 0–1 of row 1.
                foreach (var info in vehicleSpecs)
                {
                    // A row is added whenever the offset is 0, even when the entry is then
                    // skipped. Rows are sized Auto, so a row with no children takes no height.
                    if (leftColumnOffset == 0)
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // An entry is shown only when it has a label and its value, as a string, is
                    // neither empty nor "0". A skipped entry does not move the column offset, so
                    // the next shown entry fills its place.
                    if (info.Label != null && !string.IsNullOrEmpty(Convert.ToString(info.Value)) && !Convert.ToString(info.Value).Equals("0"))
                    {
                        // The label cell is bold, black, size 15 and aligned to the start of its
                        // column. The style set on the next line may override some of these
                        // values.
                        var infoLabel = new Label() { Text = info.Label, FontSize = 15, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
                        infoLabel.HorizontalOptions = LayoutOptions.Start;
                        // The style is looked up by key in the application resources. A missing
                        // key throws, the catch below swallows the exception, and the grid is
                        // never attached.
                        infoLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["CondensedLabelStyle"];
                        // The automation id is "au" plus the label with spaces removed, so "Body
                        // Length" becomes "auBodyLength". Two specifications with the same label
                        // text therefore get the same id.
                        infoLabel.AutomationId = "au"+info.Label?.Replace(" ", "");
                        // Value is not null here, because the check above has already rejected a
                        // value whose string form is null or empty.
                        var infoLabelValue = new Label() { Text = info.Value.ToString(), TextColor = Color.Black };
                        infoLabelValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["UVSVehicleInfoDataBoldLabel"];
                        // The value's automation id is built the same way. For example, "12 ft"
                        // becomes "au12ft".
                        infoLabelValue.AutomationId = "au" +info.Value.ToString()?.Replace(" ", "");
                        // The offset chooses the half of the row: offset 0 puts the pair in
                        // columns 0 and 1, and offset 2 puts it in columns 2 and 3.
                        if (leftColumnOffset == 0 || leftColumnOffset == 1)
                        {
                            grid.Children.Add(infoLabel, 0, rowIndex);
                            grid.Children.Add(infoLabelValue, 1, rowIndex);
                        }
                        else if (leftColumnOffset == 2 || leftColumnOffset == 4)
                        {
                            // The right-hand pair goes in columns 2 and 3 of the same row index.
                            grid.Children.Add(infoLabel, 2, rowIndex);
                            // On wide screens the right-hand label is pushed in by 5% of the
                            // screen width. For example, a width of 800 gives a left margin of 40.
                            if (BaseContentPage.screenWidth >= 700)
                                infoLabel.Margin = new Thickness((BaseContentPage.screenWidth * 0.5) / 10, 0, 0, 0);
                            grid.Children.Add(infoLabelValue, 3, rowIndex);
                        }
                        // Moves on by one pair only when an entry was actually shown, so skipped
                        // entries leave no gaps in the grid.
                        leftColumnOffset = leftColumnOffset + 2;
                    }
                    // After the second pair of a row the offset is 4. It goes back to 0 and
                    // rowIndex moves on, so the next shown entry starts a new row.
                    if (leftColumnOffset == 4)
                    {
                        leftColumnOffset = 0;
                        rowIndex++;
                    }
                }
                // The grid is attached to firstColumn only after every specification has been
                // placed, so an exception anywhere above leaves firstColumn without it.
                firstColumn.Children.Add(grid);
            }
            catch (Exception) { }
        }
        #endregion

        #region References Methods for Date Time Selections.

        /// <summary>
        /// Fills AvailableDates and SpecialAvailableDates on the model with every weekday in the
        /// coming year. Each date is selectable, in black text on a light grey background.
        /// </summary>
        public void GetAvailableDateAndTime()
        {
            // A new collection replaces AvailableDates each time, so repeated calls do not pile up
            // duplicate dates.
            ViewModel.Model.AvailableDates = new ObservableCollection<DateTime>();
            // DateTime.Today is the local date at midnight, so today is included as long as it is
            // a weekday.
            var startDate = DateTime.Today;
            var dates = new List<DateTime>();
            // Weekdays are collected from today up to and including the same date one year on, so
            // roughly 260 dates. Saturdays and Sundays are left out, so they get no special
            // styling.
            for (var dt = startDate; dt <= startDate.AddYears(1); dt = dt.AddDays(1))
            {
                // For example, if today is a Friday, the list begins Friday, then Monday, Tuesday
                // and so on, skipping the weekend.
                if (dt.DayOfWeek != DayOfWeek.Sunday && dt.DayOfWeek != DayOfWeek.Saturday)
                    dates.Add(dt);
            }
            foreach (var date in dates)
            {
                // Each date is stored at its midnight date value, so later comparisons against
                // calendar days are not affected by a time of day.
                ViewModel.Model.AvailableDates.Add(date.Date.Date);
            }
            if (ViewModel.Model.AvailableDates != null)
            {
                // Every date gets the same look. Because the styling comes from weekdays alone,
                // weekends keep the calendar's default look.
                var SpecialAvailableDates = new List<SpecialDate>();
                foreach (var item in ViewModel.Model.AvailableDates)
                {
                    // Each entry is selectable, with black text on a light grey background.
                    var specialDate = new SpecialDate(item)
                    {
                        BackgroundColor = Xamarin.Forms.Color.FromHex("#F3F3F3"),
                        Selectable = true,
                        TextColor = Color.Black
                    };
                    SpecialAvailableDates.Add(specialDate);
                }
                // The collection is replaced as a whole rather than edited in place. Line 106
                // reads the new instance.
                ViewModel.Model.SpecialAvailableDates = null;
                // The model gets a new ObservableCollection built from the list. OnViewModelSet
                // then gives this instance to the calendar.
                ViewModel.Model.SpecialAvailableDates = new ObservableCollection<SpecialDate>(SpecialAvailableDates);
            }
        }

        /// <summary>
        /// Customizes the calendar view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ElementEventArgs"/> instance containing the event data.</param>
        public void CustomizeCalendarView(object sender, Xamarin.Forms.ElementEventArgs e)
        {
            // Walks the child tree the calendar adds: the added StackLayout, its second child,
            // that child's first child, and then that child's first child as a Grid. Any step that
            // does not have the expected type stops the walk without changing anything.
            var addedStack = e.Element as StackLayout;
            // e.Element is the child that was just added. Only a StackLayout with at least two
            // children can hold the day header, so anything else is ignored.
            if (addedStack != null && addedStack.Children != null)
            {
                if (addedStack.Children.Count() > 1)
                {
                    // The second child of the added stack is expected to be the body that holds
                    // the day rows.
                    var bodyStack = addedStack.Children[1] as StackLayout;
                    if (bodyStack != null && bodyStack.Children != null)
                    {
                        if (addedStack.Children.Count() > 0)
                        {
                            // The first child of the body is expected to be the row stack that
                            // holds the weekday header grid.
                            var rowStack = bodyStack.Children[0] as StackLayout;
                            if (rowStack != null && rowStack.Children != null)
                            {
                                if (addedStack.Children.Count() > 0)
                                {
                                    // The first child of the row stack must be a Grid for any
                                    // styling to happen. Otherwise the method returns without
                                    // changes.
                                    var dayGrid = rowStack.Children[0] as Grid;
                                    if (dayGrid != null)
                                    {
                                        // The header grid gets 10 units of top padding, 5 of
                                        // bottom padding and the same light grey as the available
                                        // dates, so the header blends with the day cells.
                                        dayGrid.Padding = new Thickness(0, 10, 0, 5);
                                        dayGrid.BackgroundColor = Color.FromHex("#F3F3F3");
                                        // A grid with exactly seven children is treated as the
                                        // weekday header row. Each three-letter day name is cut to
                                        // its first letter, so "Mon" becomes "M". Names of any
                                        // other length are left as they are.
                                        if (dayGrid.Children.Count == 7)
                                        {
                                            // Goes through the seven header cells in order, from
                                            // the first day shown to the last.
                                            for (var i = 0; i < 7; i++)
                                            {

                                                // On iOS each header label is moved up by 5 units.
                                                // On every platform it is made bold, and then its
                                                // text is shortened if it has three letters.
                                                var label = dayGrid.Children[i] as Label;
                                                if (Device.RuntimePlatform == Device.iOS)
                                                {
                                                    label.Margin = new Thickness(0, -5, 0, 0);
                                                }
                                                label.FontAttributes = FontAttributes.Bold;
                                                if (label != null)
                                                    label.Text = label.Text.Length == 3 ? label.Text.Substring(0, 1) : label.Text;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
