/*
 * Runs the app once without any account. It opens the eDVIR from the menu, finds unit 101001,
 * copies its last eDVIR, fills in the contact page, certifies and submits it, and then accepts the
 * offered quick registration with a password. The checks are that the contact phone reaches
 * registration formatted and valid, and that the run ends signed in.
 */
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// Quick ("expedited") registration, offered after a logged-out user submits an eDVIR.
    /// </summary>
    [Collection("app")]
    public class ExpeditedRegistrationJobTests
    {
        readonly AppSession app;

        public ExpeditedRegistrationJobTests(AppSession app) => this.app = app;

        [Fact]
        public void ExpeditedRegistration_AfterAnonymousEdvir_TakesContactPhoneAndCreatesAccount()
        {
            // The 2.5-second wait lets the app finish registering before the screen it returns to
            // is checked.
            var output = app.Run("--location 25.76,-80.19",
                "tap btnAgree", "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 101001", "enter searchEntry", "tap btnCopyLasteDVIR",
                "type entryUserFirstName Nina", "type entryUserLastName Reyes", "type entryUserPhoneNumber 3055550188", "type entryUserEmail nina.reyes@zenlefen.test",
                "enter entryUserEmail", "tap btnCertify", "tap lblYesSafe", "tap btnSubmit", "tap btnContinueKioskMode",
                "type txtPassword Nina#2026", "type txtConfirmPassword Nina#2026", "tap btnNext", "wait 2500", "tap nameHamburgerMenu");

            // The contact page's phone is carried over formatted, and registration takes it.
            Assert.DoesNotContain("Please enter a valid 10-digit phone number.", output);
            // The ten digits typed on the contact page, 3055550188, show up formatted as
            // 305-555-0188 on the registration page.
            Assert.Contains("entryUserPhone: \"305-555-0188\"", AppSession.ScreenAfter(output, "tap btnContinueKioskMode"));
            Assert.Contains("== eDVIRVehicleSelection", AppSession.ScreenAfter(output, "wait 2500"));
            // The last menu opened offers Logout, so the new account is signed in.
            Assert.Contains("auLoginOrLogout: Logout", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
        }
    }
}
