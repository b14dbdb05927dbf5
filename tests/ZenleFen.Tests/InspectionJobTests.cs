using Xunit;

namespace ZenleFen.Tests
{
    [Collection("app")]
    public class InspectionJobTests
    {
        const string Miami = "--location 25.76,-80.19";
        const string AtMedley = "--location 25.868,-80.385";
        readonly AppSession app;

        public InspectionJobTests(AppSession app) => this.app = app;

        static readonly string[] Start = { "tap btnAgree" };
        static readonly string[] LoginFleet = { "tap nameHamburgerMenu", "tap auLoginOrLogout", "type auEmailAddress fleet@zenlefen.test", "type auPassword Fleet#2026", "tap auSubmitAndroid" };
        static readonly string[] KioskAtMedley = { "tap nameHamburgerMenu", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "type prompt Alrarel@0101", "tap OK" };

        // A vehicle's eDVIR history (Vehicle Info, eDVIR tab), then the newest report of that type.
        static string[] Report(string unit, string type) => new[] { "tap nameHamburgerMenu", "tap auViewFleet", $"tap {unit}/auVehicleInfo", "tap eDVIRIcon", $"tap {type}" };

        static string[] Lines(params string[][] parts) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(parts, p => p));

        [Fact]
        public void SubmitEdvir_PostTripWithDefect_ComesBackAsOpenWork()
        {
            var output = app.Run(Miami, Lines(Start, new[]
            {
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 202001", "enter searchEntry",
                "tap auPostTrip", "tap lblNoAttached", "type entryTripMileage 91000", "enter entryTripMileage", "tap lblNoPM", "tap btnNext",
                "tap btnContinueFrontEngine", "tap btnContinueCoupling", "tap Wipers", "tap Wipers/Left", "pick auComplaintPicker Streaking", "type auDefectEntry smears glass", "tap auSubmitAndroidText", "tap btnContinueInCab",
                "type entryUserFirstName Pat", "type entryUserLastName Post", "type entryUserEmail pat@zenlefen.test", "enter entryUserEmail", "tap btnCertify",
                "tap lblNoSafe", "tap btnSubmit", "tap btnContinue",
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 202001", "enter searchEntry",
            }));

            Assert.Contains("Post-Trip Inspection", AppSession.ScreenAfter(output, "tap btnContinueFrontEngine"));
            Assert.Contains("You've identified the following 1 defects", AppSession.ScreenAfter(output, "tap lblNoSafe"));
            Assert.Contains("Thank You!", AppSession.ScreenAfter(output, "tap btnSubmit"));
            var again = AppSession.ScreenAfter(output, "enter searchEntry");
            Assert.Contains("== eDVIRKioskAction", again);
            Assert.Contains("Wipers | smears glass", again);
        }

        [Fact]
        public void CheckIn_DeepLinkAtShop_ChecksInAndReportComesBack()
        {
            var output = app.Run(AtMedley + " --uri zenlefen://checkin?firstName=Casey&lastName=Check&phone=3055550199&vehicle=101004", Lines(new[]
            {
                "tap btnAgree", "tap No", "home", "resume",
                "tap lblNoAttached", "type entryTripMileage 40400", "enter entryTripMileage", "tap lblNoPM", "tap Still defective", "tap btnNext", "tap No",
                "tap lblYesDriverWaiting", "tap btnCertify", "tap btnSubmit", "tap btnCheckinContinue",
            }, LoginFleet, Report("101004", "kiosk")));

            var details = AppSession.ScreenAfter(output, "resume");
            Assert.Contains("Check-in", details);
            Assert.Contains("101004", details);
            Assert.Contains("ELD malfunction: data transfer", details);
            Assert.Contains("\"Casey\"", AppSession.ScreenAfter(output, "tap lblYesDriverWaiting"));
            Assert.Contains("Your vehicle is checked in.", AppSession.ScreenAfter(output, "tap btnSubmit"));
            var report = AppSession.ScreenAfter(output, "tap kiosk");
            Assert.Contains("Casey Check", report);
            Assert.Contains("40400", report);
            Assert.Contains("Alrarel Miami Medley", report);
        }

        [Fact]
        public void OpenDefects_DeferDefect_StaysOffTheOpenList()
        {
            string[] openWork = { "tap nameHamburgerMenu", "tap auViewFleet", "tap 101002/auVehicleInfo", "tap ServiceIcon", "tap OpenDefectsButton" };
            var output = app.Run(Miami, Lines(Start, LoginFleet, openWork, new[] { "tap auDefer", "tap SAFE", "tap imageDelete" }, openWork));

            var before = AppSession.ScreenAfter(output, "tap auDefer");
            Assert.Contains("Headlights | Inoperative", before);
            var deferred = AppSession.ScreenAfter(output, "tap SAFE");
            Assert.Contains("toast: The defects were updated.", deferred);
            Assert.DoesNotContain("Headlights", deferred);
            var reopened = AppSession.ScreenAfter(output, "tap OpenDefectsButton");
            Assert.Contains("== eDVIRDefects", reopened);
            Assert.DoesNotContain("Headlights", reopened);
        }

