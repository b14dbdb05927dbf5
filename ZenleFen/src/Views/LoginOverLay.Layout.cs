/*
 * Builds the login overlay in code. A centered form has entries and error labels bound to Model
 * paths on the binding context, and its texts are bound to the "Localized" resource's indexer. Its
 * submit control differs between iOS and Android, but both raise Submit_Clicked. PageLoading is
 * added last, so it draws above the form while Model.IsBusy is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public partial class LoginOverLay : AbsoluteLayout
    {
        private StackLayout loginOverLayLayout;
        private PageHeader pageHeader;
        private CustomEntry txtEmail;
        private Label lblEmailError;
        private CustomEntry txtPassword;
        private Label lblPasswordError;
        private Button btnSubmitIOS;
        /// <summary>
        /// On Android, both this BoxView and the label laid over it send their taps to
        /// Submit_Clicked.
        /// </summary>
        private BoxView btnSubmitAndroid;
        private StackLayout stackRegister;
        private CustomUnderLineLabel lblRegister;
        private StackLayout stackPassword;
        private CustomUnderLineLabel lblForgotPassword;
        private StackLayout stackUserID;
        private CustomUnderLineLabel lblUserID;
        private CustomUnderLineLabel lblSkip;

        private void InitializeComponent()
        {
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;

            object localized = FindResource<object>("Localized");

            loginOverLayLayout = new StackLayout
            {
                Padding = new Thickness(35, 0, 35, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(loginOverLayLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loginOverLayLayout, AbsoluteLayoutFlags.All);

            var centerLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };

            var contentLayout = new StackLayout
            {
                Spacing = FindResource<double>("StackSpacing"),
                BackgroundColor = FindResource<Color>("AppBackgroundColor")
            };
            var loginViewTapped = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            loginViewTapped.Tapped += LoginviewTapped_Tapped;
            contentLayout.GestureRecognizers.Add(loginViewTapped);

            var headerLayout = new StackLayout { Spacing = FindResource<double>("StackSpacing") };
            pageHeader = new PageHeader();
            headerLayout.Children.Add(pageHeader);

            var formLayout = new StackLayout { Spacing = FindResource<double>("StackSpacing") };

            var benefitsLabel = new CustomLabel
            {
                Style = FindResource<Style>("CondensedLabelStyle"),
                Margin = FindResource<Thickness>("PasswordEntryMargin")
            };
            benefitsLabel.SetBinding(Label.TextProperty, new Binding("[LoginBenefitsMessage]", source: localized));
            formLayout.Children.Add(benefitsLabel);

            txtEmail = new CustomEntry
            {
                Margin = new Thickness(15, 10, 15, 0),
                PlaceholderColor = FindResource<Color>("AppLevelDarkGrayBarColor"),
                Style = FindResource<Style>("EntryStyle"),
                AutomationId = "auEmailAddress"
            };
            txtEmail.SetBinding(Entry.TextProperty, new Binding("Model.TxtEmail", BindingMode.TwoWay));
            txtEmail.SetBinding(CustomEntry.BorderColorsProperty, new Binding("Model.EmailEntryBordercolor"));
            txtEmail.SetBinding(Entry.PlaceholderProperty, new Binding("[LoginPageEmailText]", source: localized));
            formLayout.Children.Add(txtEmail);

            lblEmailError = new Label
            {
                AutomationId = "auEmailAddressErrorMsg",
                Style = FindResource<Style>("ErrorLabel")
            };
            lblEmailError.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.IsEmailVisible"));
            lblEmailError.SetBinding(Label.TextProperty, new Binding("Model.LblEmailError"));
            formLayout.Children.Add(lblEmailError);

            txtPassword = new CustomEntry
            {
                AutomationId = "auPassword",
                Margin = FindResource<Thickness>("PasswordEntryMargin"),
                PlaceholderColor = FindResource<Color>("AppLevelDarkGrayBarColor"),
                IsPassword = true,
                Style = FindResource<Style>("EntryStyle")
            };
            txtPassword.SetBinding(Entry.TextProperty, new Binding("Model.TxtPassword"));
            txtPassword.SetBinding(CustomEntry.BorderColorsProperty, new Binding("Model.PasswordEntryBordercolor"));
            txtPassword.SetValue(CustomEntry.IsCustomPasswordProperty, true);
            txtPassword.SetBinding(Entry.PlaceholderProperty, new Binding("[LoginPagePasswordText]", source: localized));
            formLayout.Children.Add(txtPassword);

            lblPasswordError = new Label
            {
                Style = FindResource<Style>("ErrorLabel"),
                AutomationId = "auPasswordErrorMsg"
            };
            lblPasswordError.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.IsPasswordVisible"));
            lblPasswordError.SetBinding(Label.TextProperty, new Binding("Model.LblPasswordError"));
            formLayout.Children.Add(lblPasswordError);

            btnSubmitIOS = new Button
            {
                AutomationId = "auSubmitIOS",
                Style = FindResource<Style>("IOSButtonStyle")
            };
            btnSubmitIOS.SetBinding(Button.TextProperty, new Binding("[Submit]", source: localized));
            btnSubmitIOS.Clicked += Submit_Clicked;

            var submitAndroidLayout = new AbsoluteLayout();

            btnSubmitAndroid = new BoxView
            {
                Margin = FindResource<Thickness>("EmailEntryMargin"),
                AutomationId = "auSubmitAndroid",
                Style = FindResource<Style>("AndroidBoxViewLabelStyle")
            };
            AbsoluteLayout.SetLayoutBounds(btnSubmitAndroid, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(btnSubmitAndroid, AbsoluteLayoutFlags.All);
            var submitBoxTapped = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            submitBoxTapped.Tapped += Submit_Clicked;
            btnSubmitAndroid.GestureRecognizers.Add(submitBoxTapped);
            submitAndroidLayout.Children.Add(btnSubmitAndroid);

            var submitLabel = new Label
            {
                Margin = FindResource<Thickness>("ButtonLabelMargin"),
                Style = FindResource<Style>("AndroidButtonLabelStyle")
            };
            submitLabel.SetBinding(Label.TextProperty, new Binding("[Submit]", source: localized));
            AbsoluteLayout.SetLayoutBounds(submitLabel, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(submitLabel, AbsoluteLayoutFlags.All);
            var submitLabelTapped = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            submitLabelTapped.Tapped += Submit_Clicked;
            submitLabel.GestureRecognizers.Add(submitLabelTapped);
            submitAndroidLayout.Children.Add(submitLabel);

            if (Device.RuntimePlatform == Device.iOS)
            {
                formLayout.Children.Add(btnSubmitIOS);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                formLayout.Children.Add(submitAndroidLayout);
            }

            stackRegister = new StackLayout { Style = FindResource<Style>("RegistrationLinkStackStyle") };
            stackRegister.SetBinding(VisualElement.IsEnabledProperty, new Binding("Model.IsEnabled"));
            stackRegister.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoginAssistanceVisible"));
            stackRegister.GestureRecognizers.Add(CreateCommandTap("RegisterCommand"));
            stackRegister.Children.Add(CreateLinkIcon("add_icon.png", "auAddIcon"));

            lblRegister = new CustomUnderLineLabel
            {
                AutomationId = "auCreateANewAlrarelAccount",
                Style = FindResource<Style>("LinkLabel")
            };
            lblRegister.SetBinding(Label.TextProperty, new Binding("[LoginPageAlrarelAccountText]", source: localized));
            lblRegister.GestureRecognizers.Add(CreateCommandTap("RegisterCommand", 1));
            stackRegister.Children.Add(lblRegister);
            formLayout.Children.Add(stackRegister);

            stackPassword = new StackLayout { Style = FindResource<Style>("ForgetPasswordLinkStackStyle") };
            stackPassword.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoginAssistanceVisible"));
            stackPassword.GestureRecognizers.Add(CreateCommandTap("ForgotPasswordCommand"));
            stackPassword.Children.Add(CreateLinkIcon("question.png", "auQuestion"));

            lblForgotPassword = new CustomUnderLineLabel
            {
                AutomationId = "auForgotPassword",
                Style = FindResource<Style>("LinkLabel")
            };
            lblForgotPassword.SetBinding(Label.TextProperty, new Binding("[LoginPageForgotPasswordText]", source: localized));
            lblForgotPassword.GestureRecognizers.Add(CreateCommandTap("ForgotPasswordCommand", 1));
            stackPassword.Children.Add(lblForgotPassword);
            formLayout.Children.Add(stackPassword);

            stackUserID = new StackLayout { Style = FindResource<Style>("ForgetPasswordLinkStackStyle") };
            stackUserID.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoginAssistanceVisible"));
            stackUserID.GestureRecognizers.Add(CreateCommandTap("ForgotUserIDCommand"));
            stackUserID.Children.Add(CreateLinkIcon("question.png", "auQuestion"));

            lblUserID = new CustomUnderLineLabel
            {
                AutomationId = "auForgotUserID",
                Style = FindResource<Style>("LinkLabel")
            };
            lblUserID.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
            lblUserID.SetBinding(Label.TextProperty, new Binding("[LoginPageForgotUserIDText]", source: localized));
            lblUserID.GestureRecognizers.Add(CreateCommandTap("ForgotUserIDCommand", 1));
            stackUserID.Children.Add(lblUserID);
            formLayout.Children.Add(stackUserID);

            headerLayout.Children.Add(formLayout);

            var skipLayout = new StackLayout { Padding = new Thickness(20, 10, 20, 20) };

            lblSkip = new CustomUnderLineLabel
            {
                AutomationId = "auSkip",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = FindResource<Color>("AppLevelRedColor"),
                Style = FindResource<Style>("LinkLabel")
            };
            lblSkip.SetValue(CustomUnderLineLabel.ShallUnderLineProperty, true);
            lblSkip.SetBinding(Label.TextProperty, new Binding("SkipText"));
            lblSkip.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1 });
            skipLayout.Children.Add(lblSkip);

            headerLayout.Children.Add(skipLayout);
            contentLayout.Children.Add(headerLayout);
            centerLayout.Children.Add(contentLayout);
            loginOverLayLayout.Children.Add(centerLayout);
            this.Children.Add(loginOverLayLayout);

            var pageLoading = new PageLoading();
            pageLoading.SetBinding(VisualElement.IsVisibleProperty, new Binding("Model.IsBusy"));
            this.Children.Add(pageLoading);
        }

        private Image CreateLinkIcon(string source, string automationId)
        {
            return new Image
            {
                Source = source,
                AutomationId = automationId,
                Style = FindResource<Style>("QuestionMarkAndAddIconImageStyle")
            };
        }

        private static TapGestureRecognizer CreateCommandTap(string commandPath, int? numberOfTaps = null)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
            // Without a count, the recognizer keeps its default of a single tap.
            if (numberOfTaps.HasValue)
            {
                tap.NumberOfTapsRequired = numberOfTaps.Value;
            }
            return tap;
        }

        private static T FindResource<T>(string key)
        {
            // A missing key, or a value of another type, throws here.
            return (T)Application.Current.Resources[key];
        }
    }
}
