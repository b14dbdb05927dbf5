/*
 * Login overlay that creates its own LoginViewModel, colors its links, and responds to taps. The
 * two submit handlers, one for each platform's button, run the same steps: they hide earlier
 * errors, and when the device is online they check the email and password entries separately and
 * show a message label for each one that is empty or rejected by Validator. When the device is
 * offline they show a toast instead. The register, forgot-password, forgot-user-ID and skip
 * handlers each record an analytics link event and then run the matching command on the
 * LoginViewModel held in BindingContext. Every event handler catches and logs its own exceptions.
 */
using System;
using System.CodeDom.Compiler;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using ZenleFen.Resources;
using ZenleFen.Themes;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginOverLay : AbsoluteLayout
    {
        /// <summary>
        /// Sets up theme, colors, binding context and accessibility keys for a newly created
        /// overlay.
        /// </summary>
        public LoginOverLay()
        {
            // Must run first, because it creates the named controls such as btnSubmitIOS and
            // lblRegister that the following lines read.
            InitializeComponent();
            // The light theme is applied before the AppColors values below are read.
            AppColors.ApplyLightTheme();
            BackgroundColor = Color.Transparent;
            // Each overlay gets its own new view model, and the tap handlers below cast
            // BindingContext back to LoginViewModel to reach its commands.
            BindingContext = new LoginViewModel();

            btnSubmitIOS.BackgroundColor = AppColors.LightBlue;
            btnSubmitIOS.TextColor = AppColors.White;
            btnSubmitAndroid.BackgroundColor = AppColors.LightBlue;
            lblRegister.TextColor = AppColors.LightBlue;
            lblForgotPassword.TextColor = AppColors.LightBlue;
            lblSkip.TextColor = AppColors.LightBlue;

            // Each link label gets three keys from Default, and the third key is Default.Confirm
            // for all four labels.
            lblRegister.SetAccessibilityKeys(Default.ManageProfile, Default.IFDontHaveaLogin, Default.Confirm);
            lblForgotPassword.SetAccessibilityKeys(Default.Login, Default.ForgotPassword, Default.Confirm);
            lblSkip.SetAccessibilityKeys(Default.Login, Default.Skip, Default.Confirm);
            lblUserID.SetAccessibilityKeys(Default.Login, Default.ForgotUserID, Default.Confirm);
        }

        /// <summary>
        /// Handles the Clicked event of the BtnSubmitIOS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        async void BtnSubmitIOS_Clicked(object sender, EventArgs e)
        {
            // The try wraps the whole body so that an exception from validation or the toast is
            // logged instead of escaping this async void handler.
            try
            {
                // Both error labels are hidden first so that a message from an earlier attempt
                // does not remain once its field is corrected.
                lblEmailError.IsVisible = false;
                lblPasswordError.IsVisible = false;
                // Validation runs only when the device reports a connection; otherwise the entries
                // are left unchecked and only the toast appears.
                if (CrossConnectivity.Current.IsConnected)
                {
                    // A null Text counts as empty, so an entry that was never typed into shows the
                    // required message.
                    if (string.IsNullOrEmpty(txtEmail.Text))
                    {
                        // The required message takes the entry's own placeholder as its argument.
                        lblEmailError.Text = ResourceFile.Required.CreateTraceString(txtEmail.Placeholder);
                        lblEmailError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                        lblEmailError.IsVisible = true;
                    }
                    else
                    {
                        // The format check runs only on non-empty text, so the email label shows
                        // at most one message.
                        if (!Validator.IsValidEmail(txtEmail.Text))
                        {
                            lblEmailError.Text = ResourceFile.ValidEmail;
                            lblEmailError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                            lblEmailError.IsVisible = true;
                        }
                    }

                    // The password is checked whether or not the email failed, so with both
                    // entries empty both required messages appear together.
                    if (string.IsNullOrEmpty(txtPassword.Text))
                    {
                        lblPasswordError.Text = ResourceFile.Required.CreateTraceString(txtPassword.Placeholder);
                        lblPasswordError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                        lblPasswordError.IsVisible = true;
                    }
                    else
                    {
                        if (!Validator.IsValidPassword(txtPassword.Text))
                        {
                            lblPasswordError.Text = ResourceFile.ValidPassword;
                            lblPasswordError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                            lblPasswordError.IsVisible = true;
                        }
                    }
                }
                else
                {
                    // The toast is awaited, so the handler finishes only after the alert call
                    // completes.
                    await DialogService.ToastAlert(ResourceFile.PlanTripFailure, ResourceFile.TryCatchMessage, ResourceFile.Cancel);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the overlay stays open.
                Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the RegisterLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ClickedEventArgs"/> instance containing the event data.</param>
        void RegisterLabel_Clicked(object sender, EventArgs e)
        {
            // If BindingContext has been replaced by something other than a LoginViewModel, the
            // cast yields null and the resulting exception is logged here.
            try
            {
                // The analytics event is recorded before the command runs, so a failing command
                // still leaves the tap counted.
                ViewModelLocator.AnalyticsService.TrackLinkInformation("SignUp");
                (BindingContext as LoginViewModel).RegisterCommand.Execute();
            }
            catch (Exception ex)
            {
                Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Handles the Clicked event of the BtnSubmitAndroid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        async void BtnSubmitAndroid_Clicked(object sender, EventArgs e)
        {
            // These are the same steps as the iOS handler: reset both labels, then validate when
            // online or show a toast when offline.
            try
            {
                lblEmailError.IsVisible = false;
                lblPasswordError.IsVisible = false;
                if (CrossConnectivity.Current.IsConnected)
                {
                    // An empty email gets the required message, and only non-empty text is passed
                    // to the email validator.
                    if (string.IsNullOrEmpty(txtEmail.Text))
                    {
                        lblEmailError.Text = ResourceFile.Required.CreateTraceString(txtEmail.Placeholder);
                        lblEmailError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                        lblEmailError.IsVisible = true;
                    }
                    else
                    {
                        if (!Validator.IsValidEmail(txtEmail.Text))
                        {
                            lblEmailError.Text = ResourceFile.ValidEmail;
                            lblEmailError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                            lblEmailError.IsVisible = true;
                        }
                    }

                    // The password is validated independently of the email result, so both labels
                    // can show at the same time.
                    if (string.IsNullOrEmpty(txtPassword.Text))
                    {
                        lblPasswordError.Text = ResourceFile.Required.CreateTraceString(txtPassword.Placeholder);
                        lblPasswordError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                        lblPasswordError.IsVisible = true;
                    }
                    else
                    {
                        if (!Validator.IsValidPassword(txtPassword.Text))
                        {
                            lblPasswordError.Text = ResourceFile.ValidPassword;
                            lblPasswordError.SetLabelProperties(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.TextAlignment.Start);
                            lblPasswordError.IsVisible = true;
                        }
                    }
                }
                else
                {
                    // Offline taps skip validation and show the same toast as the iOS button.
                    await DialogService.ToastAlert(ResourceFile.PlanTripFailure, ResourceFile.TryCatchMessage, ResourceFile.Cancel);
                }
            }
            catch (Exception ex)
            {
                Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Handles the tap event of the ForgotPasswordLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TappedEventArgs"/> instance containing the event data.</param>
        void ForgotPasswordLabel_Tapped(object sender, EventArgs e)
        {
            // The analytics event comes first, then the view model command runs with
            // Default.Forgotpassword as its parameter.
            try
            {
                ViewModelLocator.AnalyticsService.TrackLinkInformation("Forgot Password");
                (BindingContext as LoginViewModel).ForgotPasswordCommand.Execute(Default.Forgotpassword);
            }
            catch (Exception ex)
            {
                Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///  Handles the tap event of the ForgotUserIDLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TappedEventArgs"/> instance containing the event data.</param>
        void ForgotUserIDLabel_Tapped(object sender, EventArgs e)
        {
            try
            {
                // This follows the same pattern as the forgot-password link, but passes
                // Default.Forgotusername to ForgotUserIDCommand.
                ViewModelLocator.AnalyticsService.TrackLinkInformation("Forgot UserID");
                (BindingContext as LoginViewModel).ForgotUserIDCommand.Execute(Default.Forgotusername);
            }
            catch (Exception ex)
            {
                Log.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///  Handles the tap event of the SkipLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TappedEventArgs"/> instance containing the event data.</param>
        void SkipLabel_Tapped(object sender, EventArgs e)
        {
            try
            {
                // This starts removing every popup from the popup stack; the returned task is not
                // awaited, so the tracking and the command below run right away.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                // The overlay itself is passed as the skip command's parameter.
                ViewModelLocator.AnalyticsService.TrackLinkInformation("Skip");
                (BindingContext as LoginViewModel).SkipCommand.Execute(this);
            }
            catch (Exception ex)
            {
                Log.WriteErrorLog(ex);
            }
        }
    }
}
