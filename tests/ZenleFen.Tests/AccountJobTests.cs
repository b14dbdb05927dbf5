using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using StbImageWriteSharp;
using Xunit;
using ZXing;
using ZXing.Common;

namespace ZenleFen.Tests
{
    /// <summary>The account and access jobs, run from the start on the Android host.</summary>
    [Collection("app")]
    public class AccountJobTests
    {
        /// <summary>
        /// Host option that puts the device at this latitude and longitude; the camera tests append
        /// their own option to it.
        /// </summary>
        const string Home = "--location 25.76,-80.19";
        /// <summary>
        /// A fresh install opens on the terms page, so every script first agrees to the terms and
        /// then waits before the test's own lines.
        /// </summary>
        static readonly string[] Start = { "tap btnAgree", "wait 2000" };
        readonly AppSession app;

        public AccountJobTests(AppSession app) => this.app = app;

        /// <summary>
        /// Flattens strings and string arrays, in order, into one script: Lines(Start, "tap x")
        /// gives { "tap btnAgree", "wait 2000", "tap x" }. Any part that is neither a string nor a
        /// string array fails the cast and throws InvalidCastException.
        /// </summary>
        static string[] Lines(params object[] parts) =>
            parts.SelectMany(p => p is string[] many ? many : new[] { (string)p }).ToArray();

        // A signed-in user without a lessee gets the home map's matching-rates notice once a day ("OK" closes it).
        static string[] Login(string user, string password) =>
            new[] { "tap nameHamburgerMenu", "tap auLoginOrLogout", "type auEmailAddress " + user, "type auPassword " + password, "tap Submit", "tap OK" };

        /// <summary>
        /// The last tap answers the log-out confirmation that the Logout test checks.
        /// </summary>
        static readonly string[] Logout = { "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap Logout" };

        // A new driver (no lessee) registered through the three steps and back on the home map, logged in.
        static string[] Register(string email, string password) => new[]
        {
            "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap auCreateANewAlrarelAccount",
            "type entryUserEmail " + email, "type entryUserPhone 3055550123", "type entryUserFirstName Nora", "type entryUserLastName Diaz",
            "tap btnNext", "tap auDriverRole", "tap lblNo", "tap btnSubmit",
            "type txtPassword " + password, "type txtConfirmPassword " + password, "tap btnNext", "tap OK", "tap btnContinue",
        };

        /// <summary>
        /// Eight hex digits of a GUID keep each registered address unused, since the shared server
        /// holds every account made by earlier runs.
        /// </summary>
        static string NewEmail() => "nora" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@diazhauling.com";

        [Fact]
        public void Terms_ReadAgainFromMenu_ShowsTermsAndClosesToHome()
        {
            // The menu's terms item must show the terms without an agree button, and closing them
            // must return to the home map.
            var output = app.Run(Home, Lines(Start, "tap nameHamburgerMenu", "tap auTandC", "tap imageDelete"));

            // ScreenAfter takes the text from the last echo of the line up to the next echoed
            // input.
            var terms = AppSession.ScreenAfter(output, "tap auTandC");
            Assert.Contains("== AgreeTerms", terms);
            Assert.Contains("TermsOfUseContentWebView", terms);
            Assert.DoesNotContain("btnAgree", terms);
            Assert.Contains("== LocationSearch", AppSession.ScreenAfter(output, "tap imageDelete"));
        }

        [Fact]
        public void Login_PhoneAndPassword_MenuOffersProfileAndLogout()
        {
            // The phone number as the user ID (the other tests log in by e-mail).
            var output = app.Run(Home, Lines(Start, Login("3055550101", "Fleet#2026"), "tap nameHamburgerMenu"));

            // The script taps nameHamburgerMenu both during Login and at the end; ScreenAfter
            // takes the last echo, which is the menu opened after signing in.
            var menu = AppSession.ScreenAfter(output, "tap nameHamburgerMenu");
            Assert.Contains("auManageProfile: My Profile", menu);
            Assert.Contains("auLoginOrLogout: Logout", menu);
        }

