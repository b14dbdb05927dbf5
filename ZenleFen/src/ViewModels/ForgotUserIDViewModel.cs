/*
 * Backs a forgot-user-ID screen. The submit command checks the entered email against a pattern
 * and, when the device is online, sends it to the api. On success it opens a back-to-login view
 * that carries the email; otherwise it writes an error onto the model. The model holds both the
 * user's input and the display state the view binds to: the overlay, the invalid flag and the
 * error text. Prepare replaces the model that the constructor creates with the one passed on
 * navigation.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using ZenleFen.ApiServiceModel;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.Utils;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class ForgotUserIDViewModel : BaseViewModel<ForgotUserIdModel>
    {
        public INavigation navigation;
        MvvmCross.Navigation.IMvxNavigationService NavigationService;
        IDialog dialog;
        public IMvxCommand BackButtonCommand { get; }
        public IMvxCommand DeleteCommand { get; }
        public IMvxCommand SubmitCommand { get; }

        public ForgotUserIDViewModel(IDialog resetDialog, IMvxLogProvider logProvider,
             MvvmCross.Navigation.IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // Gives the commands a model to read before Prepare runs.
            Model = new ForgotUserIdModel();
            dialog = resetDialog;
            NavigationService = navigationService;
            BackButtonCommand = new MvxCommand(async () =>
            {
                await NavigationService.Close(this);
            });
            // Behaves the same as the back command and only closes this view model.
            DeleteCommand = new MvxCommand(async () =>
            {
                await NavigationService.Close(this);
            });
            SubmitCommand = new MvxCommand(async () =>
            {
               await ResetPasswordForEmail();
            });

        }

        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Requests the user ID for the entered email address from the api
        /// </summary>
        /// <returns></returns>
        public async Task ResetPasswordForEmail()
        {
            try
            {
                ApiResult apiResult = ApiResult.Success;
                // The empty check comes first, so the pattern match never receives a null string,
                // on which Regex.Match would throw.
                if (!string.IsNullOrEmpty(Model.UserEmail) && IsValidUserIDorEmail())
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Assistance", "UsedForgotUserID", 1);
                    Model.IsNotValidEmail = false;
                    if (Connectivity.IsConnected)
                    {
                        // The overlay stays up only while the request is pending. If the request
                        // throws, the catch block clears it.
                        Model.IsOverlayVisible = true;
                        apiResult = await ApiService.Instance.RequestUserIDUsingGETAsync(Model.UserEmail, ResourceFile.AppNameForResetPassword);
                        if (apiResult != ApiResult.Success)
                        {
                            ShowErrorInfo(apiResult);
                        }
                        Model.IsOverlayVisible = false;

                        // Only a successful result navigates on. The new model carries the same
                        // email with PasswordReset set to false.
                        if (apiResult == ApiResult.Success)
                            await NavigationService.Navigate<BackToLoginViewModel, BackToLoginModel>(new BackToLoginModel { UserEmail = Model.UserEmail, PasswordReset = false });
                    }
                    else
                    {
                        // When offline, no request is sent and the invalid-email flag stays false.
                        Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    // Empty input and input that fails the pattern both end here with the same
                    // format message.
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
            // ServerError raises an alert and leaves the invalid flag untouched. Every other
            // result, including any value not listed, flags the email and sets a message. Success
            // never reaches this method from ResetPasswordForEmail.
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
            string email = Model.UserEmail;
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            Match match = regex.Match(email);
            return match.Success;
        }

        public override void Prepare(ForgotUserIdModel parameter)
        {
            // Replaces the model that the constructor created.
            this.Model = parameter;
        }
    }
}
