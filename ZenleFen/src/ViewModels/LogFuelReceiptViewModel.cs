/*
 * Drives the fuel-receipt logging screen: photographing a receipt, reading its fields with OCR,
 * letting the user correct them, and submitting the receipt with optional share addresses. A photo
 * from camera or gallery goes through TakePhotoCommandAsync and TakePhotoFromCamera to
 * GetOCRDataFromImage, which sends a full-size base64 copy to CallVisionApi and keeps a smaller
 * copy in Model.Base64String for submission. CallVisionApi fills Total, Gallons, date and state,
 * or resets the view and asks for another photo. Button colours on the Model double as state
 * flags: the error colour marks Submit, Share and Next as active, and the command handlers act
 * only when it is set. SubmitFuelReceipt then builds a GraphQL request and shows a confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LogHelper;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using NativeMedia;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBServices;
using ZenleFen.Helpers;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Screen state lives in Model; Prepare replaces the Model built in the constructor with the
    /// navigation parameter, so values set here stay only if that parameter carries them.
    /// </summary>
    public class LogFuelReceiptViewModel : BaseViewModel<LogFuelReceiptModel>
    {
        IFuelDetailsService fuelDetailsService;
        private readonly ILocationSearchService locationService;
        private readonly IUserDatabaseMethods userDatabase;
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        private Command _capturePictureTapCommand;
        public IMvxNavigationService NavigationService;

        /// <summary>
        /// Cleared after a successful submit, together with the matching flag on
        /// App.vehicleInformation.
        /// </summary>
        public bool IsFromFuelReceipts = false;
        /// <summary>
        /// Number of unreadable receipts in a row that have triggered a retake prompt. At 0 or 1
        /// CallVisionApi prompts and increments it. At 2 it stays silent, so a third failure in a
        /// row shows no alert. A readable receipt resets it to 0.
        /// </summary>
        int invalidFuelReceiptsCount = 0;
        public IDialog dialog;
        /// <summary>
        /// Set by CallVisionApi to whether the OCR service returned any usable field, and sent
        /// unchanged as isOCR with the receipt.
        /// </summary>
        public bool IsOcr = false;
        /// <summary>
        /// Read by SelectStateClicked as the state chosen in the multi-state popup, then cleared
        /// once it is applied to the Model.
        /// </summary>
        public string SelectedState = string.Empty;
        /// <summary>
        /// Set before media capture so GetOCRDataFromImage can enlarge the preview for gallery
        /// images; GetOCRDataFromImage resets it after use.
        /// </summary>
        public bool IsFromGallery = false;

        /// <summary>
        /// Platform-specific capture helper, chosen once in the constructor by DeviceInfo.Platform.
        /// </summary>
        private readonly LogFuelReceiptMediaHelper.Contracts.ILogFuelReceiptMedia _media;
        /// <summary>
        /// Last photo returned by the capture helper; null when the user cancels, and in that case
        /// OCR is skipped.
        /// </summary>
        private LogFuelReceiptMediaHelper.Contracts.IPhoto _photo;
        /// <summary>
        /// Callback handed to dialog.Confirm after a submit by a user without an account; the
        /// constructor wires it to onSubmitRegisterActionResult.
        /// </summary>
        private Action<bool> onSubmitRegisterAction;
        IMvxCommand submitCommand;
        IMvxCommand closeEmailPopUp;
        IMvxCommand shareEmailCommand;
        IMvxCommand selectStateCommand;
        IMvxCommand closeSelectStateCommand;
        IMvxCommand shareCommand;
        IMvxCommand helpToContactUsCommand;
        public LogFuelReceiptViewModel(IDialog dialog, IUserDatabaseMethods userDatabase, IFuelDetailsService fuelDetailsService, ILocationSearchService locationService,
            IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.Model = new LogFuelReceiptModel();
            this.fuelDetailsService = fuelDetailsService;
            this.locationService = locationService;
            this.dialog = dialog;
            this.userDatabase = userDatabase;
            this.NavigationService = navigationService;
            this.navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            OnLoginAction += LoginSucess;
            Model.HeaderText = Resources.ResourceFile.LogFuelReceiptsText;
            // The null-conditional yields null when StatesInfo.Instance is null, and the
            // ObservableCollection constructor then throws, so the states list must be loaded
            // before this view model is built.
            Model.ListStates = new ObservableCollection<string>(StatesInfo.Instance?.StatesList);
            Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.ShareTextColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
            onSubmitRegisterAction += onSubmitRegisterActionResult;

            // Any platform other than Android, not only iOS, gets the iOS media helper.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                _media = new LogFuelReceiptMediaHelper.LogLogFuelReceiptMediaAndroid();
            }
            else
            {
                _media = new LogFuelReceiptMediaHelper.LogLogFuelReceiptMediaiOs();
            }
            if (Application.Current != null)
            {
                // On Android the right margin works out to 5 whatever the screen width, because
                // -(w - (w + 5)) = 5; with w = 400 it is -(400 - 405) = 5.
                Model.LabelDollarMargin = Device.RuntimePlatform == "iOS" ? new Thickness(5, 0, -15, 0) : new Thickness(0, 0, -(BaseContentPage.screenWidth - (BaseContentPage.screenWidth + 5)), 0);
            }
            // Runs as async void and is not awaited, so the constructor returns before the
            // location lookup ends; the state index is set later on whichever Model is current by
            // then.
            GetStates();
        }

        #region Button Commands
        /// <summary>
        /// Each command is created on first access and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public IMvxCommand SubmitCommand
        {
            get => submitCommand ?? (submitCommand = new MvxCommand(SubmitFuelReceipt));
        }
        public IMvxCommand CloseEmailPopUp
        {
            get => closeEmailPopUp ?? (closeEmailPopUp = new MvxCommand(CloseEmailPopup));
        }
        public IMvxCommand ShareEmailCommand
        {
            get => shareEmailCommand ?? (shareEmailCommand = new MvxCommand(ShareFuelReceiptClicked));
        }
        public IMvxCommand SelectStateCommand
        {
            get => selectStateCommand ?? (selectStateCommand = new MvxCommand(SelectStateClicked));
        }
        public IMvxCommand CloseSelectStateCommand
        {
            get => closeSelectStateCommand ?? (closeSelectStateCommand = new MvxCommand(CloseSelectStatePopUp));
        }
        public IMvxCommand ShareCommand
        {
            get => shareCommand ?? (shareCommand = new MvxCommand(ShareButtonClicked));
        }
        public IMvxCommand HelpToContactUsCommand
        {
            get => helpToContactUsCommand ?? (helpToContactUsCommand = new MvxCommand(NavigateToContactUs));
        }
        #endregion

        #region Actions
        /// <summary>
        /// Callback from the registration prompt shown after a submit by a user without an account;
        /// it sets App.IsFromFuelReceipts before it opens registration.
        /// </summary>
        private void onSubmitRegisterActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                App.IsFromFuelReceipts = true;
                NavigationService.Navigate<ExpeditedRegistrationViewModel>();
            }
        }
        private void CloseSelectStatePopUp()
        {
            Model.ShowSelectState = false;
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
        }
        private void NavigateToContactUs()
        {
            NavigationService.Navigate<ContactUsViewModel>();
        }
        /// <summary>
        /// Applies the state picked in the multi-state popup. Nothing happens unless the Next
        /// button carries the error colour, which marks a selection as made.
        /// </summary>
        private void SelectStateClicked()
        {
            if (Model.NextButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
            {
                int index = Model.ListStates.IndexOf(SelectedState);
                Model.SelectedState = SelectedState;
                // IndexOf returns -1 when the name is missing, and that, like index 0, ends up as
                // index 0.
                Model.SelectedIndex = index > 0 ? index : 0;
                Model.ShowSelectState = false;
                SelectedState = string.Empty;
            }
        }
        /// <summary>
        /// The bundle values carry the login outcome. "Login" is tested first, so when several
        /// markers are present it wins. "Authenticated" also fires OnLoginAction, which runs
        /// LoginSucess.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var loginResult = state.Data.Values;
            if (loginResult.Contains("Login"))
            {
                this.IsLoginOverLayVisible = true;
            }
            else if (loginResult.Contains("Authenticated"))
            {
                this.IsLoginOverLayVisible = false;
                this.OnLoginAction?.Invoke();
            }
            else if (loginResult.Contains("SkipLogin"))
            {
                this.IsLoginOverLayVisible = false;
            }

            base.ReloadFromBundle(state);
        }




        /// <summary>
        /// Sends up to two abandon events: one when an image was already encoded, and one that
        /// depends on whether Submit was active, marked by the error colour, when the user left.
        /// </summary>
        public void AnalyticsForAbandon()
        {
            if (!string.IsNullOrEmpty(Model.Base64String))
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Abandon", "FuelReceipts_Abandon_SelectingImage");
            ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Abandon", Model.SubmitButtonColor != Color.FromHex(AppGlobalVariables.entryBorderErrorColor) ? "FuelReceipts_Abandon_BeforeSubmitActive" : "FuelReceipts_Abandon_AfterSubmitActive");
        }

        /// <summary>
        /// Runs through OnLoginAction after an "Authenticated" bundle and sends the user to
        /// scheduling or to location search, depending on App.IsSchduleService.
        /// </summary>
        public void LoginSucess()
        {
            try
            {
                if (App.IsSchduleService)
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                else
                {
                    NavigationService.Navigate<LocationSearchViewModel>();
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Commits the typed addresses to ShareEmails only when every comma-separated entry passes
        /// ShareEmailsValidation; otherwise the popup stays open with the editor in the error
        /// colour.
        /// </summary>
        void ShareFuelReceiptClicked()
        {
            if (ShareEmailsValidation())
            {
                Model.ShareEmails = Model.EmailText;
                Model.ShowEnterEmailPopUp = false;
                Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                Model.IsEmailVisible = false;
            }
            else
            {
                Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
                Model.IsEmailVisible = true;
            }
        }

        /// <summary>
        /// async void command handler; exceptions are caught here because nothing awaits it.
        /// </summary>
        public async void SubmitFuelReceipt()
        {
            try
            {
                Model.StackLayoutTranslation = 0;
                if (Utils.Connectivity.IsConnected)
                {
                    // Submit acts only when ValidatedToSubmit has painted the button in the error
                    // colour, meaning every required field is filled; otherwise a tap does
                    // nothing.
                    if (Model.SubmitButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
                    {
                        if (!string.IsNullOrEmpty(Model.ShareEmails))
                            ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Shared", "FuelReceipts_SharedFromLogReceipt");
                        // When the date was not read by OCR the user must confirm it first; if the
                        // user declines, the date picker gets focus and nothing is sent.
                        if (await validatedFuelReceiptDate())
                        {
                            SubmitFuelReceiptResponse submitFuelReceiptResponse = await GetFuelReceiptSubmitResponse();
                            // A null response or missing data.submitFuelReceipt covers both a
                            // server failure and an exception inside GetFuelReceiptSubmitResponse,
                            // which returns null.
                            if (submitFuelReceiptResponse != null && submitFuelReceiptResponse.data?.submitFuelReceipt != null)
                            {
                                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Submitted", "FuelReceipts_Submitted");
                                App.vehicleInformation.IsFromFuelReceipts = false;
                                this.IsFromFuelReceipts = false;
                                Model.HeaderText = Resources.ResourceFile.ConfirmationText;
                                // French shows the amount before " C$", other languages show "$ "
                                // before it; Price 3,45 in fr becomes "3,45 C$".
                                Model.TotalpriceperGallon = Model.SelectedLanguageName == "fr" ? Model.Price + " C$" : "$ " + Model.Price;
                                Model.Totalprice = Model.SelectedLanguageName == "fr" ? Model.Total + " C$" : "$ " + Model.Total;
                                Model.PricePerGallonText = Resources.ResourceFile.PricePerGallonText;
                                string sharedmails = submitFuelReceiptResponse.data?.submitFuelReceipt?.shareWith;

                                List<string> arrayofString = new List<string>(); arrayofString = Model.EmailText.ToLower().Split(',').ToList().Select(s => s.Trim()).ToList();
                                // The match tests Contains on the lowercased EmailText but removes
                                // the untrimmed echoed entry with Trim, so the echoed address must
                                // already be lowercase to be removed.
                                if (sharedmails != null)
                                    foreach (string email in sharedmails.Split(','))
                                    { if (Model.EmailText.ToLower().Contains(email)) { arrayofString.Remove(email.Trim()); } }
                                string invalidmails = String.Join(",", arrayofString);
                                // Three messages: some accepted and some rejected, only rejected,
                                // or only accepted. Each falls back to the not-shared message when
                                // EmailText is empty.
                                if (!string.IsNullOrEmpty(invalidmails) && !string.IsNullOrEmpty(sharedmails))
                                    Model.ConfirmationMessage = !string.IsNullOrEmpty(Model.EmailText) ? string.Format(Resources.ResourceFile.ValidAndInvalidMailsMsg, sharedmails?.Trim(), invalidmails?.Trim()) : Resources.ResourceFile.NotSelectedShareReceiptmesssage;
                                else if (!string.IsNullOrEmpty(invalidmails))
                                    Model.ConfirmationMessage = !string.IsNullOrEmpty(Model.EmailText) ? Resources.ResourceFile.InvalidMailsMsg.Replace("{0}", invalidmails?.Trim()) : Resources.ResourceFile.NotSelectedShareReceiptmesssage;
                                else
                                    Model.ConfirmationMessage = !string.IsNullOrEmpty(Model.EmailText) ? Resources.ResourceFile.SelectedShareReceiptValidMailID.Replace("{0}", sharedmails?.Trim()) : Resources.ResourceFile.NotSelectedShareReceiptmesssage;

                                Model.FuelDatesubmit = Model.ReceiptDate;
                                Model.ShowConfirmation = true;
                                App.IsSubmitedReceipt = true;
                                ViewModelLocator.AnalyticsService?.TrackPageInformation("Fuel Receipts confirmation");
                                // Users with no stored record or no userId are asked to register
                                // after a successful submit.
                                if (userDatabase.GetUserInfo() == null || userDatabase.GetUserInfo().userId == null)
                                {
                                    dialog.Confirm(Resources.ResourceFile.FuelReceiptRegisterMessage, string.Empty, Resources.ResourceFile.RegisterNowText, Resources.ResourceFile.NoText, onSubmitRegisterAction);
                                }
                            }
                            else
                            {
                                Model.ShowBusyIndicator = false;
                                dialog.Alert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                            }
                            // Also runs after the failure branch, so the busy indicator is off on
                            // every path that reaches a response.
                            Model.ShowBusyIndicator = false;
                        }
                        else
                        {
                            Model.DatePicker?.Focus();
                        }
                    }
                }
                else
                    await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);

            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// An OCR-read date is accepted as is; otherwise the user confirms the date in a two-button
        /// dialog whose result is returned.
        /// </summary>
        private async Task<bool> validatedFuelReceiptDate()
        {
            if (Model.IsOCRCapturedDate)
            {
                return true;
            }
            else
            {
                var confirm = await dialog.Alert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.ValidateTodayDateMessage, Resources.ResourceFile.OkText, Resources.ResourceFile.CancelText);
                return confirm;
            }
        }

        /// <summary>
        /// Gets the fuel receipt submit response.
        /// </summary>
        /// <returns>The fuel receipt submit response.</returns>
        public async Task<SubmitFuelReceiptResponse> GetFuelReceiptSubmitResponse()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                // Gallons and Total have any comma replaced by a dot before they are parsed with
                // the invariant culture, so the French "12,345" becomes 12.345. Price is sent as a
                // string after the same replacement. An empty or malformed amount throws here and
                // the catch below returns null. The state is the value paired with the selected
                // display name, or null when none matches.
                FuelReceipt fuelReceipt = new FuelReceipt
                {
                    date = Model.ReceiptDate,
                    gallons = Convert.ToDouble(Model.Gallons.Replace(",", "."), CultureInfo.InvariantCulture),
                    vehicleNumber = Model.VehicleNumber,
                    vehicleVIN = Model.VehicleVIN,
                    customerNbr = string.Empty,
                    pricePerGallon = Model.Price.Replace(",", "."),
                    total = Convert.ToDouble(Model.Total.Replace(",", "."), CultureInfo.InvariantCulture),
                    state = StatesInfo.Instance?.StatesKeyValuePairs?.Where(key => key.Key == Model.SelectedState).Select(val => val.Value).FirstOrDefault(),
                    image = Model.Base64String,
                    isOCR = IsOcr
                };
                // Semicolons in the share list are turned into commas before the list goes into
                // the query template, so either separator can be used.
                string jsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, Resources.ResourceFile.SubmitFuelReceiptQuery.Replace("{0}", Model.ShareEmails.Replace(";", ",")), fuelReceipt: fuelReceipt);
                var response = await fuelDetailsService.SubmitFuelReceipt(jsonData);
                return response;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                return null;
            }
        }

        void CloseEmailPopup()
        {
            Model.ShowEnterEmailPopUp = false;
        }

        /// <summary>
        /// The share popup opens only after a photo has been captured, which GetOCRDataFromImage
        /// marks by giving ShareTextColor the error colour. It reloads the addresses committed
        /// earlier.
        /// </summary>
        void ShareButtonClicked()
        {
            if (Model.ShareTextColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
            {
                Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                Model.IsEmailVisible = false;
                Model.ShowEnterEmailPopUp = true;
                Model.EmailText = Model.ShareEmails;
            }
        }

        public Command CameraTapCommand
        {
            get => _capturePictureTapCommand ?? (_capturePictureTapCommand = new Command(async () => await TakePictureClicked()));
        }

        /// <summary>
        /// Both branches take a photo the same way; a retake only adds a modified-image analytics
        /// event.
        /// </summary>
        public async Task TakePictureClicked()
        {
            if (!Model.ShowRetakeButton)
                await TakePhotoCommandAsync();
            else
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Image");
                await TakePhotoCommandAsync();
            }

        }
        private async Task TakePhotoCommandAsync()
        {
            try
            {
                // The action sheet returns the tapped button's text, or the cancel text.
                string action = await Application.Current.MainPage.DisplayActionSheet(Resources.ResourceFile.ChooseCameraText, Resources.ResourceFile.CancelTextAlert, null, Resources.ResourceFile.CameraText, Resources.ResourceFile.GalleryText);

                // The cases compare with the literal strings, so a choice is acted on only when
                // the resource texts CameraText and GalleryText equal them; cancel or any other
                // text falls through.
                switch (action)
                {
                    case "Camera":
                        PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                        PermissionStatus storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                        // When either permission is missing only camera permission is requested,
                        // and capture goes ahead as soon as the camera is granted.
                        if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                        {
                            var cameraResult = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                            if (cameraResult == PermissionStatus.Granted)
                                TakePhotoFromCamera(action);
                            else
                                dialog.Alert(Resources.ResourceFile.CameraAlertText, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                        }
                        else
                        {
                            TakePhotoFromCamera(action);
                        }
                        break;
                    case "Gallery":
                        PermissionStatus photosStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                        PermissionStatus photostorageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                        // Both photos and storage permission are requested, but only the photos
                        // result decides whether the gallery opens.
                        if (photosStatus != PermissionStatus.Granted || photostorageStatus != PermissionStatus.Granted)
                        {
                            var photosResult = await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();

                            var storageResult = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();

                            if (photosResult == PermissionStatus.Granted)
                                TakePhotoFromCamera(action);
                            else
                                dialog.Alert(Resources.ResourceFile.GalleryAlertText, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                        }
                        else
                        {
                            TakePhotoFromCamera(action);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Also handles gallery picks, chosen by the action string. When NativeMedia reports no
        /// capture-photo support, the method does nothing at all, even for the gallery.
        /// </summary>
        public async Task TakePhotoFromCamera(string action)
        {
            try
            {
                if (NativeMedia.MediaGallery.CheckCapturePhotoSupport())
                {
                    if (action == "Camera")
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Image", "FuelReceipts_Image_Camera");
                        Model.ShowBusyIndicator = true;
                        IsFromGallery = false;
                        _photo = await _media.TakeMediaAsync(LogFuelReceiptMediaHelper.MediaAction.Camera);
                    }
                    else if (action == "Gallery")
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Image", "FuelReceipts_Image_Gallery");
                        Model.ShowBusyIndicator = true;
                        IsFromGallery = true;
                        _photo = await _media.TakeMediaAsync(LogFuelReceiptMediaHelper.MediaAction.Gallery);
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        return;
                    }
                    // Capture is re-enabled and validation runs even when the user cancels and
                    // _photo is null.
                    if (_photo != null)
                    {
                        await GetOCRDataFromImage(_photo);
                    }
                    // Re-checks the required fields after OCR has refilled them, so the Submit
                    // colour matches the new values.
                    ValidatedToSubmit();
                    Model.ShowBusyIndicator = false;
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Get details using API call
        /// </summary>
        /// <param name="photo"></param>
        private async Task GetOCRDataFromImage(LogFuelReceiptMediaHelper.Contracts.IPhoto photo)
        {
            // Steps run in a fixed order. The OCR copy is read from photo.Stream first, then the
            // submit copy is built from photo.Path, because the stream is read only once.
            Model.ShowBusyIndicator = true;
            Model.CapturedImage = photo?.Path;
            //Setting for Gallery Image for screens above device model Pixel 3 only for Andoid device XL
            if (IsFromGallery)
                if (BaseContentPage.screenHeight > 690 && Device.RuntimePlatform == "Android")
                    Model.FuelImage.HeightRequest = BaseContentPage.screenHeight - 291;
            // Reset here so the next capture starts as non-gallery unless TakePhotoFromCamera sets
            // it again.
            IsFromGallery = false;

            Model.ShowCaptureButton = false;
            Model.ShowCapturedImage = true;
            Model.ShowRetakeButton = true;
            Model.ShareTextColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            // Full-size bytes go to OCR to keep the text readable; only images above 5,000,000
            // bytes are resized first.
            string base64String = await ConvertOCRBase64String(photo);
            await CallVisionApi(base64String);
            // The smaller copy that is sent with the receipt, built by ConvertBase64String.
            Model.Base64String = await ConvertBase64String(photo);
            photo = null;
            Model.ShowBusyIndicator = false;
        }

        /// <summary>
        /// Convert image to base64String
        /// </summary>
        /// <param name="_photo"></param>
        /// <returns></returns>

        private async Task<string> ConvertOCRBase64String(LogFuelReceiptMediaHelper.Contracts.IPhoto _photo)
        {
            string base64String = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                _photo.Stream.CopyTo(ms);
                var imageBytes = ms.ToArray();
                // Only an image above 5,000,000 bytes is resized, through the platform
                // IImageHelper; a smaller one is encoded as is.
                if (imageBytes.Length > 5000000)
                    imageBytes = await DependencyService.Get<IImageHelper>()?.ResizeImage(_photo.Path, 100);
                base64String = Convert.ToBase64String(imageBytes);
            }
            return base64String;
        }

        /// <summary>
        /// Calling vision and cloud functions API to get details from image
        /// </summary>
        /// <param name="base64String"></param>

        public async Task CallVisionApi(string base64String)
        {
            try
            {
                // Captures the digits after a decimal point, used below to trim an extra decimal
                // digit.
                Regex digitRegex = new Regex("(?<=[\\.])[0-9]+");
                Model.Total = string.Empty;
                Model.Gallons = string.Empty;
                Model.SelectedIndex = 0;
                // Clears the previous receipt's values and resets the date to today, so a failed
                // read does not leave stale data.
                Model.FuelDate = DateTime.Now.Date;
                if (Utils.Connectivity.IsConnected)
                {
                    JsonOCRResponses jsonOCRResponse = await ApiVehicleInfoService.Instance.CallVisionOCRApiPOSTAsync(base64String);
                    if (jsonOCRResponse != null && jsonOCRResponse.responses != null)
                    {
                        Respons response = jsonOCRResponse.responses.ToList().FirstOrDefault();
                        if (response != null && response.fullTextAnnotation != null)
                        {
                            string fullJsonText = response.fullTextAnnotation.text;
                            string date = FetchDateFromApiResponse(fullJsonText);
                            // The OCR date must lie within the last year. A receipt with no
                            // recognised date skips the check and goes on to the cloud function.
                            if (CompareDate(date) || string.IsNullOrEmpty(date))
                            {
                                CloudFunctionResponse cloudFunctionResponse = await ApiVehicleInfoService.Instance.CallCloudFunctionApiGetAsync(fullJsonText);
                                // OCR counts as successful unless the response is null or it has
                                // an invalid date together with empty state, total and gallon; any
                                // single usable field is enough.
                                IsOcr = cloudFunctionResponse != null && !(cloudFunctionResponse?.date == Resources.ResourceFile.InvalidDate && string.IsNullOrEmpty(cloudFunctionResponse?.state) && string.IsNullOrEmpty(cloudFunctionResponse?.total) && string.IsNullOrEmpty(cloudFunctionResponse?.gallon));
                                if (IsOcr)
                                {
                                    invalidFuelReceiptsCount = 0;
                                    if (!string.IsNullOrEmpty(cloudFunctionResponse.state))
                                    {
                                        // A state name missing from the list gives -1 and ends up
                                        // as index 0, while SelectedState still keeps the returned
                                        // name.
                                        var index = Model.ListStates.IndexOf(cloudFunctionResponse.state);
                                        Model.SelectedState = cloudFunctionResponse.state;
                                        Model.SelectedIndex = index > 0 ? index : 0;
                                    }
                                    else
                                    {
                                        // With no state from the service, the state is inferred
                                        // from a city name found in the raw OCR text.
                                        GetStatesByCityName(fullJsonText);
                                    }
                                    Model.Total = !string.IsNullOrEmpty(cloudFunctionResponse.total) ? cloudFunctionResponse.total : string.Empty;
                                    Model.Gallons = !string.IsNullOrEmpty(cloudFunctionResponse.gallon) ? cloudFunctionResponse.gallon : string.Empty;
                                    //Removing third decimal place when it is not Zero because of TextMask
                                    if (!string.IsNullOrEmpty(Model.Gallons) && digitRegex.Match(Model.Gallons).Value.Length > 3)
                                    {
                                        // Drops one trailing character when more than three digits
                                        // follow the dot: "12.3456" matches "3456", so it becomes
                                        // "12.345". Only one character goes, so "12.34567" becomes
                                        // "12.3456".
                                        Model.Gallons = Model.Gallons.Remove(Model.Gallons.Length - 1);
                                    }
                                    //Removing third decimal place when it is not Zero because of TextMask
                                    if (!string.IsNullOrEmpty(Model.Total) && digitRegex.Match(Model.Total).Value.Length > 2)
                                    {
                                        // Same for Total with a limit of two decimals: "45.678"
                                        // becomes "45.67".
                                        Model.Total = Model.Total.Remove(Model.Total.Length - 1);
                                    }
                                    DateTime fuelReceiptDate;
                                    // The date is parsed with the invariant culture. Blank text,
                                    // the InvalidDate marker or unparsable text fall back to today
                                    // with IsOCRCapturedDate false, which makes Submit ask the
                                    // user to confirm.
                                    if (!string.IsNullOrWhiteSpace(cloudFunctionResponse.date) && cloudFunctionResponse.date != Resources.ResourceFile.InvalidDate &&
                                            DateTime.TryParse(cloudFunctionResponse.date, CultureInfo.InvariantCulture, DateTimeStyles.None, out fuelReceiptDate))
                                    {
                                        Model.FuelDate = fuelReceiptDate.Date;
                                        Model.IsOCRCapturedDate = true;
                                    }
                                    else
                                    {
                                        Model.FuelDate = DateTime.Now.Date;
                                        Model.IsOCRCapturedDate = false;
                                    }
                                    // For French the decimal point becomes a comma, "45.67" to
                                    // "45,67"; GetFuelReceiptSubmitResponse converts it back.
                                    Model.Total = Model.SelectedLanguageName == "fr" ? Model.Total.Replace(".", ",") : Model.Total;
                                    Model.Gallons = Model.SelectedLanguageName == "fr" ? Model.Gallons.Replace(".", ",") : Model.Gallons;
                                    Model.ShowBusyIndicator = false;
                                }
                                else if (invalidFuelReceiptsCount < 2)
                                {
                                    // Unreadable receipt: the view is reset and the alert's
                                    // callback reopens the photo chooser. After two prompts in a
                                    // row later failures are silent and the captured image stays
                                    // on screen.
                                    SetToDefaultView();
                                    Model.IsOCRCapturedDate = false;
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Image_Prompted");
                                    dialog.Alert(Resources.ResourceFile.InvalidFuelReceiptMsg, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText, async () => await TakePhotoCommandAsync());
                                    invalidFuelReceiptsCount++;
                                }
                            }
                            else
                            {
                                // A recognised date older than a year rejects the photo, with no
                                // retake callback and no change to the retry count.
                                SetToDefaultView();
                                Model.IsOCRCapturedDate = false;
                                dialog.Alert(Resources.ResourceFile.DateCompareAlertText, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                            }
                        }
                        else if (invalidFuelReceiptsCount < 2)
                        {
                            SetToDefaultView();
                            Model.IsOCRCapturedDate = false;
                            ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Modified", "FuelReceipts_Modified_Image_Prompted");
                            dialog.Alert(Resources.ResourceFile.InvalidFuelReceiptMsg, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText, async () => await TakePhotoCommandAsync());
                            invalidFuelReceiptsCount++;
                        }
                    }
                }
                else
                {
                    // Offline, the image is dropped and only a connection alert is shown; the
                    // captured image is not kept for a later retry.
                    SetToDefaultView();
                    dialog.Alert(Resources.ResourceFile.InternetConnectionErrorText, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                SetToDefaultView();
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }

        }
        /// <summary>
        /// Set to default UI when error comes for API
        /// </summary>

        private void SetToDefaultView()
        {
            // Returns to the empty capture state; ShareTextColor leaves the error colour so the
            // share button stops responding.
            Model.ShowBusyIndicator = false;
            Model.CapturedImage = string.Empty;
            Model.ShowCaptureButton = true;
            Model.ShowCapturedImage = false;
            Model.ShareTextColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
        }

        /// <summary>
        /// Get actual state name using CitiesAndStates JSON file
        /// </summary>
        /// <param name="fullJsonText"></param>
        public void GetStatesByCityName(string fullJsonText)
        {
            // Reads the embedded CitiesAndStates.json list of city and state pairs, finds a city
            // in the OCR text, and offers the matching states. With several states a popup opens;
            // with exactly one it is selected directly.
            List<CitiesAndStatesModel> statesModel = null;
            Model.ListofStates = new ObservableCollection<ListofStates>();
            string cityName = string.Empty;

            //Getting all cities and States from Json file with two fileds(city,state)
            Stream stream = GetType().Assembly.GetManifestResourceStream($"{GetType().Assembly.GetName().Name}.CitiesAndStates.json");
            // The resource name is built from the assembly name; if the file is not embedded,
            // stream is null and StreamReader throws.
            using (var reader = new StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                statesModel = JsonConvert.DeserializeObject<List<CitiesAndStatesModel>>(json);
            }
            if (statesModel != null)
            {
                // The OCR text is split into lines here; GetCityName splits them again into words.
                var responseList = fullJsonText.Split('\n').ToList();
                cityName = GetCityName(responseList, statesModel);
                // A city present in several states gives several entries. An empty cityName
                // matches only entries with an empty city, and a null one matches none.
                var statesList = statesModel.Where(c => c.city.ToLower() == cityName?.ToLower()).Select(s => s.state).ToList();
                if (statesList != null)
                {
                    foreach (var state in statesList)
                    {
                        Model.ListofStates.Add(new ListofStates
                        {
                            StateName = cityName + ", " + state
                        });
                    }
                    // The picker popup opens only when more than one state shares the city name.
                    Model.ShowSelectState = Model.ListofStates?.Count > 1 ? true : false;
                    //Using when only one match City with bordering states we are by default setting State name and State index
                    if (Model.ListofStates?.Count == 1)
                    {
                        // StateName has the form "city, state", so the part after the first comma,
                        // left-trimmed, is the state; "Springfield, IL" gives "IL".
                        var index = Model.ListStates.IndexOf(Model.ListofStates[0].StateName.Split(',')[1].TrimStart());
                        Model.SelectedState = Model.ListofStates[0].StateName.Split(',')[1].TrimStart();
                        Model.SelectedIndex = index > 0 ? index : 0;
                    }

                }
                // Resets Next to the inactive colour, so SelectStateClicked does nothing until a
                // state is picked in the popup.
                Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
                PrepareAutomationIds();
            }
        }
        /// <summary>
        /// Gets actual city name by using above Responselist file checks multiple matches and comparsion and giving actual city name
        /// </summary>
        /// <param name="responseList"></param>
        /// <param name="citiesAndStatesModels"></param>

        private string GetCityName(List<string> responseList, List<CitiesAndStatesModel> citiesAndStatesModels)
        {
            // Walks the OCR words in order and returns the first city found. At each word it tries
            // the two-word phrase of the previous and current word before the word alone, so a
            // two-word city is matched before one of its parts.
            string cityname = string.Empty;
            string previousWordline = string.Empty;
            string previousWord = string.Empty;
            //Splitting fullJsonText with spaces
            foreach (var word in responseList.Where(line => !string.IsNullOrEmpty(line)).SelectMany(line => line.Split(' ').Select(sline => sline)).ToList())
            {
                //we are getting Two words together from json with spacing and comparing with CitiesAndStates Json file and getting actual City name(With two words and One word)
                if (!string.IsNullOrEmpty(previousWord))
                {
                    // For "SAN JOSE, CA" the second step builds "SAN JOSE,"; it contains a comma,
                    // so the last character is dropped, and "san jose" is compared
                    // case-insensitively.
                    previousWordline = previousWord + " " + word;
                    // Only the last character is removed, and only when a dot or comma appears
                    // anywhere in the text; "ST.LOUIS" loses its final "S".
                    var previousWordlineString = !string.IsNullOrEmpty(previousWordline) ? ((previousWordline.ToLower().Contains('.') || previousWordline.ToLower().Contains(','))
                                                    ? previousWordline.ToLower().Remove(previousWordline.Length - 1) : previousWordline.ToLower()) : string.Empty;
                    cityname = citiesAndStatesModels.Where(s => s.city.ToLower() == previousWordlineString.ToLower()).Select(s => s.city).FirstOrDefault();
                    if (cityname != null)
                    {
                        return cityname;
                    }
                }
                if (!string.IsNullOrEmpty(word))
                {
                    // Single words are cleaned the same way, so "Austin," is compared as "austin".
                    var wordline = !string.IsNullOrEmpty(word) ? ((word.ToLower().Contains('.') || word.ToLower().Contains(','))
                                                    ? word.ToLower().Remove(word.Length - 1) : word.ToLower()) : string.Empty;
                    cityname = citiesAndStatesModels.Where(s => s.city.ToLower() == wordline.ToLower()).Select(s => s.city).FirstOrDefault();
                    if (cityname != null)
                    {
                        return cityname;
                    }
                    //Split the Two words From fullJsonText with spaces
                    previousWord = word;
                }
            }
            // Reached when no word matched; FirstOrDefault left null in cityname, or the initial
            // empty string stays when there are no words.
            return cityname;
        }

        /// <summary>
        /// To add AutomationIds for UI Automation testing for list of STates Name and Select button when multiple states selected by city name
        /// </summary>
        public void PrepareAutomationIds()
        {
            //To add AutomationIds for UI Automation testing for list of STates Name and Select button when multiple states selected by city name
            if (Model.ListofStates?.Count > 0)
            {
                // IDs are 1-based, taken from each entry's position: the third state gets
                // AutomationIssue and AutomationSelect followed by "3".
                foreach (var model in Model.ListofStates)
                {
                    var index = Model.ListofStates.IndexOf(model) + 1;
                    model.StateNameAutomationId = string.Format("{0}{1}", Resources.ResourceFile.AutomationIssue, index);
                    model.SelectionImageAutomationId = string.Format("{0}{1}", Resources.ResourceFile.AutomationSelect, index);
                }
            }
        }
        /// <summary>
        /// To check that the date is not more than one year old
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>

        private bool CompareDate(string date)
        {
            // Returns true when the date is on or after the same calendar day one year ago. With
            // today 2024-06-10, 2023-06-10 gives true and 2023-06-09 gives false. Unparsable text
            // gives false.
            bool isMorethanoneYear = false;
            try
            {
                // An empty string throws and a null one converts to DateTime.MinValue; both end in
                // false. CallVisionApi lets empty dates through on its own.
                var dateToBeCompared = Convert.ToDateTime(date, CultureInfo.InvariantCulture);
                var dateCompared = DateTime.Now;
                dateCompared = dateCompared.Date;
                if (dateToBeCompared >= dateCompared.AddYears(-1))
                    isMorethanoneYear = true;
            }
            catch (Exception)
            {
                return isMorethanoneYear;
            }
            return isMorethanoneYear;
        }
        /// <summary>
        /// Gets the exact date from fulljsonResponse attribute
        /// </summary>
        /// <param name="fullJsonText"></param>
        /// <returns></returns>
        private string FetchDateFromApiResponse(string fullJsonText)
        {
            // Returns null when the text holds no recognisable date, and an empty string when the
            // input is null.
            if (fullJsonText != null)
                return GetMatchedDate(fullJsonText);
            else
                return string.Empty;
        }
        /// <summary>
        /// To Get different types of date formats from fullJsonText and returing match date
        /// </summary>
        /// <param name="fullJsonText"></param>
        /// <returns></returns>

        private string GetMatchedDate(string fullJsonText)
        {
            string date = null;
            try
            {
                // Three alternatives are tried at once: year-first with . - or /, day and month
                // first with a two- to four-digit year, or a word, a number, a comma and a
                // four-digit year starting with 1 or 2, as in "Mar 5, 2024". The first match in
                // the text wins.
                Regex pattern = new Regex(@"(\d{4}[.\-/.](0?[1-9]|1[012])[.\-/.](0?[1-9]|[12][0-9]|[30]|[31])*)|((\d{1,2})[.\-/.](\d{1,2})[.\-/.](\d{2,4}))|(((?:(?i)[a-z][a-z0-9_]*))(\s+)(\d+)(,)(\s+)((?:(?:[1]{1}\d{1}\d{1}\d{1})|(?:[2]{1}\d{3})))(?![\d]))");
                var match = pattern.Match(fullJsonText);
                if (match.Success)
                    date = GetDate(match.Value);
                else
                {
                    //To get date having pattern like Thu xx/xx/xx
                    Regex patternCompleteDateandDay = new Regex(@"((?:Sun|Mon|Tue|Wed|Thu|Fri|Sat))(\s+)(\d)(\d)(\s+)(\d)(\d)(\s+)(\d)(\d)");
                    // Only runs when the first pattern fails; it finds forms like "Thu 03 15 24".
                    match = patternCompleteDateandDay.Match(fullJsonText);
                    if (match.Success)
                    {
                        string newdateformate = match.Value;
                        // Drops the weekday and joins the numbers with slashes: "Thu 03 15 24"
                        // becomes "03/15/24", which GetDate turns into "03/15/2024".
                        newdateformate = newdateformate.Substring(newdateformate.IndexOf(' ') + 1).Replace(' ', '/');
                        date = GetDate(newdateformate);
                    }
                }
                return date;
            }
            catch (Exception)
            {
                return date = string.Empty;
            }
        }

        /// <summary>
        /// To get date in formate MM/dd/yyyy by using DateTime method Convertor
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>

        private string GetDate(string date)
        {
            try
            {
                // Only a year-first date with dashes is parsed here; one with slashes goes to the
                // yyyy/M/d branch below.
                if (Regex.IsMatch(date, @"\d{4}-(0?[1-9]|1[012])-(0?[1-9]|[12][0-9]|[30]|[31])*"))
                {
                    date = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture).Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                else if (Regex.IsMatch(date, "^[0-9]{1,2}\\/[0-9]{1,2}\\/[0-9]{2}$"))
                {
                    // Month and day first with a two-digit year: "3/5/24" becomes "03/05/2024".
                    date = DateTime.ParseExact(date, "M/d/yy", CultureInfo.InvariantCulture).Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                else if (Regex.IsMatch(date, "^[0-9]{4}\\/[0-9]{1,2}\\/[0-9]{1,2}$"))
                {
                    // Year-first with slashes: "2024/3/5" becomes "03/05/2024".
                    date = DateTime.ParseExact(date, "yyyy/M/d", CultureInfo.InvariantCulture).Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                else if (Regex.IsMatch(date, @"((?:(?i)[a-z][a-z0-9_]*))(\s+)(\d+)(,)(\s+)((?:(?:[1]{1}\d{1}\d{1}\d{1})|(?:[2]{1}\d{3})))(?![\d])"))
                {
                    // Text month with "MMM": "Mar 5, 2024" becomes "03/05/2024". A full name such
                    // as "March" does not fit the format, throws, and gives an empty result.
                    date = DateTime.ParseExact(date, "MMM d, yyyy", CultureInfo.InvariantCulture).Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                else
                {
                    // Everything else must fit M/d/yyyy, as in "3/5/2024"; a dotted form such as
                    // "03.05.24" throws and gives an empty result.
                    date = DateTime.ParseExact(date, "M/d/yyyy", CultureInfo.InvariantCulture).Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                return date;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                // An empty result makes CallVisionApi skip the one-year check and treat the
                // receipt as having no OCR date.
                return string.Empty;
            }
        }

        /// <summary>
        /// To set vehicie information
        /// </summary>
        /// <param name="vehicleInformation"></param>

        public async void SetVehicleData(VehicleInformation vehicleInformation)
        {
            // A null vehicleInformation leaves all three fields null instead of throwing.
            Model.VehicleNumber = vehicleInformation?.VehicleNumber;
            Model.VehicleVIN = vehicleInformation?.VIN;
            Model.VehicleModel = vehicleInformation?.YearMakeModel;
            // async void; after the vehicle is stored it opens the camera or gallery chooser right
            // away.
            await TakePhotoCommandAsync();
        }
        /// <summary>
        /// To set state names by default and enable state name location
        /// </summary>

        private async void GetStates()
        {
            // Skipped when no Forms application exists. Otherwise the state at the device location
            // becomes the default selection; a name missing from the list leaves index 0.
            if (Xamarin.Forms.Application.Current != null)
            {
                var stateName = await GetStateName();
                if (!string.IsNullOrEmpty(stateName))
                {
                    var index = Model.ListStates.IndexOf(stateName);
                    Model.SelectedIndex = index > 0 ? index : 0;
                }

            }
        }
        /// <summary>
        /// To get current location and get state name by using lattitudes and lonitudes
        /// </summary>
        /// <returns></returns>

        public async Task<string> GetStateName()
        {

            try
            {
                // Location needs geolocation to be both enabled and available; otherwise, or on
                // any exception, the result is empty.
                IGeolocator locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 50;
                if (locator.IsGeolocationEnabled && locator.IsGeolocationAvailable)
                {
                    // App-level coordinates serve as a cache; a fresh fix is fetched only while
                    // both are still 0.
                    if (App.CurrentLocationLatitudes == 0 && App.CurrentLocationLongtudes == 0)
                    {
                        var location = ViewModelLocator.Locator.LocationService.GetCurrentLocation();
                        App.CurrentLocationLatitudes = location.latitudes;
                        App.CurrentLocationLongtudes = location.longitudes;
                    }
                    // Checked again because the fix may itself return zeros, and then no reverse
                    // lookup is made.
                    if (App.CurrentLocationLatitudes != 0 && App.CurrentLocationLongtudes != 0)
                    {
                        string addresses = await locationService.GetCurrentLocationStateName(App.CurrentLocationLatitudes, App.CurrentLocationLongtudes);
                        return addresses;
                    }

                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// To set the submit button color based on user input in Textboxes(Total, Gallons, PricePerGallon, StateName)
        /// </summary>

        public void ValidatedToSubmit()
        {
            // Submit counts as active, shown by the error colour, only when total, gallons, price
            // and a captured image are all non-empty and the state is not the placeholder
            // SelectText.
            if ((!string.IsNullOrEmpty(Model.Total) &&
                !string.IsNullOrEmpty(Model.Gallons) &&
                !string.IsNullOrEmpty(Model.Price) &&
                !string.IsNullOrEmpty(Model.CapturedImage) && Model.selectedState != Resources.ResourceFile.SelectText))
            {
                Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            }
            else
            {
                Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }

        }
        /// <summary>
        /// To validate emai addresses
        /// </summary>
        /// <returns></returns>

        public bool ShareEmailsValidation()
        {
            // Empty text is valid, since sharing is optional.
            if (!string.IsNullOrEmpty(Model.EmailText))
            {
                // Every comma-separated entry must match after trimming, so a trailing comma
                // creates an empty entry and fails the whole list.
                string[] emaillist = Model.EmailText.Split(',');
                foreach (var item in emaillist)
                {
                    // Accepts a local part that begins with a letter or underscore, then either
                    // dotted domain labels ending in a top-level part of two or more letters, or a
                    // bracketed IPv4 address.
                    if (!Regex.IsMatch(item.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Convert image to base64String
        /// </summary>
        /// <param name="photo"></param>
        /// <returns></returns>

        public async Task<string> ConvertBase64String(LogFuelReceiptMediaHelper.Contracts.IPhoto photo)
        {
            string base64String = string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                // Gives an empty string when no IImageHelper is registered or resizing returns
                // null; that leaves Model.Base64String empty.
                var imageHelper = DependencyService.Get<IImageHelper>();
                if (imageHelper != null)
                {
                    byte[] finalbytes = await imageHelper?.ResizeImage(photo.Path, 25);
                    // Resized first with 25; a result above 100,000 bytes is resized again from
                    // the original path with 10.
                    if (finalbytes != null && finalbytes.Length > 100000)
                    {
                        finalbytes = await imageHelper?.ResizeImage(photo.Path, 10);
                    }
                    if (finalbytes != null)
                        base64String = Convert.ToBase64String(finalbytes);
                }
            }
            return base64String;
        }
        #endregion

        public override void Prepare(LogFuelReceiptModel parameter)
        {
            // MvvmCross calls this after the constructor, so the passed model replaces the one
            // prepared there.
            this.Model = parameter;
        }
    }
}