        [Fact]
        public void Logout_Confirmed_MenuOffersLoginAgain()
        {
            var output = app.Run(Home, Lines(Start, Login("fleet@zenlefen.test", "Fleet#2026"), "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap Logout"));

            // auLoginOrLogout is also tapped inside Login, but its last echo is the one that opens
            // the log-out confirmation.
            Assert.Contains("Are you sure you want to log out?", AppSession.ScreenAfter(output, "tap auLoginOrLogout"));
            var home = AppSession.ScreenAfter(output, "tap Logout");
            Assert.Contains("== LocationSearch", home);
            Assert.Contains("Log In to See Fuel Prices", home);
        }

        [Fact]
        public void Register_ThreeSteps_NewAccountLogsIn()
        {
            var email = NewEmail();
            // The password is reused to sign in after logging out. "tap Cancel" dismisses the scan
            // offer that the wait lets appear, before the menu is opened.
            var output = app.Run(Home, Lines(Start, Register(email, "Nora#Diaz77"), Logout, Login(email, "Nora#Diaz77"), "wait 2000", "tap Cancel", "tap nameHamburgerMenu"));

            // These lines occur only once in Register, so each screen is the registration step
            // that follows them.
            Assert.Contains("Registration Step 2 of 3", AppSession.ScreenAfter(output, "tap auDriverRole"));
            Assert.Contains("Registration Step 3 of 3", AppSession.ScreenAfter(output, "tap btnSubmit"));
            // Searched in the whole output, because the congratulations page is not tied to one
            // input line here.
            Assert.Contains("Congratulations!", output);
            // A driver with no lessee who logs in is offered the vehicle scan, once the login has stored the profile.
            Assert.Contains("Button: Scan Now", AppSession.ScreenAfter(output, "wait 2000"));
            var menu = AppSession.ScreenAfter(output, "tap nameHamburgerMenu");
            Assert.Contains("auManageProfile: My Profile", menu);
            Assert.Contains("auLoginOrLogout: Logout", menu);
        }

        [Fact]
        public void ResetPassword_PhoneUserId_ShowsBackToLogin()
        {
            // The phone number is the user ID here, and the confirmation page must echo it back
            // unchanged.
            var output = app.Run(Home, Lines(Start, "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap auForgotPassword", "type entryUserEmail 3055550101", "tap btnSubmitIOS"));

            var page = AppSession.ScreenAfter(output, "tap btnSubmitIOS");
            Assert.Contains("== BackToLoginAfterReset", page);
            Assert.Contains("headerLabel: Reset Password", page);
            Assert.Contains("lblUserEmail: 3055550101", page);
        }

        // The seeded accounts' addresses end in .test: a four-letter top-level domain is a valid user ID on both pages.
        [Fact]
        public void ResetPasswordAndForgotUserId_FourLetterTopLevelDomain_ShowBackToLogin()
        {
            // Two separate runs, each a fresh install: one for the password reset and one for the
            // user ID reminder.
            var reset = app.Run(Home, Lines(Start, "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap auForgotPassword", "type entryUserEmail driver@zenlefen.test", "tap btnSubmitIOS"));
            var reminder = app.Run(Home, Lines(Start, "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap auForgotUserID", "type entryUserEmail driver@zenlefen.test", "tap btnSubmit"));

            Assert.Contains("== BackToLoginAfterReset", AppSession.ScreenAfter(reset, "tap btnSubmitIOS"));
            Assert.Contains("== BackToLoginAfterReset", AppSession.ScreenAfter(reminder, "tap btnSubmit"));
        }

        [Fact]
        public void ForgotUserId_RegisteredEmail_ShowsBackToLogin()
        {
            var email = NewEmail();
            var output = app.Run(Home, Lines(Start, Register(email, "Nora#Diaz77"), Logout,
                "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap auForgotUserID", "type entryUserEmail " + email, "tap btnSubmit"));

            var page = AppSession.ScreenAfter(output, "tap btnSubmit");
            Assert.Contains("== BackToLoginAfterReset", page);
            Assert.Contains("headerLabel: Forgot User ID", page);
            Assert.Contains("lblUserEmail: " + email, page);
        }

