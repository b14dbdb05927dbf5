/*
 * Backs the detail screen for one fuel receipt from history. The screen lets the user view the
 * receipt image, share the receipt by email, and close the screen. ShareReceipt opens the email
 * popup. ShareEmail validates the comma-separated addresses and sends a GraphQL share request
 * through the fuel details service. ViewImage downloads the base64 image once with GetAFuelReceipt
 * and caches it on the model. DeleteCall either hides the image or closes the screen. All screen
 * state lives on the FuelReceiptHistoryModel received in Prepare, so Prepare must run before any
 * command.
 */
using System;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Logging;
using PCLStorage;
using FFImageLoading.Forms;

using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;
using ZenleFen.Models;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.DBServices;
using ZenleFen.ZalvoLix;
using ZenleFen.APIHelper;
using System.Security.Cryptography;


namespace ZenleFen.ViewModels
{
    public class ReceiptHistoryDetailsViewModel : BaseViewModel<FuelReceiptHistoryModel>
    {
        private INavigation navigation;
        public IDialog dialog;
        public IUserDatabaseMethods userDatabaseMethods;
        public IManageUserService manageUserService;
        private readonly IFuelDetailsService _fuelDetailsService;
        public double entryStackHeight;
        public IMvxNavigationService NavigationService;
        private IMvxCommand deleteCommand;
        private IMvxCommand closeEmailPopUp;
        private IMvxCommand shareEmailCommand;
        private IMvxCommand closeImageCommand;
        private IMvxCommand shareReceiptCommand;

