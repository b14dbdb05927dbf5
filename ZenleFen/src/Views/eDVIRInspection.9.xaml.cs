/*
 * Code-behind for an inspection page. Each time the page appears it prepares view-model state, and
 * it also handles picker, switch and text events, checks a temperature entry, and builds in code
 * the item template for trailer positions. OnAppearing stores the view model in a page field that
 * the review switch and the temperature code read later, so they depend on the page having
 * appeared first. Other handlers fetch the view model from BindingContext or DataContext
 * themselves. A saved, separator-delimited inspection string in Settings decides whether a last
 * top defect is still awaiting sign-off, and the result is copied to a static flag. The template
 * wires its submit and cancel controls back to handlers on the page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using MvvmCross.Forms.Views;
using ZenleFen.CustomControls;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
		/// <summary>
		/// Only loads the compiled XAML. All view-model setup happens in OnAppearing, which runs
		/// each time the page is shown.
		/// </summary>
		public eDVIRInspection()
		{
			InitializeComponent();

		}
        /// <summary>
        /// Static, so its value is shared by every instance of this page. OnAppearing overwrites it
        /// with the confirmed pending-sign-off result on each appearance.
        /// </summary>
        public static bool gotolasttopdefect;
        public static bool goToTrailerInspection;
        /// <summary>
        /// View model captured from DataContext in OnAppearing. SwitchOfReviewBol_Toggled,
        /// validateTemperature, SignGuardTemperature_TextChanged and one assignment in
        /// CancelDefectOnClick read it, so they rely on OnAppearing having run; until then it is
        /// null.
        /// </summary>
        eDVIRInspectionViewModel viewModel;
        bool tapped = false;

        /// <summary>
        /// Runs the view model's loaders, works out whether a last top defect is awaiting sign-off,
        /// and resets the defect and checkbox display state. The whole body sits in one try block.
        /// An exception from any step, such as an index past the end of the saved data, is logged,
        /// and the remaining resets are skipped for this appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // The page field is assigned before any other step so the rest of this method and
                // later handlers can use it. If DataContext is not this view-model type, the field
                // becomes null and the next access throws into the catch below.
                this.viewModel = this.DataContext as eDVIRInspectionViewModel;
                base.OnAppearing();
                viewModel.MagicButtonClicked = false; //initialize the variable to false for enabling the magic button second time.
                viewModel.LoadMenuProfile();
                viewModel.AppHeader();
                viewModel.GetTrailerPositions();
                viewModel.ShowActivity = true;
                // A nonzero inspection index is only a first guess; the block below confirms it
                // against the saved data.
                viewModel.IsLastTopDefectPendingSignOff = ZenleFen.App.UserProfile.model.inspectionIndex != 0;

                if (viewModel.IsLastTopDefectPendingSignOff)
                {


                    // The saved setting holds one encoded record per inspection, split by the item
                    // separator, and the record at the current inspection index is picked. An
                    // index at or past the number of records throws IndexOutOfRangeException, and
                    // a null setting throws on Split; both are caught below.
                    string allEncodedTrailerSavedData = Settings.TrailerInspecttionData;
                    string currentEncodedTrailerData = allEncodedTrailerSavedData.Split(new[] { EncryptionKeys.ItemSeparator },
                                                                                       StringSplitOptions.None) [ZenleFen.App.UserProfile.model.inspectionIndex];

                    // An empty record yields null, which the check below treats as no pending top
                    // defect.
                    var decryptedValues = string.IsNullOrEmpty(currentEncodedTrailerData) ? null : currentEncodedTrailerData.Split(new[] { EncryptionKeys.ValueSeparator },
                                                                                                                                   StringSplitOptions.None);
                    // Only a record with at least three values whose third value is exactly "Top"
                    // keeps the flag true. A record of one or two values, or a third value of any
                    // other text including a different letter case, clears it.
                    if (decryptedValues != null && decryptedValues.Length > 2)
                    {
                        viewModel.IsLastTopDefectPendingSignOff = decryptedValues[2] == "Top";
                    }
                    else
                    {
                        viewModel.IsLastTopDefectPendingSignOff = false;
                    }

                }
                else
                {
                    ZenleFen.App.UserProfile.model.inspectionIndex = 0;
                }
                // Copied to the static field after both branches, so it holds the confirmed result
                // rather than the index-based guess.
                gotolasttopdefect = viewModel.IsLastTopDefectPendingSignOff;

                // Each appearance starts from the no-defect state: the vehicle is shown as okay,
                // the defect views are hidden and both checkbox images go back to the outline
                // image.
                viewModel.ShowOkayVehicle = true;
                viewModel.ShowDefectVehicle = false;
                viewModel.ShowHaveDefectVehicle = false;
                viewModel.IsOpenInspectionChecked = false;
                viewModel.DefectCheckBoxSelected = "outline_check_box_userinfo (1)";
                viewModel.ClosedInspectionImage = "outline_check_box_userinfo (1)";
                viewModel.ShowTrailerHookSelected = false;
                viewModel.ShowBackWithNightVisibilitySelected = false;
                viewModel.ShowTrailerHookSelected = false;
                viewModel.ShowReviewBolSelected = false;
                viewModel.ClosedEancapsSelected = false;


                viewModel.defectIcon = "cancel"; //Defect states -defect,cancel /info,done, idle
                viewModel.defectIconIdle = "restart";
                viewModel.defectIconInfo = "info";
                viewModel.defectIconDone = "checkmarkgreen";
                viewModel.defectIconError = "cancel";

                viewModel.AddDefectText = "Add Defect";
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                LogFile.Log.Write(ex.Message);
            }
        }

        /// <summary>
        /// Clears the magic-button flag on leaving as well as on appearing, so a click recorded
        /// during this visit does not carry over. A null page field makes the assignment throw, and
        /// that is caught and logged.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                viewModel.MagicButtonClicked = false;
            }
            catch (Exception ex)
            {
                LogFile.Log.Write(ex.Message);
            }
        }
        /// <summary>
        /// Casts the tapped item to InspectionItems; an item of any other type throws
        /// InvalidCastException.
        /// </summary>
        void InspectionItemsListView_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var inspectionObj = (InspectionItems)e.Item;
        }

        /// <summary>
        /// Async void event handler: it returns to the caller at the delay and finishes later. It
        /// reads its own local view model from BindingContext, not the page field. A SelectedIndex
        /// of -1 means nothing is picked, and then only the delayed activity reset at the end runs.
        /// </summary>
        public async void openPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            tapped = true;
            var viewModel = BindingContext as eDVIRInspectionViewModel;
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (viewModel != null && selectedIndex != -1)
            {
                // These values are set before the branches. Even when neither branch below
                // matches, the picker shows its close state, the complaint text is cleared, the
                // entry is disabled and the activity indicator stays on until the delay ends.
                viewModel.ActionDone = "ClosePicker";
                viewModel.IsSelectComplaint = true;
                viewModel.ComplaintText = "";
                viewModel.EntryEnabled = false;
                viewModel.ShowActivity = true;

                // A valid index with a null SelectedItem is handled as a full reset. The picker
                // closes, every open-inspection, done and add-inspection flag returns to its
                // default, and the checkbox images are set per platform: the outline image on
                // Android, the light one elsewhere.
                if (picker.SelectedItem == null)
                {
                    viewModel.PickerOpenVisible = false;
                    viewModel.ActionDone = "NoBorder";
                    viewModel.BackIconVisibility = true;
                    viewModel.IsOpenInspection = false;
                    viewModel.IsOpenInspectionEncaps = false;
                    viewModel.IsOpenInspectionBack = false;
                    viewModel.IsOpenInspectionTrailerRelease = false;
                    viewModel.IsSelectComplaint = false;
                    viewModel.TrailerInspectionGood = true;
                    viewModel.TrailerInspectionDefect = false;
                    viewModel.OpenTrailerInspectioDefectHideShow = false;
                    viewModel.OpenBolDone = false;
                    viewModel.OpenTrailerHookDone = false;
                    viewModel.OpenBackDone = false;
                    viewModel.CommentText = "";
                    viewModel.EntryEnabled = false;
                    viewModel.SelectedComplaint = null;
                    viewModel.IsAddInspection = false;
                    viewModel.IsAddInspectionTop = false;
                    viewModel.AddInspectionItem = "";
                    viewModel.DefectCheckBoxSelected = Device.RuntimePlatform == Device.Android ?
                        "outline_check_box_userinfo (1)" : "checkboxlight";
                    viewModel.ClosedInspectionImage = Device.RuntimePlatform == Device.Android ?
                        "outline_check_box_userinfo (1)" : "checkboxlight";
                    viewModel.ComplaintText = "";
                    viewModel.EntryEnabled = false;
                }
                else if (viewModel.SelectedComplaint != null && viewModel.SelectedComplaint.key != "")
                {
                    viewModel.PickerOpenVisible = false;
                    viewModel.ActionDone = "NoBorder";
                    viewModel.BackIconVisibility = true;

                    viewModel.IsAddInspection = false;
                    viewModel.IsAddInspectionTop = false;
                    viewModel.OpenInspectionListAll = false;

                    // The two named items, compared by their ToString text, keep the trailer shown
                    // as good. Any other selected item switches to the defect view and builds the
                    // defect summary.
                    if (picker.SelectedItem.ToString() != "Trailer Release" && picker.SelectedItem.ToString() != "Review Bill of Lading")
                    {
                        viewModel.TrailerInspectionGood = false;
                        viewModel.TrailerInspectionDefect = true;
                        viewModel.OpenTrailerInspectioDefectHideShow = true;
                        viewModel.DefectMainHeader = "CHEP Pallets";

                        // Only checked items whose interior/exterior value is neither null nor
                        // "None" contribute. Each becomes "description - Count - n%20", and
                        // entries are joined with ",%20", both using the percent-encoded space.
                        // Example: checked items A with count 2 and B with count 1 give "A - Count
                        // - 2%20,%20B - Count - 1%20".
                        string[] values = viewModel.InspectionItems.Where(p => p.isChecked && p.interiorExterior != "None" && p.interiorExterior != null)
                            .Select(p =>
                            {
                                string val = p.inspectionItemsDescription + " - Count - " + p.negativeCountValue + "%20";
                                return val;
                            })
                            .ToArray();
                        string valString = string.Join(",%20", values);
                        // isItem is true when no item qualified, and the summary is then stored as
                        // the empty string.
                        bool isItem = valString.Length == 0;
                        viewModel.DefectMainText = isItem ? "" : valString;
                    }

                    else
                    {
                        viewModel.TrailerInspectionGood = true;
                        viewModel.TrailerInspectionDefect = false;
                        viewModel.OpenTrailerInspectioDefectHideShow = false;
                    }
                }
            }

            // After a 100 ms delay the activity indicator is turned off. This runs on both paths,
            // including when the selected index was -1.
            await System.Threading.Tasks.Task.Delay(100);
            viewModel.ShowActivity = false;
        }


        /// <summary>
        /// Removes backslash, percent and hash characters from the complaint text; for example,
        /// "50% #2" becomes "50 2". The null check keeps Regex.Replace from receiving null, and
        /// text without those characters is written back unchanged.
        /// </summary>
        void Complaints_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var viewModel = BindingContext as eDVIRInspectionViewModel;
            string antaray = viewModel.ComplaintText;
            if (antaray != null)
            {
                viewModel.ComplaintText = Regex.Replace(antaray, @"[\\%#]", "");
            }
        }

        /// <summary>
        /// Cancel handler for the defect panel, wired to the cancel controls of the
        /// trailer-position template. It reads the view model from DataContext, hides the
        /// open-inspection panels, and clears the done flags, comment and checkbox images. It then
        /// restores either the good state or the add-inspection defect state depending on
        /// AddInspectionItem. Finally it marks the defect icon done and clears the temperature and
        /// seal values.
        /// </summary>
        void CancelDefectOnClick(System.Object sender, System.EventArgs e)
        {
            var viewModel = this.DataContext as eDVIRInspectionViewModel;
            viewModel.ShowActivity = true;
            viewModel.ActionDone = "NoBorder";
            viewModel.BackIconVisibility = true;
            viewModel.IsOpenInspectionEncaps = false;
            viewModel.IsOpenInspectionBack = false;
            viewModel.IsOpenInspectionTrailerRelease = false;
            viewModel.PickerOpenVisible = false;
            viewModel.BackIconVisibility = true;
            viewModel.ActionDone = "NoBorder";
            viewModel.TrailerInspectionGood = true;
            viewModel.TrailerInspectionDefect = false;
            viewModel.OpenTrailerInspectioDefectHideShow = false;
            viewModel.OpenBackDone = false;
            viewModel.OpenTrailerHookDone = false;
            viewModel.OpenBolDone = false;
            viewModel.CommentText = "";
            viewModel.EntryEnabled = false;
            viewModel.ClosedInspectionImage = Device.RuntimePlatform == Device.Android ?
                "outline_check_box_userinfo (1)" : "checkboxlight";
            viewModel.DefectCheckBoxSelected = Device.RuntimePlatform == Device.Android ?
                "outline_check_box_userinfo (1)" : "checkboxlight";
            viewModel.ShowTrailerHookSelected = false;
            viewModel.ShowBackWithNightVisibilitySelected = false;
            viewModel.ShowTrailerHookSelected = false;
            viewModel.ShowReviewBolSelected = false;
            // The first entry, or null when Complaints is empty, is assigned through the page
            // field, which is the view model captured in OnAppearing.
            this.viewModel.SelectedComplaint = viewModel.Complaints.FirstOrDefault();

            // When the reason source has no complaints list, or an empty one, the view model's
            // complaints are replaced by a new empty collection. The selection above was taken
            // from the old list before this replacement.
            if (vehicleInspectionReasons?.Complaints is null || vehicleInspectionReasons.Complaints.Count == 0)
                viewModel.Complaints = new System.Collections.ObjectModel.ObservableCollection<Complaint>();

            // There are three outcomes. An empty item returns to the good state. Any other text
            // except the sign-off prompt reopens the add-inspection defect view. The sign-off
            // prompt itself leaves all of these flags as they are.
            if (string.IsNullOrEmpty(viewModel.AddInspectionItem))
            {
                viewModel.IsAddInspection = false;
                viewModel.IsAddInspectionTop = false;
                viewModel.IsSelectComplaint = false;

                viewModel.TrailerInspectionGood = true;
                viewModel.TrailerInspectionDefect = false;
                viewModel.OpenTrailerInspectioDefectHideShow = false;
            }
            else if (!(string.IsNullOrEmpty(viewModel.AddInspectionItem)) && viewModel.AddInspectionItem != "Sign Off further on Warning/Instructions Page ?")
            {
                viewModel.IsAddInspection = true;
                viewModel.IsAddInspectionTop = true;
                viewModel.IsSelectComplaint = true;

                viewModel.TrailerInspectionGood = false;
                viewModel.TrailerInspectionDefect = true;
                viewModel.OpenTrailerInspectioDefectHideShow = true;
                viewModel.DefectMainHeader = "CHEP Pallets";

                // Same summary rule as in the picker handler: checked items whose
                // interior/exterior value is neither null nor "None" are formatted and joined with
                // ",%20".
                string[] values = viewModel.InspectionItems
                    .Where(p => p.isChecked && p.interiorExterior != "None" && p.interiorExterior != null)
                    .Select(p =>
                    {
                        string val = p.inspectionItemsDescription + " - Count - " + p.negativeCountValue + "%20";
                        return val;
                    })
                    .ToArray();
                string valString = string.Join(",%20", values);
                bool isItem = valString.Length == 0;
                viewModel.DefectMainText = isItem ? "" : valString;
            }
            // Set on every path through this handler, after the branch above.
            viewModel.DefectIcon = viewModel.DefectIconDone;

            // These are the view-model string properties. SignGuardTemperature here is not the
            // entry control of the same name that the other handlers in this page read directly.
            viewModel.SignGuardTemperature = "";
            viewModel.SealNumber = "";
        }

        /// <summary>
        /// Trims the temperature entry. When the first number found in its text is longer than six
        /// characters, the last character of the whole text is dropped and the cursor is moved to
        /// the end; for example, "1234567" loses its final 7. Empty or null text returns at once.
        /// </summary>
        public void TrailerHookSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (string.IsNullOrEmpty(SignGuardTemperature.Text))
                return;
            // Matches an optional minus, then digits, then an optional fractional part, and only
            // the first match is examined. In "ab-12.5x" the first match is "-12.5", five
            // characters long.
            var matches = Regex.Matches(SignGuardTemperature.Text, @"-?(?:\d+)(?:\.\d+)?");
            if (matches.Count > 0)
            {
                if (matches[0].ToString().Length > 6)
                {
                    // One character is removed per call, so a number that is two characters too
                    // long is shortened one step at a time across calls.
                    SignGuardTemperature.Text = SignGuardTemperature.Text.Substring(0, SignGuardTemperature.Text.Length - 1);
                    SignGuardTemperature.CursorPosition = SignGuardTemperature.Text.Length;
                }
            }
        }

        /// <summary>
        /// Mirrors the switch state into ClosedEancapsSelected. The temperature check and the
        /// text-changed handler read that property to choose the value-list rule. This uses the
        /// page field, so OnAppearing must have run.
        /// </summary>
        public void SwitchOfReviewBol_Toggled(object sender, ToggledEventArgs e)
        {
            bool isToggled = SwitchOfReviewBol.IsToggled;
            if (isToggled)
            {
                viewModel.ClosedEancapsSelected = true;

            }
            else
            {
                viewModel.ClosedEancapsSelected = false;
            }

        }


        /// <summary>
        /// Returns false only for text that parses as a negative long, such as "-5". "0" and "123"
        /// give true. Text that does not parse at all, such as "12A", an empty string, null or a
        /// number beyond the long range, also gives true.
        /// </summary>
        bool validatesealNumber(string sealNumber)
        {
            long result;
            if (long.TryParse(sealNumber, out result))
            {
                return result >= 0 ? true : false;
            }
            else
                return true;
        }


        /// <summary>
        /// Returns true only when the entry holds text whose first number passes the length rules
        /// and, when a mode applies, that mode's rule. Null or empty text returns false. On an
        /// exception, the details are recorded and the flag value reached before the exception is
        /// returned.
        /// </summary>
        bool validateTemperature()
        {

            bool flag = false;

            if (SignGuardTemperature.Text != null && SignGuardTemperature.Text.ToString() != string.Empty)
            {
                try
                {
                    var matches = Regex.Matches(SignGuardTemperature.Text, @"-?(?:\d+)(?:\.\d+)?");
                    // Rejects text with no number, a first number longer than two characters
                    // without a minus, or one longer than three characters with a leading minus.
                    // For example, "38" and "-5" pass, "120" fails, "-12" passes and "-120" fails.
                    // A decimal such as "4.5" counts its dot, so it also fails.
                    if (matches.Count <= 0 || (matches[0].ToString().Length > 2 && matches[0].ToString().IndexOf("-") == -1) ||
                        (matches[0].ToString().Length > 3 && matches[0].ToString().IndexOf("-") == 0))
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;

                        // With the bill-of-lading step done and locked and ClosedEancapsSelected
                        // on, a first number of exactly three characters must parse to one of the
                        // listed values, or the flag becomes false. Shorter values keep true. For
                        // example, "-12" parses to -12, which is not listed, so it fails.
                        if (viewModel.OpenBolDone && !viewModel.OpenBolDoneIsEnabled && viewModel.ClosedEancapsSelected)
                        {
                            if (matches[0].ToString().Length == 3)
                            {
                                double value;
                                flag = false;
                                if (double.TryParse(matches[0].ToString(), out value) && (value == 48 || value == 46 || value == 47.8 || value == 45.6 || value == 45.8))
                                    flag = true;
                                else
                                    flag = false;
                            }
                        }
                        else if (viewModel.OpenBackDone && !viewModel.OpenBackDoneIsEnabled && viewModel.SignGuardTemperatureEntryVisiblity)
                        {
                            if (matches[0].ToString().Length != 4)
                            {
                                flag = false;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Failures are added to Settings.TryCatchAdalValues with a day/month/year,
                    // 12-hour timestamp, and are also written to the log file.
                    Settings.TryCatchAdalValues.Add("Exception : " + exception.Message + ", Our Method : eDVIRInspection>>validateTemperature,  Date : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm tt"));
                    LogFile.Log.Write("Exception in validateTemperature from eDVIRInspection.xaml.cs :" + exception.Message);
                }
            }

            return flag;
        }

        /// <summary>
        /// Gives live feedback for the temperature entry. It trims the last typed character when
        /// the first number grows past two characters, or past three with a leading minus. It then
        /// sets the text colour, black for acceptable values and red otherwise, under the same two
        /// modes as validateTemperature. Each trim changes Text, which raises this handler again on
        /// the shortened text.
        /// </summary>
        void SignGuardTemperature_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                if (SignGuardTemperature.Text != null && SignGuardTemperature.Text.ToString() != string.Empty)
                {

                    var matches = Regex.Matches(SignGuardTemperature.Text, @"-?(?:\d+)(?:\.\d+)?");
                    if (matches.Count > 0)
                    {
                        // For example, typing "385" gives the match "385", three characters
                        // without a minus, so the text becomes "38". The matches were taken before
                        // the trim, so the colour checks below still see the longer value.
                        if ((matches[0].ToString().Length > 2 && matches[0].ToString().IndexOf("-") == -1) ||
                            (matches[0].ToString().Length > 3 && matches[0].ToString().IndexOf("-") == 0))
                        {
                            SignGuardTemperature.Text = SignGuardTemperature.Text.Substring(0, SignGuardTemperature.Text.Length - 1);
                            SignGuardTemperature.CursorPosition = SignGuardTemperature.Text.Length;
                        }
                        // In the closed mode, a plain two-character value or a minus-led
                        // three-character value is black. Any other three-character value is black
                        // only if it parses to one of the listed numbers, a set that here also
                        // includes 47.6. Everything else is red.
                        if (viewModel.OpenBolDone && !viewModel.OpenBolDoneIsEnabled && viewModel.ClosedEancapsSelected)
                        {
                            if ((matches[0].ToString().Length == 2 && matches[0].ToString().IndexOf("-") == -1) ||
                            (matches[0].ToString().Length == 3 && matches[0].ToString().IndexOf("-") == 0))
                            {
                                SignGuardTemperature.TextColor = Color.Black;
                            }
                            else if (matches[0].ToString().Length == 3)
                            {
                                double value;
                                if (double.TryParse(matches[0].ToString(), out value) && (value == 48 || value == 46 || value == 47.8 || value == 45.6 || value == 45.8 || value == 47.6))
                                    SignGuardTemperature.TextColor = Color.Black;
                                else
                                    SignGuardTemperature.TextColor = Color.Red;
                            }
                            else
                            {
                                SignGuardTemperature.TextColor = Color.Red;
                            }
                        }
                        else if (viewModel.OpenBackDone && !viewModel.OpenBackDoneIsEnabled && viewModel.SignGuardTemperatureEntryVisiblity)
                        {
                            // In the back mode, only a first number of exactly four characters,
                            // such as "-5.5" or "12.5", is shown in black.
                            if (matches[0].ToString().Length != 4)
                                SignGuardTemperature.TextColor = Color.Red;
                            else
                                SignGuardTemperature.TextColor = Color.Black;
                        }
                    }
                    else if (SignGuardTemperature.Text != "-")
                    {
                        // Text with no digits, other than a lone minus sign, is cleared and marked
                        // red. Clearing it raises this handler again, and the empty-text check then skips it.
                        SignGuardTemperature.Text = string.Empty;
                        SignGuardTemperature.TextColor = Color.Red;
                    }
                }
            }
            catch (Exception exception)
            {
                Settings.TryCatchAdalValues.Add("Exception : " + exception.Message + ", Our Method : eDVIRInspection>>SignGuardTemperature_TextChanged,  Date : " + DateTime.Now.ToString("dd/MM/yyyy hh:mm tt"));
                LogFile.Log.Write("Exception in SignGuardTemperature_TextChanged from eDVIRInspection.xaml.cs :" + exception.Message);
            }
        }

        /// <summary>
        /// Looks the key up in the page's own resources first and falls back to the application
        /// resources. A page-level entry therefore overrides an application-level one with the same
        /// key.
        /// </summary>
        object GetResource(string key)
        {
            return Resources != null && Resources.TryGetValue(key, out object value) ? value : Application.Current.Resources[key];
        }

        /// <summary>
        /// Binding CommandParameter to "." passes the cell's own binding context, the
        /// trailer-position item, as the tap parameter, so one handler can serve every row. Inside
        /// this method the parameter named tapped hides the page field of the same name.
        /// </summary>
        TapGestureRecognizer CreateTapGesture(EventHandler tapped)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapGesture.Tapped += tapped;
            return tapGesture;
        }

        /// <summary>
        /// Builds the row template for trailer positions in code. Each row is a three-row grid: a
        /// 45-unit header with a checkbox image and a name, a star-sized defect panel, and a 1-unit
        /// separator. The two columns split the width 3 to 7, but every child spans both. Bindings
        /// resolve against the row's item, so names such as displayName, positions, complaints,
        /// IsSaved and Comments are properties of that item. Localized texts bind through the
        /// Localized resource indexer.
        /// </summary>
        DataTemplate CreateTrailerPositionItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                AutomationProperties.SetIsInAccessibleTree(grid, true);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.7, GridUnitType.Star) });

                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 10, 0, 0)
                };
                Grid.SetRow(headerLayout, 0);
                Grid.SetColumn(headerLayout, 0);
                Grid.SetColumnSpan(headerLayout, 2);
                // The header, the checkbox layout, the image and the name label each get their own
                // tap recognizer for AddTrailerDefectOnTapped, all passing the row item as
                // parameter.
                headerLayout.GestureRecognizers.Add(CreateTapGesture(AddTrailerDefectOnTapped));

                var checkBoxOuterLayout = new StackLayout
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start
                };
                AutomationProperties.SetIsInAccessibleTree(checkBoxOuterLayout, true);
                var checkBoxLayout = new StackLayout
                {
                    Style = (Style)GetResource("RadioButtonStack"),
                    Orientation = StackOrientation.Horizontal
                };
                checkBoxLayout.GestureRecognizers.Add(CreateTapGesture(AddTrailerDefectOnTapped));
                var checkBoxImage = new Image();
                // The image source binds to DefectCheckBoxSelected on the row item, not on the
                // page view model.
                checkBoxImage.SetBinding(Image.SourceProperty, "DefectCheckBoxSelected");
                checkBoxImage.AutomationId = "auDefectTrailerRadioButton";
                checkBoxImage.GestureRecognizers.Add(CreateTapGesture(AddTrailerDefectOnTapped));
                checkBoxLayout.Children.Add(checkBoxImage);
                checkBoxOuterLayout.Children.Add(checkBoxLayout);
                headerLayout.Children.Add(checkBoxOuterLayout);

                var displayNameLabel = new Label();
                displayNameLabel.SetBinding(Label.TextProperty, "displayName");
                displayNameLabel.Margin = new Thickness(20, 0, 0, 0);
                displayNameLabel.Style = (Style)GetResource("BoldLabelStyle");
                displayNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                displayNameLabel.VerticalOptions = LayoutOptions.Center;
                displayNameLabel.FontSize = 15;
                displayNameLabel.SetBinding(AutomationBinding.AutomationIdProperty, "displayName");
                displayNameLabel.GestureRecognizers.Add(CreateTapGesture(AddTrailerDefectOnTapped));
                headerLayout.Children.Add(displayNameLabel);
                grid.Children.Add(headerLayout);

                var defectLayout = new StackLayout();
                // The whole defect panel shows or hides with the item's IsVisible value.
                defectLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
                Grid.SetRow(defectLayout, 1);
                Grid.SetColumn(defectLayout, 0);
                defectLayout.Padding = new Thickness(20);
                defectLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                defectLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                Grid.SetColumnSpan(defectLayout, 2);
                defectLayout.BackgroundColor = (Color)GetResource("FooterUvsSelectedBackGround");

                var positionsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                // The positions block appears only when the item's IsPositionAvailable is true.
                // Its heading text comes from the Localized resource with the key SideDefectText.
                positionsLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPositionAvailable");

                var sideDefectLabel = new Label();
                sideDefectLabel.SetBinding(Label.TextProperty, new Binding("[SideDefectText]", source: GetResource("Localized")));
                sideDefectLabel.Style = (Style)GetResource("CondensedLabelStyle");
                sideDefectLabel.Margin = new Thickness(0, 0, 0, 10);
                sideDefectLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                sideDefectLabel.VerticalTextAlignment = TextAlignment.Center;
                positionsLayout.Children.Add(sideDefectLabel);

                // The RepeaterView lays positions out in two columns. It takes its height from the
                // item's positionsListHeight and builds each cell with LoadPositionItemTemplate.
                var trailerPositionsListView = new RepeaterView();
                trailerPositionsListView.SetBinding(RepeaterView.ItemsSourceProperty, "positions");
                trailerPositionsListView.SetBinding(VisualElement.HeightRequestProperty, "positionsListHeight");
                trailerPositionsListView.SetValue(RepeaterView.NoOfColumnsProperty, "2");
                AutomationProperties.SetIsInAccessibleTree(trailerPositionsListView, false);
                trailerPositionsListView.AutomationId = "auInspectionItemsList";
                trailerPositionsListView.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(LoadPositionItemTemplate));
                positionsLayout.Children.Add(trailerPositionsListView);
                defectLayout.Children.Add(positionsLayout);

                var selectComplaintPickerLayout = new AbsoluteLayout();
                selectComplaintPickerLayout.Style = (Style)GetResource("SelectAddServicePickersLayout");
                selectComplaintPickerLayout.AutomationId = "auComplaintPickerLayout";
                selectComplaintPickerLayout.SetBinding(VisualElement.IsVisibleProperty, "IsComplaintAvailable");
                selectComplaintPickerLayout.Margin = new Thickness(0, 0, 0, 15);

                var selectComplaintPickerTrailer = new CustomPicker();
                selectComplaintPickerTrailer.SetValue(CustomPicker.ImageProperty, "DropDown.png");
                selectComplaintPickerTrailer.BorderColors = (string)GetResource("PickerBorderColor");
                selectComplaintPickerTrailer.Style = (Style)GetResource("SelectTimePickerStyle");
                // The picker reads and writes the item's selectedComplaint and lists its
                // complaints by displayName. Like the comment entry, it is enabled according to
                // IsSaved passed through HideElementConverter.
                selectComplaintPickerTrailer.SetBinding(Picker.SelectedItemProperty, "selectedComplaint");
                selectComplaintPickerTrailer.SetValue(CustomPicker.CustomFontSizeProperty, 15f);
                selectComplaintPickerTrailer.SetBinding(Picker.TitleProperty, new Binding("[SelectComplaint]", source: GetResource("Localized")));
                selectComplaintPickerTrailer.SetBinding(Picker.ItemsSourceProperty, "complaints");
                selectComplaintPickerTrailer.ItemDisplayBinding = new Binding("displayName");
                selectComplaintPickerTrailer.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSaved", converter: (IValueConverter)GetResource("HideElementConverter")));
                AbsoluteLayout.SetLayoutBounds(selectComplaintPickerTrailer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(selectComplaintPickerTrailer, AbsoluteLayoutFlags.All);
                selectComplaintPickerTrailer.AutomationId = "auComplaintPicker";
                string iosFontFamily = GetResource("IOSCondensedFontFamily") as string;
                string androidFontFamily = GetResource("AndroidCondensedFontFamily") as string;
                // The font family is the iOS resource on iOS, the Android resource on Android, and
                // null on any other platform.
                selectComplaintPickerTrailer.SetValue(CustomPicker.CustomFontFamilyProperty,
                    Device.RuntimePlatform == Device.iOS ? iosFontFamily :
                    Device.RuntimePlatform == Device.Android ? androidFontFamily : null);
                selectComplaintPickerLayout.Children.Add(selectComplaintPickerTrailer);
                defectLayout.Children.Add(selectComplaintPickerLayout);

                var entryComment = new CustomEntry();
                entryComment.returnType = ReturnType.Done;
                entryComment.VerticalOptions = LayoutOptions.FillAndExpand;
                entryComment.HorizontalOptions = LayoutOptions.FillAndExpand;
                entryComment.PlaceholderColor = (Color)GetResource("AppLevelDarkGrayBarColor");
                entryComment.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSaved", converter: (IValueConverter)GetResource("HideElementConverter")));
                entryComment.SetBinding(Entry.TextProperty, "Comments");
                entryComment.Style = (Style)GetResource("EntryStyle");
                // Both the text colour and the enabled state of the comment entry come from
                // IsSaved through converter resources.
                entryComment.SetBinding(Entry.TextColorProperty, new Binding("IsSaved", converter: (IValueConverter)GetResource("DisabledPlaceHolderText")));
                entryComment.SetBinding(Entry.PlaceholderProperty, new Binding("[DefectCommentText]", source: GetResource("Localized")));
                entryComment.AutomationId = "auDefectEntry";
                defectLayout.Children.Add(entryComment);

                var actionsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                var submitLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

                var btnSubmitIOS = new Button();
                btnSubmitIOS.AutomationId = "auSubmitIOS";
                btnSubmitIOS.Style = (Style)GetResource("IOSButtonStyle");
                // The button text comes from IsSaved through AddDefectOrRemoveDefect, so the same
                // control serves as add or remove. Its command parameter is the row item.
                btnSubmitIOS.SetBinding(Button.TextProperty, new Binding("IsSaved", converter: (IValueConverter)GetResource("AddDefectOrRemoveDefect")));
                btnSubmitIOS.SetBinding(Button.CommandParameterProperty, ".");
                btnSubmitIOS.Clicked += SaveDefectOnClick;

                // On Android the submit control is a BoxView with a label over it, both centred at
                // full size in an AbsoluteLayout. Each carries a tap recognizer for
                // SaveDefectOnClick, because a BoxView has no click event.
                var androidSubmitLayout = new AbsoluteLayout();
                var btnSubmitAndroid = new BoxView();
                btnSubmitAndroid.Margin = (Thickness)GetResource("EmailEntryMargin");
                btnSubmitAndroid.AutomationId = "auSubmitAndroid";
                btnSubmitAndroid.Style = (Style)GetResource("AndroidBoxViewLabelStyle");
                AbsoluteLayout.SetLayoutBounds(btnSubmitAndroid, new Rectangle(0.5, 0.5, 1, 1));
                AbsoluteLayout.SetLayoutFlags(btnSubmitAndroid, AbsoluteLayoutFlags.All);
                btnSubmitAndroid.GestureRecognizers.Add(CreateTapGesture(SaveDefectOnClick));
                androidSubmitLayout.Children.Add(btnSubmitAndroid);

                var submitLabel = new Label();
                submitLabel.Margin = (Thickness)GetResource("ButtonLabelMargin");
                submitLabel.Style = (Style)GetResource("AndroidButtonLabelStyle");
                submitLabel.SetBinding(Label.TextProperty, new Binding("IsSaved", converter: (IValueConverter)GetResource("AddDefectOrRemoveDefect")));
                AbsoluteLayout.SetLayoutBounds(submitLabel, new Rectangle(0.5, 0.5, 1, 1));
                AbsoluteLayout.SetLayoutFlags(submitLabel, AbsoluteLayoutFlags.All);
                submitLabel.GestureRecognizers.Add(CreateTapGesture(SaveDefectOnClick));
                androidSubmitLayout.Children.Add(submitLabel);

                // Only one submit control is added: the Button on iOS, the Android layout on
                // Android, and none on other platforms.
                if (Device.RuntimePlatform == Device.iOS)
                    submitLayout.Children.Add(btnSubmitIOS);
                else if (Device.RuntimePlatform == Device.Android)
                    submitLayout.Children.Add(androidSubmitLayout);
                actionsLayout.Children.Add(submitLayout);

                var cancelLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Both the cancel layout and its underlined label call CancelDefectOnClick. That
                // handler resets state on the page's view model, not on this row's item.
                cancelLayout.GestureRecognizers.Add(CreateTapGesture(CancelDefectOnClick));
                // Top padding is 20 on iOS, 15 on Android and zero on other platforms.
                cancelLayout.Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) :
                    Device.RuntimePlatform == Device.Android ? new Thickness(0, 15, 0, 0) : default(Thickness);

                var lblcallusnow = new CustomUnderLineLabel();
                lblcallusnow.SetBinding(Label.TextProperty, new Binding("[CancelTextAlert]", source: GetResource("Localized")));
                lblcallusnow.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
                lblcallusnow.HorizontalOptions = LayoutOptions.Center;
                lblcallusnow.Style = (Style)GetResource("VehicleInfoCommonLabel");
                lblcallusnow.FontSize = 14;
                lblcallusnow.VerticalOptions = LayoutOptions.Start;
                lblcallusnow.AutomationId = "auCancel";
                lblcallusnow.GestureRecognizers.Add(CreateTapGesture(CancelDefectOnClick));
                cancelLayout.Children.Add(lblcallusnow);
                actionsLayout.Children.Add(cancelLayout);
                defectLayout.Children.Add(actionsLayout);
                grid.Children.Add(defectLayout);

                var separatorLayout = new StackLayout();
                Grid.SetRow(separatorLayout, 2);
                Grid.SetColumn(separatorLayout, 0);
                Grid.SetColumnSpan(separatorLayout, 2);
                separatorLayout.HeightRequest = 1;
                separatorLayout.BackgroundColor = (Color)GetResource("FooterUvsBackGround");
                // The separator line shows only when the item's IsLastTopDefect is true.
                separatorLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLastTopDefect");
                grid.Children.Add(separatorLayout);

                return new ViewCell { View = grid };
            });
        }
    }


}
