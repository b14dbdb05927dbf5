/*
 * Backs a screen that sends a password reset request for an entered email address or user ID. The
 * submit command validates the input, shows an overlay while the reset API call runs when the
 * device is online, and then navigates to a back-to-login view model carrying the same email.
 * Failures are shown in one of two ways: as an inline message through the flags on Model, or as an
 * alert. The other two commands close this view model. Prepare swaps in the model passed during
 * navigation, so every later call reads that instance.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.ApiServiceModel;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.Utils;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class ResetPasswordViewModel : BaseViewModel<ResetPasswordModel>
    {
        #region Private Members

        private IMvxNavigationService NavigationService;
        public INavigation navigation;
        #endregion

        #region public property

        private readonly IDialog dialog;
        private IMvxCommand deleteCommand;
        private IMvxCommand backButtonCommand;
        private IMvxCommand submitCommand;

        #endregion

        #region Constructor

        public ResetPasswordViewModel(IDialog resetDialog, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {

            // Model is set at construction so it has a value before Prepare runs; Prepare then
            // replaces this instance.
            Model = new ResetPasswordModel();

            dialog = resetDialog;
            NavigationService = navigationService;
        }

        #endregion

        #region commands

        /// <summary>
        /// Delete and back do the same thing. Each command is built on first access and cached in
        /// its field, so bindings always get the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(async () =>
{
     await NavigationService.Close(this);
 }));

        public IMvxCommand BackButtonCommand => backButtonCommand ?? (backButtonCommand = new MvxCommand(async () =>
{
    await NavigationService.Close(this);
}));

        public IMvxCommand SubmitCommand => submitCommand ?? (submitCommand = new MvxCommand(async () =>
{
    await ResetPasswordForEmail();
}));
        #endregion

        #region Public method

        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        public async Task ResetPasswordForEmail()
        {
            try
            {
                var apiResult = ApiResult.Success;
                // The null or empty check runs first because Regex.Match throws on a null input.
                if (string.IsNullOrEmpty(Model.UserEmail) == false && IsValidUserIDorEmail())
                {
                    if (ViewModelLocator.AnalyticsService != null)
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Assistance", "UsedForgotPassword", 1);
                    // Clearing the flag here means the offline alert and the server-error alert
                    // leave no stale inline error on screen.
                    Model.IsNotValidEmail = false;
                    if (Connectivity.IsConnected)
                    {
                        // The overlay is hidden again once the call returns, whatever the result,
                        // and also in the catch block if the call throws.
                        Model.IsOverlayVisible = true;
                        apiResult = await ApiService.Instance.ResetPasswordUsingGETAsync(Model.UserEmail, ResourceFile.AppNameForResetPassword);
                        if (apiResult != ApiResult.Success)
                        {
                            ShowErrorInfo(apiResult);
                            using (new LogHelper.Logging(this, "ResetPasswordForEmail"))
                            {
                                LogHelper.Logging.WriteHttpResponse(apiResult.ToString(), "application/json");
                            }
                        }

                        Model.IsOverlayVisible = false;
                        // Navigation happens only on Success. The new model carries the entered
                        // value as UserEmail.
                        if (apiResult == ApiResult.Success)
                            await NavigationService.Navigate<BackToLoginViewModel, BackToLoginModel>(new BackToLoginModel { UserEmail = Model.UserEmail });
                    }
                    else
                    {
                        // The alert task is not awaited, so this method returns while the alert is
                        // still showing.
                        global::Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    // This branch runs for empty input and for input that matches neither the
                    // email pattern nor the user ID pattern.
                    Model.IsNotValidEmail = true;
                    Model.ErrorMessage = ResourceFile.InvalidEmailFormat;
                }
            }
            catch (Exception)
            {
                Model.IsOverlayVisible = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        public void ShowErrorInfo(ApiResult apiResult)
        {
            // NotFound and any result without its own case both show the user-not-found message.
            // ServerError shows an alert instead, so IsNotValidEmail stays false from the earlier
            // step.
            switch (apiResult)
            {
                case ApiResult.NotFound:
                    Model.IsNotValidEmail = true;
                    Model.ErrorMessage = ResourceFile.UserNotFoundMessage;
                    break;
                case ApiResult.Disabled:
                    Model.IsNotValidEmail = true;
                    Model.ErrorMessage = ResourceFile.Userdisabled;
                    break;
                case ApiResult.ExistingAccount:
                    Model.IsNotValidEmail = true;
                    Model.ErrorMessage = ResourceFile.UserNotUniqueMessage;
                    break;
                case ApiResult.ServerError:
                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    break;
                default:
                    Model.IsNotValidEmail = true;
                    Model.ErrorMessage = ResourceFile.UserNotFoundMessage;
                    break;
            }
        }
        public bool IsValidUserIDorEmail()
        {
            var value_ = Model.UserEmail;
            var emailRegex = new System.Text.RegularExpressions.Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            var match = emailRegex.Match(value_);

            if (match.Success == false)
            {
                // The fallback accepts letters and digits only; for example, "user42" passes. The
                // * also matches an empty string, but the caller has already ruled out empty
                // input.
                var UseridRegex = new System.Text.RegularExpressions.Regex(@"^[0-9a-zA-Z]*$");
                match = UseridRegex.Match(value_);
            }
            return match.Success;
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// The parameter replaces the model created in the constructor, so values set by the
        /// caller, such as UserEmail, are what the view shows.
        /// </summary>
        public override void Prepare(ResetPasswordModel parameter)
        {
            Model = parameter;
        }
        #endregion
    }
}