        /// <summary>
        /// Only GetAFuelReceipt sets this flag and IsCancelledBackgroundTread, and it sets both to
        /// true before each online request.
        /// </summary>
        public bool IsExecutionCancelled = false;
        bool isNavigated = false;
        public bool IsCancelledBackgroundTread = false;
        string PreviousSearchText = string.Empty;
        public bool FuelReceiptHistoryTapped = false;
        public ReceiptHistoryDetailsViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) :
                                                base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this._fuelDetailsService = fuelDetailsService;
            NavigationService = navigationService;
        }

        /// <summary>
        /// Each command is created on its first read and cached in its backing field, so the
        /// binding always gets the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand =>
                    deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));

        public IMvxCommand CloseEmailPopUp =>
                   closeEmailPopUp ?? (closeEmailPopUp = new MvxCommand(CloseEmailPopup));
        public IMvxCommand ShareEmailCommand =>
                   shareEmailCommand ?? (shareEmailCommand = new MvxCommand(ShareEmail));

        public IMvxCommand CloseImageCommand =>
                   closeImageCommand ?? (closeImageCommand = new MvxCommand(CloseImage));
        public IMvxCommand ShareReceiptCommand =>
          shareReceiptCommand ?? (shareReceiptCommand = new MvxCommand(ShareReceipt));

        /// <summary>
        /// Dismisses the email popup and resets the editor's border colour and the visibility flag
        /// that the validation failure path turns on.
        /// </summary>
        void CloseEmailPopup()
        {
            Model.ShowEnterEmailPopUp = false;
            Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
            Model.IsEmailVisible = false;
        }


        /// <summary>
        /// The steps run in this order: connectivity check, validation, request, then popup close.
        /// The busy indicator is turned off on every exit: by closeShareReceiptPopUp after a
        /// response, directly when validation fails or the device is offline, and in the catch.
        /// </summary>
        public async void ShareEmail()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    Model.CustomEditor?.Unfocus();
                    Model.ShowBusyIndicator = true;
                    // The share event is tracked as soon as the device is online, before the
                    // addresses are validated.
                    ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Shared", "FuelReceipts_SharedFromHistory", 1);

                    if (this.ShareEmailsValidation())
                    {
                        Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                        Model.IsEmailVisible = false;
                        var receiptId = Model.CurrentReceipt?.receiptID;
                        string emailIds = (!string.IsNullOrEmpty(Model.EmailText)) ? Model.EmailText : string.Empty;
                        var shareQueryData = ResourceFile.ShareFuelReceiptQuery.Replace("{0}", receiptId.ToString());
                        shareQueryData = shareQueryData.Replace("{1}", emailIds);
                        var requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default,shareQueryData);
                        var isSharedReceipt = await this._fuelDetailsService.ShareFuelReceipt(requestData);
                        // Success is judged only by the response carrying a non-blank
                        // shareFuelReceipt value. A null data object or a blank value takes the
                        // failure branch.
                        if (!string.IsNullOrWhiteSpace(isSharedReceipt.data?.shareFuelReceipt))
                        {
                            closeShareReceiptPopUp();
                            if (Xamarin.Forms.Application.Current != null)
                            {
                                // The confirmation toast shows the trimmed email text, so
                                // EmailText must not be cleared until after this line.
                                DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.ShareFuelReceiptConfirmationMessage.Replace("{0}", Model.EmailText?.Trim()));
                            }
                            Model.EmailText = string.Empty;
                        }
                        else
                        {
                            closeShareReceiptPopUp();
                            dialog.Alert(ResourceFile.ShareReceiptFailureMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            Model.EmailText = string.Empty;
                        }
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        // On invalid input the popup stays open and the editor border switches to
                        // the error colour so the user can correct the addresses.
                        Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
                        Model.IsEmailVisible = true;
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }

            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Hides the popup and stops the busy indicator. Both the success and failure outcomes of
        /// the share request use it.
        /// </summary>
        void closeShareReceiptPopUp()
        {
            Model.ShowEnterEmailPopUp = false;
            Model.ShowBusyIndicator = false;
        }

        public void CloseImage()
        {
            Model.ShowImage = false;
        }

        public void ShareReceipt()
        {
            // Clears any earlier input so the popup always opens empty.
            Model.EmailText = string.Empty;
            Model.ShowEnterEmailPopUp = true;
        }

        public bool ShareEmailsValidation()
        {
            if (!string.IsNullOrEmpty(Model.EmailText))
            {
                string[] emails = Model.EmailText.Split(',');
                foreach (string email in emails)
                {
                    if (!Regex.IsMatch(email.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
                    {
                        return false;
                    }
                }

                return true;
            }
            else
                return false;

        }
        public async Task ViewImage(int receiptid)
        {
            // A cached image is shown again without a network call. Only the first view, or a view
            // after an earlier download returned nothing, fetches the image.
            if (Model.CurrentReceiptImage == null)
            {
                string imageData = await GetAFuelReceipt(Convert.ToString(receiptid));

                // Null (offline or an error) and empty responses both leave ShowImage false, so
                // nothing is displayed.
                if (!string.IsNullOrEmpty(imageData))
                {
                    ViewModelLocator.AnalyticsService?.TrackPageInformation("Fuel Receipt Image");
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_History", "FuelReceipts_History_ViewImage", 1);
                    byte[] bytes = Convert.FromBase64String(imageData);
                    // The decoded bytes are captured by the stream factory, which builds a fresh
                    // MemoryStream each time the image source asks for one.
                    Model.CurrentReceiptImage = ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));
                    imageData = string.Empty;
                    Model.ShowImage = true;
                }
            }
            else
                Model.ShowImage = true;
        }


        /// <summary>
        /// Acts as the back or close action. While the image overlay is open it only hides the
        /// overlay, and a second tap closes the screen.
        /// </summary>
        [ExcludeFromCodeCoverage]
        void DeleteCall()
        {
            if (Model.ShowImage)
            {
                Model.ShowImage = false;
            }
            else
            {
                NavigationService.Close(this);
            }
        }


        [ExcludeFromCodeCoverage]
        public string GetMacAddress()
        {
            var appVersionProvider = DependencyService.Get<IAppVersionProvider>();
            // ToUpper is called on the provider's value before the emptiness check, and an empty
            // value gives an empty string.
            string macAddress = appVersionProvider.MacAddress.ToUpper();
            if (!string.IsNullOrEmpty(macAddress))
                return macAddress;

            return string.Empty;
        }

        /// <summary>
        /// Returns the base64 image text for one receipt, or null when offline or when any step
        /// throws. Examples of throwing steps are a missing data or fuelReceipt object in the
        /// response.
        /// </summary>
        public async Task<string> GetAFuelReceipt(string receiptid)
        {
            try
            {
                // The master-detail swipe gesture is turned off at the start. In this method it is
                // turned back on only in the catch block.
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.ShowBusyIndicator = true;
                    // The receipt id replaces {0} in the single-receipt query before the request
                    // is built.
                    var requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default,ResourceFile.ReceiptQuery_OneReceipt.Replace("{0}", receiptid));
                    var response = await _fuelDetailsService.GetFuelReceipt(requestData);
                    string imageData = response.data.fuelReceipt.image;
                    Model.ShowBusyIndicator = false;
                    return imageData;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    return null;
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }


        public override async Task OnAppearing()
        {
            // Resets the tapped flag each time the screen reappears, before the base appearing
            // logic runs.
            FuelReceiptHistoryTapped = false;
            await base.OnAppearing();
        }

        #region ViewModelProperties
        public double LayoutHeight
        {
            // The height is the screen height minus 80, and the width is the screen width minus
            // 12. For example, an 800 by 400 screen gives 720 by 388.
            get { return BaseContentPage.screenHeight - 80; }
        }
        public double LayoutWidth
        {
            get { return BaseContentPage.screenWidth - 12; }
        }

        public double LayoutWidthRequest
        {
            get { return LayoutWidth; }
        }
        public double LayoutHeightRequest
        {
            // This is 200 below the screen height in total, so an 800 screen gives 600.
            get { return LayoutHeight - 120; }
        }
        #endregion

        public override void Prepare(FuelReceiptHistoryModel parameter)
        {
            Model = parameter;
        }
    }
}
