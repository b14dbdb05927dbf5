/*
 * Builds the login page's view tree in code and binds it to the view model: email and password
 * entries with error labels, a submit control that differs by platform, and three help links. A
 * loading overlay sits on top of the content inside an absolute layout. Resources come from the
 * page first, then from the application.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using MvvmCross;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    [Utils.ExcludeFromCodeCoverage]
    public partial class Login : MvxContentPage<LoginViewModel>
    {
        private ScrollView layout;
        private PageHeader pageHeader;
        private Label lblLoginOrRegister;
        private CustomEntry txtEmail;
        private Label lblEmailError;
        private CustomEntry txtPassword;
        private Label lblPasswordError;
        private Button btnSubmitIOS;
        private BoxView btnSubmitAndroid;
        private StackLayout stackRegister;
        private CustomUnderLineLabel lblRegister;
        private StackLayout stackPassword;
        private CustomUnderLineLabel lblForgotPassword;
        private StackLayout stackUserID;
        private CustomUnderLineLabel lblUserID;

        private void InitializeComponent()
        {
            var header = new Header();
            pageHeader = new PageHeader();

            lblLoginOrRegister = new Label
            {
                AutomationId = "auLoginOrRegister",
                Style = (Style)GetResource("BoldLabelStyle")
            };
            lblLoginOrRegister.SetBinding(Label.TextProperty, new Binding("[LoginAndRegisterText]", source: GetResource("Localized")));

            var lblLoginWithCredentials = new Label
            {
                Margin = (Thickness)GetResource("LoginWithAlrarelTextMargin"),
                Style = (Style)GetResource("CondensedLabelStyle"),
                AutomationId = "auLoginWithYourAlrarelCredentials"
            };
            lblLoginWithCredentials.SetBinding(Label.TextProperty, new Binding("[LoginWithAlrarelText]", source: GetResource("Localized")));

            var stackLoginTitle = new StackLayout
            {
                Padding = (Thickness)GetResource("StackLoginPageMargin"),
                Spacing = (double)GetResource("StackSpacing"),
                Children = { lblLoginOrRegister, lblLoginWithCredentials }
            };

            txtEmail = new CustomEntry
            {
                Margin = (Thickness)GetResource("EmailEntryMargin"),
                PlaceholderColor = (Color)GetResource("AppLevelDarkGrayBarColor"),
                Style = (Style)GetResource("EntryStyle"),
                AutomationId = "auEmailAddress"
            };
            txtEmail.SetBinding(Entry.TextProperty, "Model.TxtEmail");
            txtEmail.SetBinding(CustomEntry.BorderColorsProperty, "Model.EmailEntryBordercolor");
            txtEmail.SetBinding(Entry.PlaceholderProperty, new Binding("[LoginPageEmailText]", source: GetResource("Localized")));

            lblEmailError = new Label
            {
                AutomationId = "auEmailAddressErrorMsg",
                Style = (Style)GetResource("ErrorLabel")
            };
            lblEmailError.SetBinding(VisualElement.IsVisibleProperty, "Model.IsEmailVisible");
            lblEmailError.SetBinding(Label.TextProperty, "Model.LblEmailError");

            txtPassword = new CustomEntry
            {
                AutomationId = "auPassword",
                Margin = (Thickness)GetResource("PasswordEntryMargin"),
                PlaceholderColor = (Color)GetResource("AppLevelDarkGrayBarColor"),
                IsPassword = true,
                Style = (Style)GetResource("EntryStyle")
            };
            txtPassword.SetBinding(Entry.TextProperty, "Model.TxtPassword");
            txtPassword.SetBinding(CustomEntry.BorderColorsProperty, "Model.PasswordEntryBordercolor");
            txtPassword.SetBinding(Entry.PlaceholderProperty, new Binding("[LoginPagePasswordText]", source: GetResource("Localized")));

            lblPasswordError = new Label
            {
                Style = (Style)GetResource("ErrorLabel"),
                AutomationId = "auPasswordErrorMsg"
            };
            lblPasswordError.SetBinding(VisualElement.IsVisibleProperty, "Model.IsPasswordVisible");
            lblPasswordError.SetBinding(Label.TextProperty, "Model.LblPasswordError");

            btnSubmitIOS = new Button
            {
                AutomationId = "auSubmitIOS",
                Style = (Style)GetResource("IOSButtonStyle")
            };
            btnSubmitIOS.SetBinding(Button.TextProperty, new Binding("[Submit]", source: GetResource("Localized")));
            btnSubmitIOS.SetBinding(Button.CommandProperty, "SubmitCommand");

            btnSubmitAndroid = new BoxView
            {
                Margin = (Thickness)GetResource("EmailEntryMargin"),
                AutomationId = "auSubmitAndroid",
                Style = (Style)GetResource("AndroidBoxViewLabelStyle")
            };
            AutomationProperties.SetName(btnSubmitAndroid, "auSubmitAndroid");
            AbsoluteLayout.SetLayoutBounds(btnSubmitAndroid, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(btnSubmitAndroid, AbsoluteLayoutFlags.All);
            btnSubmitAndroid.GestureRecognizers.Add(CreateTapGesture("SubmitCommand"));

            var lblSubmitAndroid = new Label
            {
                Margin = (Thickness)GetResource("ButtonLabelMargin"),
                Style = (Style)GetResource("AndroidButtonLabelStyle")
            };
            lblSubmitAndroid.SetBinding(Label.TextProperty, new Binding("[Submit]", source: GetResource("Localized")));
            AbsoluteLayout.SetLayoutBounds(lblSubmitAndroid, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lblSubmitAndroid, AbsoluteLayoutFlags.All);
            lblSubmitAndroid.GestureRecognizers.Add(CreateTapGesture("SubmitCommand"));

            var submitAndroidLayout = new AbsoluteLayout();
            submitAndroidLayout.Children.Add(btnSubmitAndroid);
            submitAndroidLayout.Children.Add(lblSubmitAndroid);

            var submitButton = new OnPlatform<View>
            {
                iOS = btnSubmitIOS,
                Android = submitAndroidLayout
            };

            stackRegister = new StackLayout
            {
                Style = (Style)GetResource("RegistrationLinkStackStyle")
            };
            stackRegister.SetBinding(VisualElement.IsEnabledProperty, "Model.IsEnabled");
            stackRegister.SetBinding(VisualElement.IsVisibleProperty, "IsLoginAssistanceVisible");
            stackRegister.GestureRecognizers.Add(CreateTapGesture("RegisterCommand"));

            var imgAddIcon = new Image
            {
                Source = "add_icon.png",
                AutomationId = "auAddIcon",
                Style = (Style)GetResource("QuestionMarkAndAddIconImageStyle")
            };

            lblRegister = new CustomUnderLineLabel
            {
                AutomationId = "auCreateANewAlrarelAccount",
                Style = (Style)GetResource("LinkLabel")
            };
            lblRegister.SetBinding(Label.TextProperty, new Binding("[LoginPageAlrarelAccountText]", source: GetResource("Localized")));
            var registerTap = CreateTapGesture("RegisterCommand");
            registerTap.NumberOfTapsRequired = 1;
            lblRegister.GestureRecognizers.Add(registerTap);

            stackRegister.Children.Add(imgAddIcon);
            stackRegister.Children.Add(lblRegister);

            stackPassword = new StackLayout
            {
                Style = (Style)GetResource("ForgetPasswordLinkStackStyle")
            };
            stackPassword.SetBinding(VisualElement.IsVisibleProperty, "IsLoginAssistanceVisible");
            stackPassword.GestureRecognizers.Add(CreateTapGesture("ForgotPasswordCommand"));

            var imgPasswordQuestion = new Image
            {
                Source = "question.png",
                AutomationId = "auQuestion",
                Style = (Style)GetResource("QuestionMarkAndAddIconImageStyle")
            };

            lblForgotPassword = new CustomUnderLineLabel
            {
                AutomationId = "auForgotPassword",
                Style = (Style)GetResource("LinkLabel")
            };
            lblForgotPassword.SetBinding(Label.TextProperty, new Binding("[LoginPageForgotPasswordText]", source: GetResource("Localized")));
            var forgotPasswordTap = CreateTapGesture("ForgotPasswordCommand");
            forgotPasswordTap.NumberOfTapsRequired = 1;
            lblForgotPassword.GestureRecognizers.Add(forgotPasswordTap);

            stackPassword.Children.Add(imgPasswordQuestion);
            stackPassword.Children.Add(lblForgotPassword);

            stackUserID = new StackLayout
            {
                Style = (Style)GetResource("ForgetPasswordLinkStackStyle")
            };
            stackUserID.SetBinding(VisualElement.IsVisibleProperty, "IsLoginAssistanceVisible");
            stackUserID.GestureRecognizers.Add(CreateTapGesture("ForgotUserIDCommand"));

            var imgUserIDQuestion = new Image
            {
                Source = "question.png",
                AutomationId = "auQuestion",
                Style = (Style)GetResource("QuestionMarkAndAddIconImageStyle")
            };

            lblUserID = new CustomUnderLineLabel
            {
                AutomationId = "auForgotUserID",
                Style = (Style)GetResource("LinkLabel")
            };
            lblUserID.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
            lblUserID.SetBinding(Label.TextProperty, new Binding("[LoginPageForgotUserIDText]", source: GetResource("Localized")));
            var forgotUserIDTap = CreateTapGesture("ForgotUserIDCommand");
            forgotUserIDTap.NumberOfTapsRequired = 1;
            lblUserID.GestureRecognizers.Add(forgotUserIDTap);

            stackUserID.Children.Add(imgUserIDQuestion);
            stackUserID.Children.Add(lblUserID);

            var stackContent = new StackLayout
            {
                Spacing = (double)GetResource("StackSpacing")
            };
            stackContent.Children.Add(stackLoginTitle);
            stackContent.Children.Add(txtEmail);
            stackContent.Children.Add(lblEmailError);
            stackContent.Children.Add(txtPassword);
            stackContent.Children.Add(lblPasswordError);
            stackContent.Children.Add(submitButton);
            stackContent.Children.Add(stackRegister);
            stackContent.Children.Add(stackPassword);
            stackContent.Children.Add(stackUserID);

            var stackPageHeader = new StackLayout
            {
                Spacing = (double)GetResource("StackSpacing"),
                Children = { pageHeader, stackContent }
            };

            var stackPage = new StackLayout
            {
                Spacing = (double)GetResource("StackSpacing"),
                Children = { header, stackPageHeader }
            };
            AbsoluteLayout.SetLayoutBounds(stackPage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackPage, AbsoluteLayoutFlags.All);

            var pageLoading = new PageLoading();
            pageLoading.SetBinding(VisualElement.IsVisibleProperty, "Model.IsBusy");

            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(stackPage);
            absoluteLayout.Children.Add(pageLoading);

            layout = new ScrollView
            {
                BackgroundColor = Color.FromHex("#F3F3F3"),
                Content = absoluteLayout
            };

            Content = layout;
        }

        /// <summary>
        /// Returns the page-level resource when present, otherwise the application-level one; a key
        /// found in neither gives null.
        /// </summary>
        private object GetResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }

            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Binds the recognizer's command to a path on the page's binding context, so a tap runs
        /// the view-model command at that path.
        /// </summary>
        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        protected override void OnLayoutChanged()
        {
            // For example, a screen width of 375 with WidthRequest at its default of -1 gives 375
            // - (-1) - 2 = 374.
            lblLoginOrRegister.WidthRequest = Mvx.IoCProvider.Resolve<App>().AppUserInterface.ScreenWidth - stackRegister.WidthRequest - 2;
            base.OnLayoutChanged();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Acts only when the size differs from the scroll view's current size.
                if (width != layout.Width || height != layout.Height)
                {
                    if (width > height)
                    {
                        layout.BackgroundColor = (Color)Resources["ContentPageColor"];
                    }
                    else
                    {
                        layout.BackgroundColor = (Color)Resources["ContentPageColor"];
                    }
                }
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