        [Fact]
        public void Profile_EditRolesLesseeAndBusiness_ComeBackWhenReopened()
        {
            // Roles and lessees are edited on registration step two, opened from the profile.
            var output = app.Run(Home, Lines(Start, Register(NewEmail(), "Nora#Diaz77"), "tap nameHamburgerMenu", "tap auManageProfile",
                "tap lblEditRoles", "tap auFleetRole", "tap lblYes", "type txtNumber 10012345", "enter txtNumber", "tap btnSubmit",
                "type entryUserBusiness Diaz Logistics", "tap btnUpdate", "tap nameHamburgerMenu", "tap auManageProfile"));

            // The last auManageProfile echo is the reopened profile, so these values come from
            // what was saved, not from the form that was just edited.
            var profile = AppSession.ScreenAfter(output, "tap auManageProfile");
            Assert.Contains("== ManageProfile", profile);
            Assert.Contains("entryUserFirstName: \"Nora\"", profile);
            Assert.Contains("entryUserBusiness: \"Diaz Logistics\"", profile);
            // Driver comes from registration; the second role is the one added here.
            Assert.Contains("lblRoles: Driver, Manager", profile);
            Assert.Contains("lblLesseeAndAccountNumbers: 10012345", profile);
        }

        [Fact]
        public void ChangePassword_NewPassword_LogsInWithIt()
        {
            var email = NewEmail();
            // The new password is set from the profile, then the user logs out and signs in with
            // it. The final menu shows Logout only if that sign-in succeeded.
            var output = app.Run(Home, Lines(Start, Register(email, "Nora#Diaz77"), "tap nameHamburgerMenu", "tap auManageProfile", "tap lblChangePassword",
                "type txtPassword Nora#Diaz88", "type txtConfirmPassword Nora#Diaz88", "tap btnNextAndroid", Logout, Login(email, "Nora#Diaz88"), "wait 2000", "tap Cancel", "tap nameHamburgerMenu"));

            Assert.Contains("== ChangePassword", AppSession.ScreenAfter(output, "tap lblChangePassword"));
            Assert.Contains("== ManageProfile", AppSession.ScreenAfter(output, "tap btnNextAndroid"));
            Assert.Contains("auLoginOrLogout: Logout", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
        }

        [Fact]
        public void RoleSelection_CustomerFirstLogin_SavesRolesBackOnTheLocationAndNextLoginGoesHome()
        {
            // A customer account without the app's entitlement confirms its roles on its first login only: a skip
            // (No) leaves them unsaved; Next saves them and goes back to the location whose details started the login.
            string[] credentials = { "type auEmailAddress casey@zenlefen.test", "type auPassword Casey#2026", "tap Submit" };
            // Left without the "tap OK" that Login ends with. The credentials part is kept
            // separate so the sign-in started from the location details can reuse it.
            string[] login = Lines("tap nameHamburgerMenu", "tap auLoginOrLogout", credentials);
            // First sign-in: the role prompt is closed and skipped with No. The user then logs
            // out, opens a location from the map list and signs in from its details, where the
            // prompt appears again; a role is picked and Next is tapped. Last, the user logs out
            // and signs in once more.
            var output = app.Run(Home, Lines(Start, login, "tap imageDelete", "tap No", Logout,
                "tap $3.899 | Miami Medley", "tap btnAction", credentials, "tap auFleetRole", "tap btnNextIOS", Logout, login, "tap nameHamburgerMenu", "tap auManageProfile"));

            // This is the second role prompt, which still lists the account's lessee number.
            var roles = AppSession.ScreenAfter(output, "tap auFleetRole");
            Assert.Contains("== RoleSelection", roles);
            Assert.Contains("au20054321: 20054321", roles);
            Assert.Contains("== LocationSearch", AppSession.ScreenAfter(output, "tap No"));
            var location = AppSession.ScreenAfter(output, "tap btnNextIOS");
            Assert.Contains("== LocationDetails", location);
            Assert.Contains("auLocationName: Miami Medley", location);
            Assert.Contains("Location Code: 0101", location);
            Assert.Contains("Price per Gallon", location);
            // "tap Submit" occurs three times; its last echo, the third sign-in, must land on the
            // home map with no role prompt, which shows the roles were saved.
            Assert.Contains("== LocationSearch", AppSession.ScreenAfter(output, "tap Submit"));
            Assert.Contains("lblRoles: Manager, Others", AppSession.ScreenAfter(output, "tap auManageProfile"));
        }

        [Fact]
        public void ScanVehicle_DriverCameraSeesUnit_VehicleInFleet()
        {
            // A unique temporary file per run, removed in the finally block even when an assertion
            // fails.
            var picture = Path.Combine(Path.GetTempPath(), "zenlefen-unit-" + Guid.NewGuid().ToString("N") + ".png");
            // A Code 128 barcode of unit 101001, 400 by 120 pixels with a 10-pixel margin, as raw
            // 4-byte pixels.
            var pixels = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 400, Height = 120, Margin = 10 } }.Write("101001");
            // The writer gives BGRA; the PNG takes RGBA.
            for (int i = 0; i < pixels.Pixels.Length; i += 4)
                (pixels.Pixels[i], pixels.Pixels[i + 2]) = (pixels.Pixels[i + 2], pixels.Pixels[i]);
            using (var file = File.Create(picture))
                new ImageWriter().WritePng(pixels.Pixels, pixels.Width, pixels.Height, ColorComponents.RedGreenBlueAlpha, file);
            try
            {
                // The new driver's home map scans the vehicle as it loads; the fleet then lists it.
                var output = app.Run(Home + " --camera " + picture, Lines(Start, Register(NewEmail(), "Nora#Diaz77"), "tap nameHamburgerMenu", "tap auViewFleet"));

                var fleet = AppSession.ScreenAfter(output, "tap auViewFleet");
                Assert.Contains("== ScheduleService", fleet);
                // Only the scanned unit is listed, not 101002.
                Assert.Contains("- 101001", fleet);
                Assert.DoesNotContain("- 101002", fleet);
            }
            finally
            {
                File.Delete(picture);
            }
        }