        [Fact]
        public void InspectionReport_ViewShareAndPrint_ShowsSharesAndPrintsTheReport()
        {
            var output = app.Run(Miami, Lines(Start, LoginFleet, Report("101001", "pre"), new[]
            {
                "tap lblShareReport", "type txtEmail boss@zenlefen.test", "tap auShareSubmitAndroid", "tap lblPrintReport",
            }));

            var report = AppSession.ScreenAfter(output, "tap pre");
            Assert.Contains("== eDVIRInspectionDetails", report);
            Assert.Contains("Label: 101001", report);
            Assert.Contains("Brakes", report);
            Assert.Contains("Share eDVIR Report", AppSession.ScreenAfter(output, "tap lblShareReport"));
            Assert.Contains("toast: The eDVIR report was shared with boss@zenlefen.test.", AppSession.ScreenAfter(output, "tap auShareSubmitAndroid"));
            Assert.Contains("print: InspectionReport.pdf", AppSession.ScreenAfter(output, "tap lblPrintReport"));
        }

        [Fact]
        public void CopyLastEdvir_SubmitCopy_KeepsTheDefectsAndIsTheLatestReport()
        {
            var output = app.Run(Miami, Lines(Start, new[]
            {
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 101001", "enter searchEntry", "tap btnCopyLasteDVIR",
                "type entryUserFirstName Cory", "type entryUserLastName Copy", "type entryUserEmail cory@zenlefen.test", "enter entryUserEmail", "tap btnCertify",
                "tap lblYesSafe", "tap btnSubmit", "tap btnContinue",
            }, LoginFleet, Report("101001", "pre")));

            var certify = AppSession.ScreenAfter(output, "tap btnCertify");
            Assert.Contains("You've identified the following 1 defects", certify);
            Assert.Contains("Label#Brakes: Brakes", certify);
            Assert.Contains("Thank You!", AppSession.ScreenAfter(output, "tap btnSubmit"));
            var report = AppSession.ScreenAfter(output, "tap pre");
            Assert.Contains("Cory Copy", report);
            Assert.Contains("Brakes", report);
        }

        [Fact]
        public void KioskMode_EnterAndInspectTrailer_DefectComesBackAsOpenWork()
        {
            var output = app.Run(Miami, Lines(Start, KioskAtMedley, new[]
            {
                "tap btnNextIOS", "type searchEntry 101003", "enter searchEntry", "tap lblNoAttached", "tap lblNoPM", "tap btnNext", "wait 1",
                "tap Doors", "tap Doors/Rear", "pick auComplaintPicker Damaged seal", "tap auSubmitAndroidText", "tap btnContinueTrailer",
                "type entryUserFirstName Kim", "type entryUserLastName Shop", "type entryUserEmail kim@zenlefen.test", "enter entryUserEmail",
                "tap lblYesDriverWaiting", "tap btnCertify", "tap btnSubmit", "tap lblKioskHome",
                "tap btnNextIOS", "type searchEntry 101003", "enter searchEntry",
            }));

            Assert.Contains("== eDVIRWelcome", AppSession.ScreenAfter(output, "tap OK"));
            Assert.Contains("[TRAILER]", AppSession.ScreenAfter(output, "wait 1"));
            Assert.DoesNotContain("Is the vehicle safe to operate?", AppSession.ScreenAfter(output, "tap btnCertify"));
            Assert.Contains("lblKioskSuccessHeader: Thank You!", AppSession.ScreenAfter(output, "tap btnSubmit"));
            Assert.Contains("== eDVIRWelcome", AppSession.ScreenAfter(output, "tap lblKioskHome"));
            var again = AppSession.ScreenAfter(output, "enter searchEntry");
            Assert.Contains("Open Work", again);
            Assert.Contains("Doors", again);
        }

        [Fact]
        public void KioskMode_LeaveWithLocationPassword_BackToHomeMap()
        {
            string[] logo = { "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel" };
            var output = app.Run(Miami, Lines(Start, KioskAtMedley, new[] { "tap btnNextIOS" }, logo, new[] { "type prompt fleet", "tap OK", "wait 1", "tap Got It" },
                logo, new[] { "type prompt Alrarel@0101", "tap OK", "tap nameHamburgerMenu" }));

            Assert.Contains("== prompt: Switch to ZenleFen", AppSession.ScreenAfter(output, "type prompt fleet"));
            Assert.Contains("This user ID does not exist.", AppSession.ScreenAfter(output, "wait 1"));
            Assert.Contains("== eDVIRVehicleSelection", AppSession.ScreenAfter(output, "tap Got It"));
            Assert.Contains("== MasterDetailMenuPage", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
            Assert.Contains("auViewFleet", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
        }
    }
}
