/*
 * Code-behind for an inspection page that builds, in code, the layout used for each defect row and
 * routes taps in that row to the view model. LoadDefectTemplate assembles a three-row grid. The
 * first row is a tappable header with a radio image and a name. The second is a detail panel with
 * positions, a complaint picker, a comment entry and submit and cancel actions. The third is a
 * divider. Each view wired for a defect action gets a recognizer from CreateTapGesture whose
 * CommandParameter is bound to the row's own item, so the save, cancel and add handlers can pass
 * that item on. Styles, colors and converters come through FindResource, page first and
 * application second.
 */
using System;
using System.Drawing;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using ZenleFen.CustomControls;
using XamForms.Controls;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        #region Constructor
        /// <summary>
        /// Set to "N" at the start of each defect handler and to "Y" only when the Android branch
        /// runs, so after a handler it records which platform path the last tap took.
        /// </summary>
        string _FromClickEvent = "N";
        #endregion

        #region Override Methods
        /// <summary>
        /// Returning true marks the back press as handled, so the platform back action does not
        /// leave this page; leaving goes through UvsMenuButtonImage_Clicked instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        private void UvsMenuButtonImage_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only Android acts here; on other platforms the tap does nothing. The chat head
                // flag is raised before GoBack, so it is already set when the view model navigates
                // back.
                if (Device.RuntimePlatform == Device.Android)
                {
                    ChatHeadFeature.ChatheadManager.ChatHeadManagerRunning = true;
                    ViewModel.GoBack();
                }
            }
            catch (Exception ex)
            {
                // Any exception from setting the flag or from navigation is logged under this
                // method's name and swallowed, so it does not escape the UI event.
                ViewModel.WriteErrorLogs(ex, "UvsMenuButtonImage_Clicked");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The sender differs by platform because the template adds different submit views. On
        /// Android it is the TapGestureRecognizer attached to the box or the label. On other
        /// platforms it is a Button whose CommandParameter is bound to the row item. Either way the
        /// view model receives the defect item the row was built for.
        /// </summary>
        private void SaveDefectOnClick(object sender, EventArgs e)
        {
            try
            {
                _FromClickEvent = "N";

                TapGestureRecognizer tapGestureRecognizer = null;
                if (Device.RuntimePlatform == Device.Android)
                {
                    _FromClickEvent = "Y";
                    tapGestureRecognizer = (TapGestureRecognizer)sender;
                    ViewModel.SaveDefectOnClick(tapGestureRecognizer.CommandParameter);
                }
                else
                {
                    ViewModel.SaveDefectOnClick(((Button)sender).CommandParameter);
                }
                // After the view model has handled the save, focus is taken off the named entry so
                // it is not left active once the row changes.
                UvsFrontEngineDefectEntry.Unfocus();
            }
            catch (Exception ex)
            {
                // A failed cast of the sender or an error inside the view model is logged with the
                // handler name rather than thrown.
                ViewModel.WriteErrorLogs(ex, "SaveDefectOnClick");
            }
        }
        /// <summary>
        /// Both branches read CommandParameter from a TapGestureRecognizer, because the cancel
        /// layout and its underlined label are wired only through CreateTapGesture. The branches
        /// differ only in setting the flag to "Y" on Android.
        /// </summary>
        private void CancelDefectOnClick(object sender, EventArgs e)
        {
            try
            {

                _FromClickEvent = "N";

                TapGestureRecognizer tapGestureRecognizer = null;
                if (Device.RuntimePlatform == Device.Android)
                {
                    _FromClickEvent = "Y";
                    tapGestureRecognizer = (TapGestureRecognizer)sender;
                    ViewModel.CancelDefectOnClick(tapGestureRecognizer.CommandParameter); 
                }
                else
                {
                    ViewModel.CancelDefectOnClick(((TapGestureRecognizer)sender).CommandParameter);
                } 
                // Focus leaves the named entry after the cancel is passed on, matching the save
                // and add handlers.
                UvsFrontEngineDefectEntry.Unfocus();
            }
            catch (Exception ex)
            {
                ViewModel.WriteErrorLogs(ex, "CancelDefectOnClick");
            }
        }

        /// <summary>
        /// Raised by any of the header's four recognizers (layout, radio stack, radio image, name
        /// label). Each carries the same row item as CommandParameter, so tapping anywhere in the
        /// header hands that item to the view model.
        /// </summary>
        private void AddFrontEngineDefectOnTapped(object sender, EventArgs e)
        {
            try
            {
                _FromClickEvent = "N";

                TapGestureRecognizer tapGestureRecognizer = null;
                if (Device.RuntimePlatform == Device.Android)
                {
                    _FromClickEvent = "Y";
                    tapGestureRecognizer = (TapGestureRecognizer)sender;
                    ViewModel.AddFrontEngineDefectOnTapped(tapGestureRecognizer.CommandParameter);
                }
                else
                {
                    ViewModel.AddFrontEngineDefectOnTapped(((TapGestureRecognizer)sender).CommandParameter);
                }
                UvsFrontEngineDefectEntry.Unfocus();
            }
            catch (Exception ex)
            {
                ViewModel.WriteErrorLogs(ex, "AddFrontEngineDefectOnTapped");
            }
        }
        #endregion

        #region Templates

        /// <summary>
        /// Looks the key up in this page's resources first and falls back to the application
        /// dictionary, so a page-level entry overrides an app-wide one with the same key. The null
        /// check covers a page without a local dictionary. A key found in neither place does not
        /// come back as null from the page step; the result comes from the application indexer.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call makes a new recognizer because a gesture recognizer is attached to a single
        /// view. The "." binding sets CommandParameter to the binding context inherited from the
        /// view it is added to, which inside the template is the row's item; the handlers read that
        /// value back from the sender.
        /// </summary>
        private TapGestureRecognizer CreateTapGesture(EventHandler handler)
        {
            TapGestureRecognizer tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapGesture.Tapped += handler;
            return tapGesture;
        }

        /// <summary>
        /// Builds the visual tree for one defect row and wraps it in a ViewCell, the shape a
        /// DataTemplate factory returns, in the same way LoadPositionTemplate is used below. All
        /// data bindings are string paths against the row item, so renaming a property on the item
        /// type breaks the binding silently at runtime rather than failing to compile.
        /// </summary>
        private object LoadDefectTemplate()
        {
            Grid defectGrid = new Grid();
            AutomationProperties.SetIsInAccessibleTree(defectGrid, true);
            // Rows are a fixed 45-unit header, a star detail row taking the remaining height, and
            // a 1-unit divider. Columns split the width 0.3 to 0.7, for example 120 and 280 on a
            // 400-wide row, but every child below spans both columns, so the split does not change
            // placement.
            defectGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            defectGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            defectGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            defectGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) });
            defectGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.7, GridUnitType.Star) });

            // Defect header row
            StackLayout headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(headerLayout, 0);
            Grid.SetColumn(headerLayout, 0);
            Grid.SetColumnSpan(headerLayout, 2);
            headerLayout.GestureRecognizers.Add(CreateTapGesture(AddFrontEngineDefectOnTapped));

            StackLayout radioButtonLayout = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            AutomationProperties.SetIsInAccessibleTree(radioButtonLayout, true);

            StackLayout radioButtonStack = new StackLayout
            {
                Style = (Style)FindResource("RadioButtonStack"),
                Orientation = StackOrientation.Horizontal
            };
            radioButtonStack.GestureRecognizers.Add(CreateTapGesture(AddFrontEngineDefectOnTapped));

            Xamarin.Forms.Image radioButtonImage = new Xamarin.Forms.Image { AutomationId = "auDefectFrontRadioButton" };
            // The radio image's source comes from the item's DefectCheckBoxSelected value, so the
            // item alone decides the selected look.
            radioButtonImage.SetBinding(Xamarin.Forms.Image.SourceProperty, "DefectCheckBoxSelected");
            radioButtonImage.GestureRecognizers.Add(CreateTapGesture(AddFrontEngineDefectOnTapped));

            radioButtonStack.Children.Add(radioButtonImage);
            radioButtonLayout.Children.Add(radioButtonStack);
            headerLayout.Children.Add(radioButtonLayout);

            Label defectNameLabel = new Label
            {
                Margin = new Thickness(20, 0, 0, 0),
                Style = (Style)FindResource("BoldLabelStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15
            };
            defectNameLabel.SetBinding(Label.TextProperty, "displayName");
            // The same displayName binding feeds both the label text and its automation id, so
            // each row's label gets an id equal to its defect name.
            defectNameLabel.SetBinding(AutomationBinding.AutomationIdProperty, "displayName");
            defectNameLabel.GestureRecognizers.Add(CreateTapGesture(AddFrontEngineDefectOnTapped));
            headerLayout.Children.Add(defectNameLabel);

            defectGrid.Children.Add(headerLayout);

            // Defect detail row
            StackLayout defectDetailLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(20),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Xamarin.Forms.Color)FindResource("FooterUvsSelectedBackGround")
            };
            // The whole detail panel shows or hides with the item's IsVisible. The positions and
            // complaint sections inside it have their own flags, so a visible panel may show
            // neither of them.
            defectDetailLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            Grid.SetRow(defectDetailLayout, 1);
            Grid.SetColumn(defectDetailLayout, 0);
            Grid.SetColumnSpan(defectDetailLayout, 2);

            StackLayout positionsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0)
            };
            positionsLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPositionAvailable");

            Label positionsLabel = new Label
            {
                Style = (Style)FindResource("CondensedLabelStyle"),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The text is bound through an indexer path on the "Localized" resource, so the string
            // is resolved by key from that object and not from the row item.
            positionsLabel.SetBinding(Label.TextProperty, new Binding("[SideDefectText]", source: FindResource("Localized")));
            positionsLayout.Children.Add(positionsLabel);

            RepeaterView fePositionsListView = new RepeaterView
            {
                StyleId = "fePositionsListView",
                AutomationId = "auPositionsList"
            };
            fePositionsListView.SetBinding(RepeaterView.ItemsSourceProperty, "positions");
            fePositionsListView.SetBinding(VisualElement.HeightRequestProperty, "positionsListHeight");
            // The repeater's column count is set as the string "2". Its height is bound to the
            // item's positionsListHeight, and each position is built by LoadPositionTemplate.
            fePositionsListView.SetValue(RepeaterView.NoOfColumnsProperty, "2");
            AutomationProperties.SetIsInAccessibleTree(fePositionsListView, false);
            fePositionsListView.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(LoadPositionTemplate));
            positionsLayout.Children.Add(fePositionsListView);

            defectDetailLayout.Children.Add(positionsLayout);

            AbsoluteLayout selectComplaintPickerLayout = new AbsoluteLayout
            {
                StyleId = "SelectComplaintPickerLayout",
                Style = (Style)FindResource("SelectAddServicePickersLayout"),
                AutomationId = "auComplaintPickerLayout",
                Margin = new Thickness(0, 0, 0, 15)
            };
            selectComplaintPickerLayout.SetBinding(VisualElement.IsVisibleProperty, "IsComplaintAvailable");

            CustomPicker selectComplaintPickerFrontEngine = new CustomPicker
            {
                StyleId = "SelectComplaintPickerFrontEngine",
                Style = (Style)FindResource("SelectTimePickerStyle"),
                ItemDisplayBinding = new Binding("displayName"),
                AutomationId = "auComplaintPicker"
            };
            selectComplaintPickerFrontEngine.SetBinding(Picker.SelectedItemProperty, "selectedComplaint");
            selectComplaintPickerFrontEngine.SetBinding(Picker.TitleProperty, new Binding("[SelectComplaint]", source: FindResource("Localized")));
            selectComplaintPickerFrontEngine.SetBinding(Picker.ItemsSourceProperty, "complaints");
            // IsSaved drives several views through converters. Here it sets whether the picker is
            // enabled. Below, it also sets the comment entry's enabled state and text color, and
            // the caption of both submit variants.
            selectComplaintPickerFrontEngine.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSaved", converter: (IValueConverter)FindResource("HideElementConverter")));
            // Bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All are proportional, so the picker
            // fills its whole AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(selectComplaintPickerFrontEngine, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(selectComplaintPickerFrontEngine, AbsoluteLayoutFlags.All);
            selectComplaintPickerFrontEngine.SetValue(CustomPicker.ImageProperty, "DropDown.png");

            OnPlatform<string> pickerFontFamily = new OnPlatform<string>();
            pickerFontFamily.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = FindResource("IOSCondensedFontFamily") });
            pickerFontFamily.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = FindResource("AndroidCondensedFontFamily") });
            // The cast converts the OnPlatform value for the running platform, picking the iOS or
            // Android font resource. No Default is set, so any other platform yields null.
            selectComplaintPickerFrontEngine.SetValue(CustomPicker.CustomFontFamilyProperty, (string)pickerFontFamily);

            selectComplaintPickerLayout.Children.Add(selectComplaintPickerFrontEngine);
            defectDetailLayout.Children.Add(selectComplaintPickerLayout);

            CustomEntry entryComment = new CustomEntry
            {
                StyleId = "EntryComment",
                returnType = ReturnType.Done,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                PlaceholderColor = (Xamarin.Forms.Color)FindResource("AppLevelDarkGrayBarColor"),
                Style = (Style)FindResource("EntryStyle"),
                AutomationId = "auDefectEntry"
            };
            entryComment.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSaved", converter: (IValueConverter)FindResource("HideElementConverter")));
            entryComment.SetBinding(Entry.TextProperty, "Comments");
            entryComment.SetBinding(Entry.TextColorProperty, new Binding("IsSaved", converter: (IValueConverter)FindResource("DisabledPlaceHolderText")));
            entryComment.SetBinding(Entry.PlaceholderProperty, new Binding("[DefectCommentText]", source: FindResource("Localized")));
            defectDetailLayout.Children.Add(entryComment);

            StackLayout actionsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            StackLayout submitLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

            Button btnSubmitIOS = new Button
            {
                StyleId = "btnSubmitIOS",
                AutomationId = "auSubmitIOS",
                Style = (Style)FindResource("IOSButtonStyle")
            };
            btnSubmitIOS.SetBinding(Button.TextProperty, new Binding("IsSaved", converter: (IValueConverter)FindResource("AddDefectOrRemoveDefect")));
            btnSubmitIOS.SetBinding(Button.CommandParameterProperty, ".");
            btnSubmitIOS.Clicked += SaveDefectOnClick;
            // The iOS button is wired twice, through Clicked and through a tap recognizer, and
            // both routes lead to SaveDefectOnClick.
            btnSubmitIOS.GestureRecognizers.Add(CreateTapGesture(SaveDefectOnClick));

            AbsoluteLayout submitLayoutAndroid = new AbsoluteLayout();

            BoxView btnSubmitAndroid = new BoxView
            {
                StyleId = "btnSubmitAndroid",
                Margin = (Thickness)FindResource("EmailEntryMargin"),
                AutomationId = "auSubmitAndroid",
                Style = (Style)FindResource("AndroidBoxViewLabelStyle")
            };
            // The BoxView and the label both use proportional bounds (0.5, 0.5, 1, 1), so each is
            // centered and fills the layout, with the label drawn over the box. Both carry save
            // recognizers, so a tap on either one saves.
            AbsoluteLayout.SetLayoutBounds(btnSubmitAndroid, new Xamarin.Forms.Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(btnSubmitAndroid, AbsoluteLayoutFlags.All);
            btnSubmitAndroid.GestureRecognizers.Add(CreateTapGesture(SaveDefectOnClick));
            submitLayoutAndroid.Children.Add(btnSubmitAndroid);

            Label submitLabelAndroid = new Label
            {
                Margin = (Thickness)FindResource("ButtonLabelMargin"),
                Style = (Style)FindResource("AndroidButtonLabelStyle")
            };
            submitLabelAndroid.SetBinding(Label.TextProperty, new Binding("IsSaved", converter: (IValueConverter)FindResource("AddDefectOrRemoveDefect")));
            AbsoluteLayout.SetLayoutBounds(submitLabelAndroid, new Xamarin.Forms.Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(submitLabelAndroid, AbsoluteLayoutFlags.All);
            submitLabelAndroid.GestureRecognizers.Add(CreateTapGesture(SaveDefectOnClick));
            submitLayoutAndroid.Children.Add(submitLabelAndroid);

            // Only one submit variant enters the tree: the Button on iOS, and the box-and-label
            // layout on every other platform, not only Android.
            submitLayout.Children.Add(Device.RuntimePlatform == Device.iOS ? (View)btnSubmitIOS : submitLayoutAndroid);
            actionsLayout.Children.Add(submitLayout);

            StackLayout cancelLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 20, 10, 10) : new Thickness(10, 15, 10, 10)
            };
            // Cancel can be reached from both the layout and the underlined label, each with its
            // own recognizer bound to the row item.
            cancelLayout.GestureRecognizers.Add(CreateTapGesture(CancelDefectOnClick));

            CustomUnderLineLabel lblcallusnow = new CustomUnderLineLabel
            {
                StyleId = "lblcallusnow",
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("VehicleInfoCommonLabel"),
                FontSize = 14,
                VerticalOptions = LayoutOptions.Start,
                AutomationId = "auCancel"
            };
            lblcallusnow.SetBinding(Label.TextProperty, new Binding("[CancelTextAlert]", source: FindResource("Localized")));
            lblcallusnow.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
            lblcallusnow.GestureRecognizers.Add(CreateTapGesture(CancelDefectOnClick));
            cancelLayout.Children.Add(lblcallusnow);

            actionsLayout.Children.Add(cancelLayout);
            defectDetailLayout.Children.Add(actionsLayout);

            defectGrid.Children.Add(defectDetailLayout);

            // Divider row
            StackLayout dividerLayout = new StackLayout
            {
                HeightRequest = 1,
                BackgroundColor = (Xamarin.Forms.Color)FindResource("FooterUvsBackGround")
            };
            Grid.SetRow(dividerLayout, 2);
            Grid.SetColumn(dividerLayout, 0);
            Grid.SetColumnSpan(dividerLayout, 2);
            // The one-unit divider shows only when the item's IsLastTopDefect is true.
            dividerLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLastTopDefect");
            defectGrid.Children.Add(dividerLayout);

            return new ViewCell { View = defectGrid };
        }
        #endregion
    }
}