        [Fact]
        public void ScanVehicle_DriverScansTractor_AsksForTheTrailer()
        {
            // The camera is a pipe: the first look sees tractor 101001, the next a blank page, so the partner prompt stays on screen.
            var camera = Path.Combine(Path.GetTempPath(), "zenlefen-camera-" + Guid.NewGuid().ToString("N"));
            // Makes a named pipe, which needs a Unix host with the mkfifo command.
            Process.Start("mkfifo", camera).WaitForExit();
            var pixels = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 400, Height = 120, Margin = 10 } }.Write("101001");
            // Every byte 255 gives an all-white, opaque picture with no barcode in it.
            var blank = Enumerable.Repeat((byte)255, pixels.Pixels.Length).ToArray();
            // Runs in the background because opening a FIFO for writing blocks until the app opens
            // it for reading, so each picture is written only when the camera looks.
            Task.Run(() =>
            {
                foreach (var picture in new[] { pixels.Pixels, blank })
                {
                    var png = new MemoryStream();
                    new ImageWriter().WritePng(picture, pixels.Width, pixels.Height, ColorComponents.RedGreenBlueAlpha, png);
                    File.WriteAllBytes(camera, png.ToArray());
                    // The app's read closes the pipe before the next picture opens it: a writer that reopens
                    // while that read is still open would join its picture to that read or find the pipe broken.
                    Task.Delay(1000).Wait();
                }
            });
            try
            {
                // The script ends with Register, whose "tap OK" brings up the scan of the tractor.
                var output = app.Run(Home + " --camera " + camera, Lines(Start, Register(NewEmail(), "Nora#Diaz77")));

                // Register taps OK only once, so this is the screen that follows the tractor's
                // scan; the blank second picture leaves the trailer prompt on screen.
                Assert.Contains("BarCodeScanTitle: Scan the barcode of your trailer", AppSession.ScreenAfter(output, "tap OK"));
            }
            finally
            {
                // Removes the pipe's file system entry.
                File.Delete(camera);
            }
        }
    }
}
