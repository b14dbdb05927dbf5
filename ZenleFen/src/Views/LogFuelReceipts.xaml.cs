/*
 * Code-behind for a page that records a fuel receipt. It wires header icons, pickers, numeric
 * entries and a share-by-email popup to the view model, and rewrites amounts as the user types.
 * The constructor attaches every handler, and OnViewModelSet hands controls to the model and picks
 * the unit segment from SelectedLanguageName ("fr" means comma decimals, anything else means
 * dots). When gallons or total change, the text is checked against a decimal format and price is
 * recomputed as total divided by gallons. Focus and unfocus pairs snapshot a value and log an
 * analytics event only if it differs on leaving; focusing a numeric entry lifts the layout through
 * StackLayoutTranslation, and unfocus or completion resets it to zero.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using SegmentedControl.FormsPlugin.Abstractions;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class LogFuelReceipts : MvxContentPage<LogFuelReceiptViewModel>
    {
        /// <summary>
        /// One recognizer is shared by the delete and back images and their layouts, so a tap on
        /// any of them runs DeleteIconTapped_Tapped.
        /// </summary>
        private TapGestureRecognizer deleteIconTapped = new TapGestureRecognizer();
        /// <summary>
        /// Snapshots taken when the matching control gains focus and compared when it loses focus,
        /// so an event is only logged for a real change.
        /// </summary>
        private string totalAmountOldValue;
        private string totalGallonsOldValue;
        private DateTime dateOldValue;
        private string stateOldValue;
        /// <summary>
        /// Set after the first close so later taps on the header icons do nothing; nothing in this
        /// class resets it.
        /// </summary>
        private bool isNavigated = false;
        public LogFuelReceipts()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            SelectStatePicker.IsFromLogFuelDetails = true;

            shareReceipt.PopUpHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.SharereceiptText);

            pageHeader.DeleteImage.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackImage.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteIconTapped);
            // Removing before adding keeps exactly one subscription; removing a handler that is
            // not attached does nothing.
            deleteIconTapped.Tapped -= DeleteIconTapped_Tapped;
            deleteIconTapped.Tapped += DeleteIconTapped_Tapped;

            entryTotal.Keyboard = entryPrice.Keyboard = entryGallons.Keyboard = Keyboard.Numeric;
            entryPrice.IsNumeric = entryTotal.IsNumeric = entryGallons.IsNumeric = true;

            // The image area gets whatever the screen leaves after 460 units, and the label sits
            // 20% of the way down it: a height of 800 gives 340 and a top margin of 68.
            FuleImageStack.HeightRequest = BaseContentPage.screenHeight - 460;
            LblSnapAPicture.Margin = new Thickness(0, (BaseContentPage.screenHeight - 460) * 0.20, 0, 0);
            SelectStatePicker.BorderColors = AppGlobalVariables.entrynonBorderColor;
            SelectStatePicker.SelectedIndex = 0;

            SelectDatePicker.DateSelected -= SelectDatePicker_DateSelected;
            SelectDatePicker.DateSelected += SelectDatePicker_DateSelected;
            SelectStatePicker.SelectedIndexChanged -= SelectStatePicker_SelectedIndexChanged;
            SelectStatePicker.SelectedIndexChanged += SelectStatePicker_SelectedIndexChanged;

            SelectStatePicker.Focused += SelectStatePicker_Focused;
            SelectStatePicker.Unfocused += SelectStatePicker_Unfocused;
            // Dates can be picked from one year back up to the moment the page is built.
            SelectDatePicker.MinimumDate = System.DateTime.Now.AddYears(-1);
            SelectDatePicker.MaximumDate = System.DateTime.Now;

            SelectDatePicker.Unfocused += SelectDatePicker_Unfocused;
            SelectDatePicker.Focused += SelectDatePicker_Focused;

            entryGallons.TextChanged -= OnEntryTextChanged;
            entryGallons.TextChanged += OnEntryTextChanged;
            entryTotal.TextChanged -= OnEntryTextChanged;
            entryTotal.TextChanged += OnEntryTextChanged;

            entryTotal.Unfocused += EntryTotal_Unfocused;
            entryTotal.Focused += EntryTotal_Focused;

            entryPrice.TextChanged -= OnPriceEntryTextChanged;
            entryPrice.TextChanged += OnPriceEntryTextChanged;

            entryGallons.Focused += EntryGallons_Focused;
            entryGallons.Unfocused += EntryGallons_Unfocused;

            shareReceipt.TextEmail.TextChanged += TxtEmail_TextChanged;
            shareReceipt.TextEmail.Unfocused += TxtEmail_Unfocused;
            shareReceipt.TextEmail.Focused += txtEmailFocused;

            // A second recognizer covers the popup close icon and its overlay, so tapping either
            // runs CloseEmailPopUp.
            var tapGestureRecognizer = new TapGestureRecognizer();
            shareReceipt.PopUpHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizer);
            shareReceipt.PopUpHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizer);
            shareReceipt.PopUpHeader.BackImage.IsVisible = false;
            shareReceipt.LoginOverLayLayout.GestureRecognizers.Add(tapGestureRecognizer);
            tapGestureRecognizer.Tapped += EmailPopUpDeleteTapped_Tapped;
            entryPrice.Focused += EntryPrice_Focused;
            entryPrice.Completed += Entry_Completed;
            entryTotal.Completed += Entry_Completed;
            entryGallons.Completed += Entry_Completed;
            entryPrice.Unfocused += EntryPrice_Unfocused;

            receiptImageView.IsFromLogFuelDetails = true;
            selectState.SelectStateListView.ItemTapped += SelectStateListView_ItemTapped;
        }
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            // The model keeps references to the actual DatePicker and fuel Image controls, so it
            // can drive them directly.
            ViewModel.SetVehicleData(App.vehicleInformation);
            ViewModel.Model.DatePicker = SelectDatePicker;
            ViewModel.Model.FuelImage = ImgFuel;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            // Segment 0 is the litre and C$ layout used for "fr"; segment 1 is the gallon and $
            // layout.
            if (ViewModel.Model.SelectedLanguageName == "fr")
                PriceSelectionsegmentedcontrol.SelectedSegment = 0;
            else
                PriceSelectionsegmentedcontrol.SelectedSegment = 1;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("Log Fuel Receipts");


        }
        /// <summary>
        /// With a connection, it clears IsSelected on every state, then sets the matching entry
        /// from the tapped item. The part after the first comma of its name, trimmed, becomes
        /// SelectedState, so "A, B" gives "B". The next-button colour follows whether that entry is
        /// now selected.
        /// </summary>
        private void SelectStateListView_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    var selectlist = sender as Xamarin.Forms.ListView;
                    var selecteditem = selectlist.SelectedItem as ListofStates;

                    var selectedstate = ViewModel.Model.ListofStates.FirstOrDefault(i => (i.StateName == selecteditem.StateName));

                    foreach (ListofStates item in ViewModel.Model.ListofStates)
                    {
                        item.IsSelected = false;
                    }
                    if (selectedstate != null)
                    {
                        selectedstate.IsSelected = !selecteditem.IsSelected;
                        ViewModel.SelectedState = selectedstate.StateName.Split(',')[1].TrimStart();
                    }

                    ViewModel.Model.NextButtonColor = selectedstate.IsSelected ? Color.FromHex(AppGlobalVariables.entryBorderErrorColor) : Color.FromHex(AppGlobalVariables.entryBorderColor);
                }
                else
                {
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.NetworkError, ZenleFen.Resources.ResourceFile.AlertOkText);
                }
                // Clearing the selection lets the same row be tapped again and raise ItemTapped
                // once more.
                selectState.SelectStateListView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                // Any failure is reported and replaced by a generic alert, so the page stays open.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ZenleFen.Resources.ResourceFile.InternalError, ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.AlertOkText);
            }

        }
        private void EntryPrice_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.Model.StackLayoutTranslation = 0;
        }
        private void Entry_Completed(object sender, EventArgs e)
        {
            ViewModel.Model.StackLayoutTranslation = 0;
        }
        private void EntryPrice_Focused(object sender, FocusEventArgs e)
        {
            this.MoveLayoutToupOnEntryfocus();
        }
        private void SelectStatePicker_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (stateOldValue != ViewModel.Model.selectedState)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_State", 1);
            }
        }

        private void SelectStatePicker_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stateOldValue = ViewModel.Model.selectedState;
        }
        private void SelectDatePicker_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            dateOldValue = ViewModel.Model.FuelDate;
        }
        private void SelectDatePicker_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (dateOldValue != ViewModel.Model.FuelDate)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Date", 1);
                // Unlike the other fields, a changed date also sets IsOCRCapturedDate on the
                // model.
                ViewModel.Model.IsOCRCapturedDate = true;
            }
        }
        private void EntryGallons_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.Model.StackLayoutTranslation = 0;
            // The translation reset comes first, so the layout drops back even when the value did
            // not change.
            if (totalGallonsOldValue != ViewModel.Model.Gallons)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Gallons", 1);
            }
        }
        private void EntryGallons_Focused(object sender, FocusEventArgs e)
        {
            this.MoveLayoutToupOnEntryfocus();
            totalGallonsOldValue = ViewModel.Model.Gallons;
        }
        private void EntryTotal_Focused(object sender, FocusEventArgs e)
        {
            this.MoveLayoutToupOnEntryfocus();
            totalAmountOldValue = ViewModel.Model.Total;
        }
        private void EntryTotal_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.Model.StackLayoutTranslation = 0;
            if (totalAmountOldValue != ViewModel.Model.Total)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Total", 1);
            }
        }



        /// <summary>
        /// Lifts the email entry by 60 while it has focus; TxtEmail_Unfocused puts it back at 0.
        /// </summary>
        void txtEmailFocused(System.Object sender, FocusEventArgs e)
        {
            shareReceipt.EmailEntryStack.TranslationY = -60;
        }

        void TxtEmail_Unfocused(System.Object sender, FocusEventArgs e)
        {
            shareReceipt.EmailEntryStack.TranslationY = 0;
            // The result of ShareEmailsValidation picks the border colour and turns IsEmailVisible
            // on only when validation fails.
            if (ViewModel.ShareEmailsValidation())
            {
                ViewModel.Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                ViewModel.Model.IsEmailVisible = false;
            }
            else
            {
                ViewModel.Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
                ViewModel.Model.IsEmailVisible = true;
            }
        }

        void SelectStatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker item is copied as a string, then submit validation runs again with the
            // new state.
            ViewModel.Model.SelectedState = SelectStatePicker.SelectedItem as string;
            ViewModel.ValidatedToSubmit();
        }

        void EmailPopUpDeleteTapped_Tapped(object sender, System.EventArgs e)
        {
            ViewModel.CloseEmailPopUp.Execute(true);
        }

        void TxtEmail_TextChanged(Object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Price entry: the text is normalized to the current decimal separator. A change with more
        /// than three digits after the separator, or over ten characters, is undone; in English,
        /// typing "1.2345" reverts to "1.234". The old text is restored with the handler detached
        /// so the restore does not re-enter this check.
        /// </summary>
        void OnPriceEntryTextChanged(object sender, TextChangedEventArgs e)
        {

            Xamarin.Forms.Entry entry = (Xamarin.Forms.Entry)sender;
            // Assigning different text raises TextChanged again, nested; the inner call sees text
            // that is already normalized, so nesting stops after one level.
            entry.Text = ViewModel.Model.SelectedLanguageName == "fr" ? entry.Text.Replace(".", ",") : entry.Text.Replace(",", ".");
            // The lookbehind matches the digits right after the first separator, so "12,75" yields
            // "75" and its length is the count of decimals.
            Regex regex = ViewModel.Model.SelectedLanguageName == "fr" ? new Regex("(?<=[\\,])[0-9]+") : new Regex("(?<=[\\.])[0-9]+");

            if (regex.Match(entry.Text).Value.Length > 3 || entry.Text.Length > 10)
            {
                entry.TextChanged -= OnPriceEntryTextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += OnPriceEntryTextChanged;
            }
            ViewModel.ValidatedToSubmit();
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Xamarin.Forms.Entry entry = (Xamarin.Forms.Entry)sender;
                entry.Text = ViewModel.Model.SelectedLanguageName == "fr" ? entry.Text.Replace(".", ",") : entry.Text.Replace(",", ".");
                Regex regex = ViewModel.Model.SelectedLanguageName == "fr" ? new Regex("(?<=[\\,])[0-9]+") : new Regex("(?<=[\\.])[0-9]+");

                if (!string.IsNullOrEmpty(entry.Text))
                {
                    // Gallons allow three decimals and total allows two; a total of "45.678" has
                    // three and is reverted.
                    int zeroCount = entry == entryGallons ? 3 : 2;
                    if (entry.Text == "." || regex.Match(entry.Text).Value.Length > zeroCount || entry.Text.Length > 10)
                    {
                        entry.TextChanged -= OnEntryTextChanged;
                        entry.Text = e.OldTextValue;
                        entry.TextChanged += OnEntryTextChanged;
                    }
                    // Price is worked out from the model's Gallons and Total rather than this
                    // entry's text, so it needs both filled in. Both are parsed with either
                    // separator read as the decimal point.
                    if (!string.IsNullOrEmpty(ViewModel.Model.Gallons) && !string.IsNullOrEmpty(ViewModel.Model.Total))
                    {
                        // Either separator is read as the decimal point, whatever the device
                        // culture.
                        decimal gallonsParse = Convert.ToDecimal(ViewModel.Model.Gallons.Replace(",", "."), CultureInfo.InvariantCulture);
                        decimal totalParse = Convert.ToDecimal(ViewModel.Model.Total.Replace(",", "."), CultureInfo.InvariantCulture);

                        // Total over gallons is rounded to three places: 50 and 12 give 4.167.
                        // Zero gallons gives "0" instead of dividing. ToString follows the device
                        // culture, so the next line forces the page's separator.
                        ViewModel.Model.Price = gallonsParse != 0 ? Math.Round((totalParse / gallonsParse), 3).ToString() : "0";
                        ViewModel.Model.Price = ViewModel.Model.SelectedLanguageName == "fr" ? ViewModel.Model.Price.Replace(".", ",") : ViewModel.Model.Price.Replace(",", ".");
                    }
                    else
                        ViewModel.Model.Price = string.Empty;
                }
                else
                {
                    ViewModel.Model.Price = string.Empty;
                }
                ViewModel.ValidatedToSubmit();
            }
            catch (Exception) { }
        }

        void DatePickerTapped(System.Object sender, EventArgs e)
        {
            SelectDatePicker.Focus();
        }

        void StatePickerTapped(System.Object sender, EventArgs e)
        {
            SelectStatePicker.Focus();
        }

        /// <summary>
        /// Back and delete act the same: the first tap logs abandon analytics and closes this view
        /// model, and any tap after that is ignored.
        /// </summary>
        void DeleteIconTapped_Tapped(object sender, EventArgs e)
        {
            if (!isNavigated)
            {
                ViewModel.AnalyticsForAbandon();
                ViewModel.NavigationService.Close(ViewModel);
                isNavigated = true;
            }

        }



        void SelectDatePicker_DateSelected(object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            // ReceiptDate is stored as month/day/year digits in the invariant culture, independent
            // of the selected language.
            if (ViewModel != null)
                ViewModel.Model.ReceiptDate = e.NewDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            SelectDatePicker.Date = e.NewDate;

            // A picked date other than today logs a separate prompted-date event, in addition to
            // the one logged on unfocus.
            if (SelectDatePicker.Date != DateTime.Now.Date)
                ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Date_Prompted", 1);
        }



        /// <summary>
        /// After starting a share or a retake, the receipt image view scrolls back to its top.
        /// </summary>
        void ShareReceipt_Tapped(System.Object sender, EventArgs e)
        {
            ViewModel.ShareCommand.Execute(true);
            receiptImageView.ScrollToTop(true);
        }

        void RetakeImage_Tapped(System.Object sender, EventArgs e)
        {
            ViewModel.CameraTapCommand.Execute(true);
            receiptImageView.ScrollToTop(true);
        }

        /// <summary>
        /// The shift only applies while the translation is zero, so moving focus between entries
        /// does not stack offsets. Device.OnPlatform runs only its second action, the Android one,
        /// so other platforms stay put. A screen height of 800 gives about -317.7.
        /// </summary>
        public void MoveLayoutToupOnEntryfocus()
        {
            if (ViewModel.Model.StackLayoutTranslation == 0)
            {
                var translationvalue = BaseContentPage.screenHeight;
                Device.OnPlatform(null, () =>
                {
                    ViewModel.Model.StackLayoutTranslation = -(translationvalue / 2.6) - 10;
                }, null, null);

            }
        }

        /// <summary>
        /// Unfocusing each entry when the page goes away runs the unfocus handlers, which reset the
        /// translation and log any pending change.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            entryPrice.Unfocus();
            entryTotal.Unfocus();
            entryGallons.Unfocus();
            shareReceipt.TextEmail.Unfocus();
        }

        /// <summary>
        /// Switching units rewrites labels, symbols and the language flag, then converts the
        /// separators already in Total, Gallons and Price. The flag changes before the values, so
        /// text-change handlers reading SelectedLanguageName during the conversion already use the
        /// new separator. Switching only changes separators; numbers are not converted between
        /// litres and gallons.
        /// </summary>
        void PriceSelectionsegmentedcontrol_ValueChanged(System.Object sender, SegmentedControl.FormsPlugin.Abstractions.ValueChangedEventArgs e)
        {
            var index = PriceSelectionsegmentedcontrol.SelectedSegment;
            switch (index)
            {
                case 0:
                    ViewModel.Model.State = "Province ";
                    ViewModel.Model.Dollar = "C$";
                    ViewModel.Model.GallonsText = "Litres";
                    ViewModel.Model.PerGal = "C$/L";
                    ViewModel.Model.PricePlaceHolder = "0,00";
                    ViewModel.Model.EntryDollarMargin = new Thickness(8, 0, 0, 0);
                    ViewModel.Model.SelectedLanguageName = "fr";
                    ViewModel.Model.Total = ViewModel.Model.Total.Replace(".", ",");
                    ViewModel.Model.Gallons = ViewModel.Model.Gallons.Replace(".", ",");
                    ViewModel.Model.Price = ViewModel.Model.Price.Replace(".", ",");
                    break;
                case 1:
                    ViewModel.Model.State = "State ";
                    ViewModel.Model.Dollar = "$";
                    ViewModel.Model.GallonsText = "Gallons";
                    ViewModel.Model.PerGal = "$/GAL";
                    ViewModel.Model.PricePlaceHolder = "0.00";
                    ViewModel.Model.EntryDollarMargin = new Thickness(0, 0, 0, 0);
                    ViewModel.Model.SelectedLanguageName = "en";
                    ViewModel.Model.Total = ViewModel.Model.Total.Replace(",", ".");
                    ViewModel.Model.Gallons = ViewModel.Model.Gallons.Replace(",", ".");
                    ViewModel.Model.Price = ViewModel.Model.Price.Replace(",", ".");
                    break;
            }
        }
    }
}
