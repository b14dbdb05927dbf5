using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// Quick ("expedited") registration (job 5), offered after a logged-out user submits a fuel receipt.
    /// </summary>
    [Collection("app")]
    public class ExpeditedRegistrationJobTests
    {
        readonly AppSession app;

        public ExpeditedRegistrationJobTests(AppSession app) => this.app = app;

        // A fuel receipt rendered by ImageMagick as the picture the camera returns.
        static readonly Lazy<string> Receipt = new Lazy<string>(() =>
        {
            var file = Path.Combine(Path.GetTempPath(), "zenlefen-test-register-receipt.png");
            var text = $"SUNSHINE FUEL STOP\nMIAMI, FL 33126\nDATE: {DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)}\nDIESEL\nGALLONS 50.000\nPRICE/GAL $3.999\nTOTAL $199.95";
            var info = new ProcessStartInfo("convert") { UseShellExecute = false };
            foreach (var argument in new[] { "-size", "600x420", "xc:white", "-font", "DejaVu-Sans-Mono", "-pointsize", "26", "-fill", "black", "-annotate", "+30+50", text, file })
                info.ArgumentList.Add(argument);
            using (var convert = Process.Start(info))
                convert.WaitForExit();
            Assert.True(File.Exists(file), "ImageMagick's convert made no receipt picture");
            return file;
        });

        [Fact]
        public void ExpeditedRegistration_AfterFuelReceipt_CreatesAccount()
        {
            var output = app.Run($"--location 25.76,-80.19 --camera {Receipt.Value}",
                "tap btnAgree", "wait 3000", "tap nameHamburgerMenu", "tap Log Fuel Receipts",
                "type searchEntry 101001", "enter searchEntry", "tap Camera", "wait 2000", "tap SubmitButton", "tap Register Now",
                "type entryUserEmail nina.reyes@zenlefen.test", "type entryUserPhone 3055550142", "type entryUserFirstName Nina",
                "type entryUserLastName Reyes", "type txtPassword Nina#2026", "type txtConfirmPassword Nina#2026", "tap btnNext", "wait 2500",
                "tap nameHamburgerMenu", "tap auLoginOrLogout", "tap Logout", "wait 1000", "tap nameHamburgerMenu", "tap auLoginOrLogout",
                "type auEmailAddress nina.reyes@zenlefen.test", "type auPassword Nina#2026", "tap Submit", "wait 1500", "tap OK", "tap OK", // fuel-rates notice; the driver-without-vehicle scan reads no bar code
                "tap nameHamburgerMenu", "tap auLoginOrLogout");

            Assert.Contains("Register to log fuel receipts", AppSession.ScreenAfter(output, "tap SubmitButton"));
            Assert.Contains("CustomEntry#txtPassword", AppSession.ScreenAfter(output, "tap Register Now"));
            Assert.Contains("== FuelReceipts", AppSession.ScreenAfter(output, "wait 2500"));
            // Registered and logged in; logged out, the new account logs in again.
            var registered = output.Substring(output.IndexOf("> wait 2500"), output.IndexOf("> tap Logout") - output.IndexOf("> wait 2500"));
            Assert.Contains("Are you sure you want to log out?", registered);
            Assert.Contains("Are you sure you want to log out?", AppSession.ScreenAfter(output, "tap auLoginOrLogout"));
        }
    }
}
