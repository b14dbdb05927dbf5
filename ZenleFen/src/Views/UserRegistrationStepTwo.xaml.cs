/*
 * Runs the second registration step: the user enters lessee or rental account numbers, and each
 * accepted number becomes a row with edit and remove controls. It also fills the same screen from
 * stored entitlements on the Manage Profile path. OnViewModelSet calls CommonUI to load the XAML
 * and wire the header, then takes one of two paths. The Manage Profile path fills lists and labels
 * from ViewModel.Model.ManageProfileEntitlements through EnableRoles and ManageProfileUI. The
 * registration path rebuilds rows from a RoleSelectionModel kept in
 * Application.Current.Properties. AddAccountLink_Tapped validates a typed number, stores it in
 * ViewModel.Model.LesseeNumbers or RentalAccountNumbers and then calls AddLeseesOrAccountNumber to
 * build its row. The row handlers share the page fields EntryText and isValid, and Model.IsEdit
 * allows only one row to be edited at a time.
 */
namespace ZenleFen.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using MvvmCross.Forms.Presenters.Attributes;
    using MvvmCross.Forms.Views;
    using ZenleFen.DBModels;
    using ZenleFen.DBServices;
    using ZenleFen.Resources;
    using ZenleFen.ServiceModels;
    using ZenleFen.Utils;
    using ZenleFen.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Image = Xamarin.Forms.Image;

    /// <summary>
    /// User registration step two.
    /// </summary>
    [MvxMasterDetailPagePresentation(Position = MasterDetailPosition.Detail)]
    [ExcludeFromCodeCoverage]
    public partial class UserRegistrationStepTwo : MvxContentPage<RegistrationStepTwoViewModel>
    {
        #region Objects

        #region RegistrationStepOneModel
        private RegistrationStepOneModel registrationStepOneModel;
        #endregion

        #region RoleSelectionModel
        /// <summary>
        /// CommonUI points this at ViewModel.Model. On the registration path OnViewModelSet may
        /// replace it with the model stored under "UserSelectedRoles", then writes it back there.
        /// </summary>
        public RoleSelectionModel roleSelectionModel = new RoleSelectionModel();
        #endregion

        #region StackLayouts
        /// <summary>
        /// Row handlers hide this while a number is being edited or removed, and show it again
        /// after tick, cancel or a successful add.
        /// </summary>
        public StackLayout stackLessee = new StackLayout(); // Added user added number stack layout like IOS
        private StackLayout stackEditFleet = new StackLayout(); // Added user added number stack layout like IOS
        private StackLayout stackFleetImage = new StackLayout(); // Added user added number stack layout like IOS
        private StackLayout stackOtherImage = new StackLayout(); // Added user added number stack layout like IOS
        private StackLayout stackEditMain = new StackLayout(); // Added user added number stack layout like IOS
        #endregion
        #endregion

        #region Variables
        /// <summary>
        /// Set to false when a row enters edit mode and to true when its tick or cancel icon is
        /// tapped. The edit entry's Unfocused handler only validates while this is false.
        /// </summary>
        private bool isValid = false;
        /// <summary>
        /// Holds the number a row showed when its pencil was tapped. BackIconTapped_Tapped uses it
        /// to put that number back into a list, because entering edit mode takes the number out.
        /// </summary>
        private string EntryText = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRegistrationStepTwo"/> class.
        /// </summary>
        public UserRegistrationStepTwo()
        {
            // The page draws its own pageHeader with back and delete images, so the platform
            // navigation bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        #endregion

        #region Class Methods

        #region CommonUI
        /// <summary>
        /// Commons the UI.
        /// </summary>
        private void CommonUI()
        {
            // The XAML is loaded here rather than in the constructor, so named elements such as
            // txtNumber and pageHeader exist only after OnViewModelSet has called this method. By
            // then ViewModel is set for the bindings and handlers below.
            InitializeComponent();
            ViewModel.SetNavigatePage(Navigation);
            addAccountLabel.ShallUnderLine = true;// Setting The Account To UnderLine
            this.txtNumber.Keyboard = Keyboard.Default;

            // passing header string value to page header control
            pageHeader.GetheaderDetails(ResourceFile.RegistrationStepTwoText);

            // Each recognizer is shared by a header layout and the image inside it, so a tap on
            // either one triggers the same action.
            TapGestureRecognizer tapDelete = new TapGestureRecognizer();
            TapGestureRecognizer tapBackChooser = new TapGestureRecognizer();

            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapDelete);
            pageHeader.DeleteImage.GestureRecognizers.Add(tapDelete);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(tapBackChooser);
            pageHeader.BackImage.GestureRecognizers.Add(tapBackChooser);

            // Delete goes straight to the view model command. Back goes through
            // BackIconTapped_Tapped so that a number being edited is restored first.
            tapDelete.Command = ViewModel.DeleteCommand;
            tapBackChooser.Tapped += BackIconTapped_Tapped;
            // Only iOS gets these margin and padding changes. Other platforms keep the values from
            // the XAML.
            if (Device.RuntimePlatform == "iOS")
            {
                stckLeaseAndAccountList.Padding = new Thickness(20, 0, 0, 15);
                pageHeader.Margin = 0;
                addAccountLabel.Margin = new Thickness(0, 5, 0, 0);
                lblYes.Margin = new Thickness(10, 2, 0, 0);
                lblNo.Margin = new Thickness(10, 2, 0, 0);
                lblDrive.Margin = new Thickness(10, 5, 0, 0);
                lblRent.Margin = new Thickness(10, 5, 0, 0);
                lblFleet.Margin = new Thickness(10, 5, 0, 0);
            }

            roleSelectionModel = ViewModel.Model;
            // The main number entry's typing and focus-loss checks live in the view model, not in
            // this page.
            this.txtNumber.TextChanged += ViewModel.TxtNumber_TextChanged;
            this.txtNumber.Unfocused += ViewModel.TextNumber_Unfocused;

            // Starts with no row in edit mode. The pencil handler refuses to open a second editor
            // while this is true.
            ViewModel.Model.IsEdit = false;
        }

        /// <summary>
        /// Leaving the page while a row is in edit mode would otherwise lose that number, because
        /// the pencil handler removed it from the lists. For example, if EntryText is "12345",
        /// CheckLesseeOrRental classes it as a lessee and LesseeNumbers lacks it, then it is
        /// appended before BackCommand runs.
        /// </summary>
        private void BackIconTapped_Tapped(object sender, EventArgs e)
        {
            var isLesseeOrRental = ViewModel.CheckLesseeOrRental(EntryText);
            if (isLesseeOrRental && ViewModel.Model.IsEdit && !string.IsNullOrEmpty(EntryText) && !(ViewModel.Model.LesseeNumbers.Contains(EntryText)))
                ViewModel.Model.LesseeNumbers.Add(EntryText);
            // This is the rental branch of the same restore. The number is only added back when
            // RentalAccountNumbers does not already hold it.
            if (!isLesseeOrRental && ViewModel.Model.IsEdit && EntryText != null && !string.IsNullOrEmpty(EntryText) && !(ViewModel.Model.RentalAccountNumbers.Contains(EntryText)))
                ViewModel.Model.RentalAccountNumbers.Add(EntryText);
            // Back navigation runs through the view model's command with true as its parameter,
            // and it runs whether or not a number was restored.
            ViewModel.BackCommand.Execute(true);
        }
        #endregion

        #region AddLeseesOrAccountNumber 
        /// <summary>
        /// Method for adding and editing user registration dynamic list
        /// </summary>
        /// <param name="lesseeorAccountNumber">Lessee Number</param>
        public void AddLeseesOrAccountNumber(string lesseeorAccountNumber)
        {
            // Builds nothing when both model lists are empty or null, so callers add the number to
            // a list before calling. For example, AddAccountLink_Tapped updates the list first.
            if ((ViewModel.Model.LesseeNumbers != null && ViewModel.Model.LesseeNumbers.Count > 0) || (ViewModel.Model.RentalAccountNumbers != null && ViewModel.Model.RentalAccountNumbers.Count > 0))
            {
                // Union counts distinct numbers across both lists. When there is exactly one, such
                // as ["123"] and an empty rental list, stackEdit is emptied first so earlier rows
                // and their hidden edit layouts do not remain.
                if (ViewModel.Model.LesseeNumbers.Union(ViewModel.Model.RentalAccountNumbers).Count() == 1)
                {
                    stackEdit.Children.Clear();
                }

                ViewModel.Model.IsListVisible = true;

                // The label's Text is the key that every row handler uses to find this number in
                // the model lists. The tick handler rewrites it after an accepted edit.
                Label labelNumber = new Label()
                {
                    Text = lesseeorAccountNumber,
                    FontSize = 15,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    AutomationId = "au" + lesseeorAccountNumber
                };
                if (Device.RuntimePlatform == "iOS")
                    labelNumber.FontFamily = ResourceFile.IOSBoldFontFamily;
                else if (Device.RuntimePlatform == "Android")
                    labelNumber.FontFamily = ResourceFile.AndroidBoldFontFamily;

                // Tapping the pencil icon, or the layout around it, opens this row's inline
                // editor.
                Image imgEdit = new Image()
                {
                    Source = ImageSource.FromFile("PencilBlack.png"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 15,
                    WidthRequest = 15,
                    Margin = new Thickness(0, 5, 0, 0),
                    AutomationId = "auPencilBlack" + lesseeorAccountNumber
                };

                // Pencil icon part
                StackLayout stackImageEdit = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(-5, -5, -1, -10),
                    Padding = new Thickness(5, 0, 3, 0),
                    Children =
                    {
                        imgEdit
                    },
                };

                // Tapping the cancel icon, or the layout around it, removes this row's number from
                // the model lists and hides the row.
                Image imgCancel = new Image()
                {
                    Source = ImageSource.FromFile("Cancel.png"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 5, 0, 0),
                    HeightRequest = 15,
                    WidthRequest = 15,
                    AutomationId = "auCancel" + lesseeorAccountNumber
                };

                // Cancel icon part
                StackLayout stackImageCancel = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(-5, -5, 0, -10),
                    Padding = new Thickness(5, 0, 5, 0),
                    Children =
                    {
                        imgCancel
                    },
                };

                StackLayout stackCancelEditMain = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                         stackImageEdit,
                         stackImageCancel,
                    },
                    Padding = new Thickness(0, 3, 0, 3)
                };

                // The edit and remove icons show only while Model.IsEditEnable is true. The
                // binding path is resolved against the page's view model.
                stackCancelEditMain.SetBinding<RegistrationStepTwoViewModel>(StackLayout.IsVisibleProperty, vm => vm.Model.IsEditEnable);

                // This is the display row, with the number label on the left and the icon pair on
                // the right.
                StackLayout stackAddNumber = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                       labelNumber,
                       stackCancelEditMain,
                    },
                    Padding = new Thickness(0, 5, 5, 5)

                };

                // Each number adds three children to stackEdit in this order: the display row, the
                // hidden edit layout and the hidden error label.
                stackEdit.Children.Add(stackAddNumber);

                // The edit entry starts empty. The pencil handler copies the row's number into it.
                Entry entryEdit = new CustomEntry()
                {
                    HeightRequest = 40,
                    WidthRequest = 150,
                    FontSize = 15,
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    PlaceholderColor = Color.FromHex("#9B9B9B"),
                    Keyboard = Keyboard.Default,
                    AutomationId = "auEdit" + lesseeorAccountNumber

                };
                // Every row's edit entry binds to the same Model.EditLesseeEntryBordercolor.
                // Setting it red or white therefore changes the border on all of them.
                entryEdit.SetBinding<RegistrationStepTwoViewModel>(CustomEntry.BorderColorsProperty, vm => vm.Model.EditLesseeEntryBordercolor);

                // cancel image for edit
                Image imgOtherEditTick = new Image()
                {
                    Source = (ImageSource)"tick.png",
                    Margin = new Thickness(5, 0, 5, 0),
                    AutomationId = "auOtherTick" + lesseeorAccountNumber
                };

                // Tapping this cancel icon abandons the edit and puts the original number back.
                Image imgOtherEditCancel = new Image()
                {
                    Source = (ImageSource)"Cancel.png",
                    Margin = new Thickness(5, 0, 5, 0),
                    AutomationId = "auOtherEditCancel" + lesseeorAccountNumber
                };
                // The editor stays hidden until the pencil is tapped. It replaces the display row
                // while the number is being edited.
                StackLayout stackEditMain = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = false,
                    Children =
                    {
                        entryEdit,
                        imgOtherEditTick,
                        imgOtherEditCancel,
                    },
                };

                // The text is copied from the model when the row is built. The Unfocused handler
                // refreshes it after validation.
                Label EditedLesseeorAccountError = new Label()
                {
                    Text = ViewModel.Model.LesseeErrorMessageInEdit,
                    FontSize = 15,
                    IsVisible = false,
                    TextColor = Color.FromHex("#CE1126"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    AutomationId = "auEditedLesseeorAccountError" + lesseeorAccountNumber

                };
                // Android gets its condensed font. Every other platform takes the iOS condensed
                // font.
                if (Device.RuntimePlatform == "Android")
                {
                    entryEdit.FontFamily = ResourceFile.AndroidCondensedFontFamily;
                    EditedLesseeorAccountError.FontFamily = ResourceFile.AndroidCondensedFontFamily;
                }
                else
                {
                    entryEdit.FontFamily = ResourceFile.IOSCondensedFontFamily;
                    EditedLesseeorAccountError.FontFamily = ResourceFile.IOSCondensedFontFamily;
                }

                stackEdit.Children.Add(stackEditMain);
                stackEdit.Children.Add(EditedLesseeorAccountError);

                var labelPencilTapGesture = new TapGestureRecognizer();
                // Opens this row for editing only when no other row is in edit mode. It saves the
                // current number in EntryText, swaps the display row for the editor and removes
                // the number from the model lists. Tick or cancel adds the number back, and
                // BackIconTapped_Tapped restores it if the page is left mid-edit.
                labelPencilTapGesture.Tapped += (object sender, EventArgs e) =>
                {
                    if (!ViewModel.Model.IsEdit)
                    {
                        EntryText = labelNumber.Text;
                        isValid = false;
                        entryEdit.Unfocus();
                        ViewModel.Model.IsSuccess = true;
                        ViewModel.Model.IsEditTextBoxVisible = true;
                        ViewModel.Model.IsEdit = true;
                        stackEditMain.IsVisible = true;
                        stackLessee.IsVisible = false;
                        stackAddNumber.IsVisible = false;
                        entryEdit.Text = EntryText;
                        var isLesseeOrRental = ViewModel.CheckLesseeOrRental(labelNumber.Text);
                        if (isLesseeOrRental)
                        {
                            // For a lessee-classed number, the first matching entry is removed
                            // from LesseeNumbers. If none matches, the whole rental list is
                            // cleared when any rental entry contains the text. For example, label
                            // "456" matches a rental entry "1-456".
                            if (ViewModel.Model.LesseeNumbers != null && ViewModel.Model.LesseeNumbers.Contains(labelNumber.Text))
                                ViewModel.Model.LesseeNumbers.RemoveAt(ViewModel.Model.LesseeNumbers.IndexOf(labelNumber.Text));
                            else
                            {
                                // The match is a substring test, because rental entries can carry
                                // a prefix and hyphen that the label does not show.
                                if (ViewModel.Model.RentalAccountNumbers != null && ViewModel.Model.RentalAccountNumbers.Any(s => s.Contains(labelNumber.Text)))
                                    ViewModel.Model.RentalAccountNumbers.Clear();
                            }
                        }
                        else
                            ViewModel.Model.RentalAccountNumbers.Clear();
                    }
                    else
                    {
                        // Only one row can be edited at a time, so a pencil tap on a second row
                        // shows this alert and changes nothing.
                        DisplayAlert(ResourceFile.AlertHeader, ResourceFile.EditLesseeError, ResourceFile.AlertOkText);
                    }
                };
                imgEdit.GestureRecognizers.Add(labelPencilTapGesture);
                stackImageEdit.GestureRecognizers.Add(labelPencilTapGesture);
                // Each change clears the row's error and resets the border to white. If the text
                // holds anything but digits and hyphens, or is longer than 12 characters, its last
                // character is dropped. Setting Text raises this event again, so "a12" is trimmed
                // to "a1", then to "a", then to "", which passes.
                entryEdit.TextChanged += (object sender, TextChangedEventArgs e) =>
                {
                    EditedLesseeorAccountError.IsVisible = false;
                    ViewModel.Model.IsSuccess = true;
                    ViewModel.Model.EditLesseeEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                    if (!Regex.IsMatch(entryEdit.Text, "^[0-9-]*$") || entryEdit.Text.Length > 12)
                        entryEdit.Text = entryEdit.Text.Remove(entryEdit.Text.Length - 1);
                };

                //// On Click Of Checkbox the Entry Check
                entryEdit.Unfocused += async (object sender, FocusEventArgs e) =>
                {
                    if (!isValid)
                    {
                        if (string.IsNullOrEmpty(entryEdit.Text.ToString()))
                            await DisplayAlert(ResourceFile.AlertHeader, ResourceFile.EmptyLesseeError, ResourceFile.AlertOkText);
                        else
                        {
                            // The second argument is true on the edit path. AddAccountLink_Tapped
                            // passes false for a newly typed number.
                            var isDuplicate = ViewModel.DuplicateCheck(entryEdit.Text, true);
                            if (!isDuplicate)
                            {
                                // The validation call is skipped when CheckEnvironment returns
                                // true. The flags then keep their earlier values, and TextChanged
                                // had already set IsSuccess to true.
                                if (!ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                                    await ViewModel.ValidateLesseeOrAccountNumber(entryEdit.Text, true);
                                // The error shows only when the view model marked the edited
                                // number as failed. The message is re-read from the model because
                                // validation may have changed it.
                                if (ViewModel.Model.IsEditedLesseeErrorVisible == true && ViewModel.Model.IsSuccess == false)
                                {
                                    EditedLesseeorAccountError.IsVisible = true;
                                    ViewModel.Model.EditLesseeEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                                    EditedLesseeorAccountError.Text = ViewModel.Model.LesseeErrorMessageInEdit;
                                }
                            }
                        }
                    }
                };

                // radio button remove tap 
                var radioButtonRemoveTap = new TapGestureRecognizer();
                // Removes this row's number from the model lists by the same rules as the pencil
                // handler. It also removes the number from TempLesseeAndAcountList on the Manage
                // Profile path, and hides the row without removing it from stackEdit.
                radioButtonRemoveTap.Tapped += (object sender, EventArgs e) =>
                {
                    if (!string.IsNullOrEmpty(labelNumber.Text) && (ViewModel.Model.LesseeNumbers.Count > 0 || ViewModel.Model.RentalAccountNumbers.Count > 0))
                    {
                        var isLesseOrRental = ViewModel.CheckLesseeOrRental(labelNumber.Text);
                        if (isLesseOrRental)
                        {
                            if (ViewModel.Model.LesseeNumbers != null && ViewModel.Model.LesseeNumbers.Contains(labelNumber.Text))
                                ViewModel.Model.LesseeNumbers.RemoveAt(ViewModel.Model.LesseeNumbers.IndexOf(labelNumber.Text));
                            else
                            {
                                if (ViewModel.Model.RentalAccountNumbers != null && ViewModel.Model.RentalAccountNumbers.Any(s => s.Contains(labelNumber.Text)))
                                    ViewModel.Model.RentalAccountNumbers.Clear();
                            }
                        }
                        else
                            ViewModel.Model.RentalAccountNumbers.Clear();

                        if (ViewModel.Model.IsFromManageProfile && ViewModel.Model.TempLesseeAndAcountList != null && ViewModel.Model.TempLesseeAndAcountList.Contains(labelNumber.Text))
                            ViewModel.Model.TempLesseeAndAcountList.RemoveAt(ViewModel.Model.TempLesseeAndAcountList.IndexOf(labelNumber.Text));

                        // Clearing IsEdit here lets the pencil be used again, even when the
                        // removed row was the one being edited.
                        ViewModel.Model.IsEdit = false;
                        stackAddNumber.IsVisible = false;
                        stackLessee.IsVisible = false;
                        // Once both lists are empty, the list area is hidden and the view model
                        // clears its messages.
                        if (ViewModel.Model.LesseeNumbers.Count() == 0 && ViewModel.Model.RentalAccountNumbers.Count() == 0)
                        {
                            ViewModel.Model.IsListVisible = false;
                            ViewModel.ClearMessages();
                        }

                        // update entitlement list for remove list
                        if (ViewModel.Model.IsFromManageProfile && Application.Current != null && Application.Current.Properties["Entitlements"] != null)
                        {
                            Entitlements entitlement = (Entitlements)Application.Current.Properties["Entitlements"];

                            if (isLesseOrRental)
                            {
                                // Lessee numbers are removed one at a time. A rental match clears
                                // the whole RG_FIS_Account list, and so does a number not classed
                                // as lessee.
                                if (entitlement.lessee != null && entitlement.lessee.Contains(labelNumber.Text))
                                    entitlement.lessee.RemoveAt(entitlement.lessee.IndexOf(labelNumber.Text));
                                else
                                {
                                    if (entitlement.RG_FIS_Account != null && entitlement.RG_FIS_Account.Any(s => s.Contains(labelNumber.Text)))
                                        entitlement.RG_FIS_Account.Clear();
                                }
                            }
                            else
                                entitlement.RG_FIS_Account?.Clear();

                            // Lets the view model recompute its state after the entitlements have
                            // changed.
                            ViewModel.IsAnyOtherCheckBoxChecked();
                        }
                    }
                };

                // radio button remove tap added with close icon and label
                imgCancel.GestureRecognizers.Add(radioButtonRemoveTap);
                stackImageCancel.GestureRecognizers.Add(radioButtonRemoveTap);

                // For Tick
                var stackEditMainImageTapped = new TapGestureRecognizer();
                // Sets isValid first so the entry's Unfocused handler stops validating. The tick
                // then runs its own empty, duplicate and validation checks.
                stackEditMainImageTapped.Tapped += async (object sender, EventArgs e) =>
                {
                    isValid = true;
                    if (string.IsNullOrEmpty(entryEdit.Text.ToString()))//// On Click Of Checkbox the Entry Check
                        await DisplayAlert(ResourceFile.AlertHeader, ResourceFile.EmptyLesseeError, ResourceFile.AlertOkText);
                    else
                    {
                        var isDuplicate = ViewModel.DuplicateCheck(entryEdit.Text, true);
                        if (!isDuplicate)
                        {
                            if (!ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                                await ViewModel.ValidateLesseeOrAccountNumber(entryEdit.Text, true);
                            // When accepted, the label takes the new text, the row leaves edit
                            // mode and the number is written back to its list. When rejected, the
                            // editor stays open with a red border and the error label shown.
                            if (ViewModel.Model.IsSuccess == true && ViewModel.Model.IsEditedLesseeErrorVisible == false)
                            {
                                ViewModel.Model.IsEditTextBoxVisible = false;
                                labelNumber.Text = entryEdit.Text;
                                EditedLesseeorAccountError.IsVisible = false;
                                ViewModel.Model.EditLesseeEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                                stackLessee.IsVisible = true;
                                stackEditMain.IsVisible = false;
                                ViewModel.Model.IsEdit = false;
                                stackAddNumber.IsVisible = true;
                                bool isLessee = ViewModel.CheckLesseeOrRental(labelNumber.Text);
                                // A hyphenated lessee keeps only the part after its first hyphen.
                                // For example, "12-3456" becomes "3456".
                                if (isLessee && labelNumber.Text.Contains("-"))
                                    labelNumber.Text = labelNumber.Text.Split('-')[1];
                                if (isLessee)
                                    ViewModel.Model.LesseeNumbers.Add(labelNumber.Text);
                                else
                                {
                                    // Clear followed by Add keeps at most one rental account
                                    // number, the same as every other add path.
                                    ViewModel.Model.RentalAccountNumbers.Clear();
                                    ViewModel.Model.RentalAccountNumbers.Add(labelNumber.Text);
                                }
                            }
                            else
                            {
                                EditedLesseeorAccountError.IsVisible = true;
                                ViewModel.Model.EditLesseeEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                            }
                        }
                    }
                };

                // Tick icon part
                imgOtherEditTick.GestureRecognizers.Add(stackEditMainImageTapped);

                // For Cancel
                var stackEditMainImageCancelTapped = new TapGestureRecognizer();
                // Abandons the edit and puts the unchanged label text back into the list it was
                // removed from. A rental number again replaces the whole rental list.
                stackEditMainImageCancelTapped.Tapped += (object sender, EventArgs e) =>
                {
                    isValid = true;
                    entryEdit.Unfocus();
                    ViewModel.Model.IsEditedLesseeErrorVisible = false;
                    ViewModel.Model.IsEdit = false;
                    EditedLesseeorAccountError.IsVisible = false;
                    ViewModel.Model.EditLesseeEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                    ViewModel.Model.IsEditTextBoxVisible = false;
                    stackEditMain.IsVisible = false;
                    stackLessee.IsVisible = true;
                    stackAddNumber.IsVisible = true;
                    ViewModel.Model.IsSuccess = true;
                    var isLesseeOrRental = ViewModel.CheckLesseeOrRental(labelNumber.Text);
                    if (isLesseeOrRental)
                        ViewModel.Model.LesseeNumbers.Add(labelNumber.Text);
                    else
                    {
                        ViewModel.Model.RentalAccountNumbers.Clear();
                        ViewModel.Model.RentalAccountNumbers.Add(labelNumber.Text);
                    }
                };

                // Cancel icon part
                imgOtherEditCancel.GestureRecognizers.Add(stackEditMainImageCancelTapped);
            }
        }
        #endregion

        #region AddAccountLink_Tapped
        /// <summary>
        /// Adds the account link tapped.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private async void AddAccountLink_Tapped(object sender, EventArgs e)
        {
            // This handler is async void, so any exception is caught here and reported rather than
            // left unobserved by a caller.
            try
            {
                // An empty entry does nothing, and neither does a number that DuplicateCheck
                // reports as already present.
                if (!string.IsNullOrEmpty(ViewModel.Model.EnterNumber))
                {
                    var isDuplicate = ViewModel.DuplicateCheck(ViewModel.Model.EnterNumber, false);
                    if (!isDuplicate)
                    {
                        // As on the edit path, server validation is skipped when CheckEnvironment
                        // returns true, and the success flags decide the outcome.
                        if (!ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                            await ViewModel.ValidateLesseeOrAccountNumber(ViewModel.Model.EnterNumber, false);
                        if (!ViewModel.Model.IsErrorMessageVisibile && ViewModel.Model.IsSuccess)
                        {
                            string lesseeOrAccountNumber = ViewModel.Model.EnterNumber;
                            var isLessee = ViewModel.CheckLesseeOrRental(lesseeOrAccountNumber);
                            // A hyphenated lessee is reduced to the part after its first hyphen in
                            // both the local copy and EnterNumber, so the new row shows the
                            // shortened number.
                            if (isLessee && lesseeOrAccountNumber.Contains("-"))
                            {
                                lesseeOrAccountNumber = lesseeOrAccountNumber.Split('-')[1];
                                ViewModel.Model.EnterNumber = ViewModel.Model.EnterNumber.Split('-')[1];
                            }
                            // A number goes to LesseeNumbers only when it is classed as lessee and
                            // the model is not in rental account mode. Otherwise it becomes the
                            // single rental entry.
                            if (isLessee && !ViewModel.Model.IsRentalAccount)
                                ViewModel.Model.LesseeNumbers.Add(lesseeOrAccountNumber);
                            else
                            {
                                // An unhyphenated rental number is stored as FIS_AccountPrefix, a
                                // hyphen and the FormatLesseeNumber result. For example, "4567"
                                // becomes "{prefix}-{formatted 4567}". The row label still shows
                                // the unprefixed EnterNumber, which is why the row handlers match
                                // rental entries by substring.
                                if (!lesseeOrAccountNumber.Contains("-"))
                                    lesseeOrAccountNumber = string.Format("{0}-{1}", ResourceFile.FIS_AccountPrefix, ViewModel.FormatLesseeNumber(lesseeOrAccountNumber));
                                ViewModel.Model.RentalAccountNumbers.Clear();
                                ViewModel.Model.RentalAccountNumbers.Add(lesseeOrAccountNumber);
                            }

                            if (ViewModel.Model.IsFromManageProfile && !ViewModel.Model.TempLesseeAndAcountList.Contains(lesseeOrAccountNumber))
                                ViewModel.Model.TempLesseeAndAcountList.Add(lesseeOrAccountNumber);

                            // The row is built after the list update, so the non-empty guard in
                            // AddLeseesOrAccountNumber passes.
                            this.AddLeseesOrAccountNumber(ViewModel.Model.EnterNumber);
                            // Clears the entry so the next number can be typed, and shows
                            // stackLessee again.
                            ViewModel.Model.EnterNumber = string.Empty;
                            stackLessee.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in validation or row building is reported through the exception
                // handler and shown to the user as an internal-error alert.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion
        #region EnableRoles
        /// <summary>
        /// Fills the model lists from server entitlements and adds plain labels through
        /// ManageProfileUI. It then builds editable rows for the numbers in
        /// TempLesseeAndAcountList. Lessees lose any hyphenated leading part. Lessee_NR entries
        /// without a hyphen are stored prefixed and formatted. RG_FIS_Account is read only when
        /// Lessee_NR is null or empty.
        /// </summary>
        public void EnableRoles(Entitlements entitlements)
        {
            // Bind Data from API - fleet
            if (entitlements.lessee != null && entitlements.lessee.Count > 0)
            {
                ViewModel.Model.IsFleetListVisible = true;
                foreach (var lessee in entitlements.lessee)
                {
                    if (lessee.Contains("-"))
                    {
                        ViewModel.Model.LesseeNumbers.Add(lessee.Split('-')[1]);
                        // For Manage Profile
                        ManageProfileUI(lessee.Split('-')[1]);

                    }
                    else
                    {
                        ViewModel.Model.LesseeNumbers.Add(lessee);
                        // For Manage Profile
                        ManageProfileUI(lessee);

                    }
                }
            }
            // Bind Data from API - Rental
            if (entitlements.Lessee_NR != null && entitlements.Lessee_NR.Count > 0)
            {
                foreach (var lessee_NR in entitlements.Lessee_NR)
                {
                    if (!lessee_NR.Contains("-"))
                        ViewModel.Model.RentalAccountNumbers.Add(ResourceFile.FIS_AccountPrefix + "-" + ViewModel.FormatLesseeNumber(lessee_NR));
                    else
                        ViewModel.Model.RentalAccountNumbers.Add(lessee_NR);
                    // For Manage Profile
                    ManageProfileUI(lessee_NR);
                }
            }
            else if (entitlements.RG_FIS_Account != null && entitlements.RG_FIS_Account.Count > 0)
            {
                ViewModel.Model.IsRentalListVisible = true;
                foreach (var rg_fis_acct in entitlements.RG_FIS_Account)
                {
                    // RG_FIS_Account entries already in the temporary list get no read-only label,
                    // because they receive an editable row in the loop below. A value with the
                    // FIS_AccountPrefix is labelled with the part after its hyphen.
                    if (ViewModel.Model.TempLesseeAndAcountList != null && !ViewModel.Model.TempLesseeAndAcountList.Contains(rg_fis_acct))
                    {
                        if (rg_fis_acct.Contains("-") && rg_fis_acct.Split('-')[0] == ResourceFile.FIS_AccountPrefix)
                            ManageProfileUI(rg_fis_acct.Split('-')[1]);
                        else
                            ManageProfileUI(rg_fis_acct);
                    }
                    ViewModel.Model.RentalAccountNumbers.Add(rg_fis_acct);
                }
            }
            // For Manage Profile
            if (ViewModel.Model.TempLesseeAndAcountList != null && ViewModel.Model.TempLesseeAndAcountList.Count > 0)
            {
                foreach (var lessee in ViewModel.Model.TempLesseeAndAcountList)
                {
                    // Entries whose text before the first hyphen is "03122" are shown with the
                    // part after that hyphen. All other entries are passed unchanged.
                    if (!string.IsNullOrEmpty(lessee) && lessee.Split('-')[0] == "03122")
                        AddLeseesOrAccountNumber(lessee.Split('-')[1]);
                    else
                        AddLeseesOrAccountNumber(lessee);
                }
            }
        }
        #endregion
        #region ManageProfileUI
        /// <summary>
        /// Adds a plain label with no edit or remove controls to txtManageProfileLessee. It does
        /// this only when the temporary list exists and holds no entry equal to the number after
        /// leading zeros are stripped. For example, "00123" and "123" count as equal, so no label
        /// is added.
        /// </summary>
        public void ManageProfileUI(string lesseeOrAccountNumber)
        {
            // For Manage Profile
            if (ViewModel.Model.TempLesseeAndAcountList != null && !ViewModel.Model.TempLesseeAndAcountList.Any(s => s.TrimStart('0') == lesseeOrAccountNumber.TrimStart('0')))
            {
                ViewModel.Model.IsListVisible = true;
                ViewModel.Model.IsSuccess = true;
                // Adding an existing number also selects the Yes radio image and turns on the
                // Manage Profile label area.
                ViewModel.Model.YesRadioButtonSelected = (ImageSource)"RadioSelected.png";
                ViewModel.Model.IsManageProfileLabel = true;
                Label allReadyAddedlesseeorAccountNumber = new Label()
                {
                    Text = lesseeOrAccountNumber,
                    FontSize = 15,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    AutomationId = "au" + lesseeOrAccountNumber,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                txtManageProfileLessee.Children.Add(allReadyAddedlesseeorAccountNumber);
                ViewModel.Model.IsListVisible = true;
                if (Device.RuntimePlatform == "iOS")
                    allReadyAddedlesseeorAccountNumber.FontFamily = ResourceFile.IOSBoldFontFamily;
                else if (Device.RuntimePlatform == "Android")
                    allReadyAddedlesseeorAccountNumber.FontFamily = ResourceFile.AndroidBoldFontFamily;
                // The binding is reapplied on every call. It keeps the whole label stack's
                // visibility tied to Model.IsManageProfileLabel.
                txtManageProfileLessee.SetBinding<RegistrationStepTwoViewModel>(StackLayout.IsVisibleProperty, vm => vm.Model.IsManageProfileLabel);
            }
        }
        #endregion

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Raises the view model set event.
        /// </summary>
        protected override void OnViewModelSet()
        {
            // The base call comes first so ViewModel is set before CommonUI loads the XAML and
            // uses it.
            base.OnViewModelSet();
            CommonUI();
            // For Manage Profile
            if (ViewModel.Model.ManageProfileEntitlements != null)
            {
                // True only when the roles list contains the driver role and no other role.
                bool IsDriverRoleSelected = false;
                // To get EntitlementList from Server
                Application.Current.Properties["Entitlements"] = ViewModel.Model.ManageProfileEntitlements;
                UserDatabaseMethods _db = new UserDatabaseMethods();
                UserInformation userInfo = _db.GetUserInfo();
                // The email is filled from the stored userId only when the saved user info has a
                // non-empty transactionId.
                if (!string.IsNullOrEmpty(userInfo?.transactionId))
                    ViewModel.Model.EmailAddress = userInfo.userId;
                // To get Temp Lessee And Account List
                if (Application.Current.Properties["TempLesseeAndAcountList"] != null)
                    ViewModel.Model.TempLesseeAndAcountList = (List<string>)Application.Current.Properties["TempLesseeAndAcountList"];

                ViewModel.Model.IsQuestionAnswered = true;
                ViewModel.Model.IsFromManageProfile = true;

                // Enable User Roles
                if (ViewModel.Model.ManageProfileEntitlements != null && ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role != null)
                {
                    // Each role present in Mobile_Fleet_Role enables its own UI section
                    // independently, so several sections can be active at once.
                    if (ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.DriverRole))
                        ViewModel.EnableDriverUI();

                    if (ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.FleetRole) || ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.OthersRole))
                    {
                        if (ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.FleetRole))
                            ViewModel.EnableFleetUI();
                        if (ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.OthersRole))
                            ViewModel.EnableOtherUI();
                    }

                    if (ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.RentalRole))
                        ViewModel.EnableRenterUI();
                    if (ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.DriverRole) && ViewModel.Model.ManageProfileEntitlements.Mobile_Fleet_Role.Count() == 1)
                        IsDriverRoleSelected = true;
                }
                // hide lessee list if only driver is selected
                if ((ViewModel.Model.ManageProfileEntitlements.RG_FIS_Account?.Count == 0 || ViewModel.Model.ManageProfileEntitlements.RG_FIS_Account == null) && (ViewModel.Model.ManageProfileEntitlements.Lessee_NR?.Count == 0 || ViewModel.Model.ManageProfileEntitlements.Lessee_NR == null) && (ViewModel.Model.ManageProfileEntitlements.lessee?.Count == 0 || ViewModel.Model.ManageProfileEntitlements.lessee == null) && IsDriverRoleSelected)
                    ViewModel.Model.IsEntryVisible = false;
                // Display Yes and No if nothing is in entitlement list
                if ((ViewModel.Model.ManageProfileEntitlements.RG_FIS_Account?.Count == 0 || ViewModel.Model.ManageProfileEntitlements.RG_FIS_Account == null) && (ViewModel.Model.ManageProfileEntitlements.Lessee_NR?.Count == 0 || ViewModel.Model.ManageProfileEntitlements.Lessee_NR == null) && (ViewModel.Model.ManageProfileEntitlements.lessee?.Count == 0 || ViewModel.Model.ManageProfileEntitlements.lessee == null) && !IsDriverRoleSelected)
                {
                    // With no numbers and not driver-only, the Yes/No question is shown instead of
                    // the entry. In every other case, including driver-only with numbers,
                    // EnableRoles fills the screen.
                    ViewModel.EnableCommonUI();
                    ViewModel.Model.IsEntryVisible = false;
                    ViewModel.Model.IsQuestionVisible = true;
                }
                // Bind data in UI fro Manage Profile
                else
                {
                    EnableRoles(ViewModel.Model.ManageProfileEntitlements);
                }
            }
            else
            {
                // saving data in role selction model for api if coming from role selection page
                if (Application.Current.Properties["UserSelectedRoles"] != null)
                {
                    // On the registration path, roles saved by the earlier page replace the
                    // ViewModel.Model reference that CommonUI set.
                    roleSelectionModel = (RoleSelectionModel)Application.Current.Properties["UserSelectedRoles"];
                }
                // assigning user registration step one user information to role selection model
                if (ViewModel.Model.StepOneModel != null)
                {
                    // The step-one details travel with the roles model, and the email shown on
                    // this page comes from them.
                    roleSelectionModel.StepOneModel = ViewModel.Model.StepOneModel;
                    ViewModel.Model.EmailAddress = ViewModel.Model.StepOneModel.EmailAddress;
                }

                // Bind data in UI if coming back from Execute Email Communication
                if (roleSelectionModel.LesseeNumbers != null && roleSelectionModel.LesseeNumbers.Count > 0)
                {
                    foreach (var rental in roleSelectionModel.LesseeNumbers)
                        this.AddLeseesOrAccountNumber(rental);
                }
                if (roleSelectionModel.RentalAccountNumbers != null && roleSelectionModel.RentalAccountNumbers.Count > 0)
                {
                    foreach (var lessee in roleSelectionModel.RentalAccountNumbers)
                    {
                        // As in EnableRoles, a leading "03122" segment is dropped before the row
                        // is built.
                        if (lessee.Contains("-") && lessee.Split('-')[0] == "03122")
                            AddLeseesOrAccountNumber(lessee.Split('-')[1]);
                        else
                            AddLeseesOrAccountNumber(lessee);
                    }
                }
                // saving updated data for api in application properties
                Application.Current.Properties["UserSelectedRoles"] = roleSelectionModel;

                // Track Page Information
                ViewModelLocator.AnalyticsService.TrackPageInformation("User Registration Step Two");
                // On the registration path the Yes/No question is always shown.
                ViewModel.Model.IsQuestionVisible = true;
            }
        }

        /// <summary>
        /// Raises the appearing event.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Ons the back button pressed.
        /// </summary>
        /// <returns><c>true</c>, if back button pressed was oned, <c>false</c> otherwise.</returns>
        protected override bool OnBackButtonPressed()
        {
            // The hardware back button goes through the same restore-then-BackCommand handler as
            // the header arrow. Returning true stops the default back navigation.
            this.BackIconTapped_Tapped(null, new EventArgs());
            return true;
        }
        #endregion
    }
}
