/*
 * Runs eDVIR inspection jobs end to end through AppSession: post-trip and pre-trip reports, a
 * deep-link check-in, deferring a defect, scanning a bar code, copying a report, and kiosk mode.
 * Shared step arrays are flattened by Lines into one step list per run. These cover the start, the
 * fleet login, kiosk entry, report lookup and the pre-trip page. The run's options choose a start
 * location, a camera image or a URI. Each test then checks that what a job submitted shows up
 * again in a later search or report in the same run.
 */
using System;
using System.Globalization;
using System.IO;
using StbImageWriteSharp;
using Xunit;
using ZXing;
using ZXing.Common;

namespace ZenleFen.Tests
{
    [Collection("app")]
    public class InspectionJobTests
    {
        /// <summary>
        /// Miami is the start location most tests use. AtMedley is used by the check-in test, whose
        /// report names the Medley branch.
        /// </summary>
        const string Miami = "--location 25.76,-80.19";
        const string AtMedley = "--location 25.868,-80.385";
        readonly AppSession app;

        public InspectionJobTests(AppSession app) => this.app = app;

        static readonly string[] Start = { "tap btnAgree" };
        /// <summary>
        /// Some tests submit their report before this login and only log in afterwards to read it
        /// back.
        /// </summary>
        static readonly string[] LoginFleet = { "tap nameHamburgerMenu", "tap auLoginOrLogout", "type auEmailAddress fleet@zenlefen.test", "type auPassword Fleet#2026", "tap auSubmitAndroid" };
        /// <summary>
        /// Five taps on the menu logo open a prompt. The typed password and OK then enter kiosk
        /// mode, whose welcome page the kiosk test expects after this OK.
        /// </summary>
        static readonly string[] KioskAtMedley = { "tap nameHamburgerMenu", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "tap auMenuAlrarelLogo", "type prompt Alrarel@0101", "tap OK" };

        // A vehicle's eDVIR history (Vehicle Info, eDVIR tab), then the newest report of that type.
        static string[] Report(string unit, string type) => new[] { "tap nameHamburgerMenu", "tap auViewFleet", $"tap {unit}/auVehicleInfo", "tap eDVIRIcon", $"tap {type}" };

        /// <summary>
        /// SelectMany keeps the order of the arrays, so the steps run in the order the parts are
        /// listed.
        /// </summary>
        static string[] Lines(params string[][] parts) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(parts, p => p));

        // The vehicle page of a pre-trip, then its Next.
        static string[] PreTrip(string mileage) => new[] { "tap auPreTrip", $"type entryTripMileage {mileage}", "enter entryTripMileage", "tap lblNoPM", "tap btnNext" };

        // The camera sees a Code 128 bar code of unit 101001.
        static readonly Lazy<string> Unit101001 = new Lazy<string>(() =>
        {
            // The Lazy builds the image only when a test first reads Value, and only once per
            // process. ZXing returns raw pixel data, which the PNG writer below stores.
            var code = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 400, Height = 120, Margin = 10 } }.Write("101001");
            // A GUID in the name keeps separate runs that share the temp folder from writing the
            // same file.
            var file = Path.Combine(Path.GetTempPath(), "zenlefen-unit-" + Guid.NewGuid().ToString("N") + ".png");
            using (var stream = File.Create(file))
                new ImageWriter().WritePng(code.Pixels, code.Width, code.Height, ColorComponents.RedGreenBlueAlpha, stream);
            return file;
        });

        [Fact]
        public void SubmitEdvir_PostTripWithDefect_ComesBackAsOpenWork()
        {
            // Without logging in, the driver searches 202001, runs a post-trip with one wiper
            // defect, fills in their own details and certifies. The driver then searches the unit
            // again.
            var output = app.Run(Miami, Lines(Start, new[]
            {
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 202001", "enter searchEntry",
                "tap auPostTrip", "tap lblNoAttached", "type entryTripMileage 91000", "enter entryTripMileage", "tap lblNoPM", "tap btnNext",
                "tap btnContinueFrontEngine", "tap btnContinueCoupling", "tap Wipers", "tap Wipers/Left", "pick auComplaintPicker Streaking", "type auDefectEntry smears glass", "tap auSubmitAndroidText", "tap btnContinueInCab",
                "type entryUserFirstName Pat", "type entryUserLastName Post", "type entryUserEmail pat@zenlefen.test", "enter entryUserEmail", "tap btnCertify",
                "tap lblNoSafe", "tap btnSubmit", "tap btnContinue",
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 202001", "enter searchEntry",
            }));

            // The inspection pages carry the post-trip title, so the trip type chosen on the
            // vehicle page carries through the sections.
            Assert.Contains("Post-Trip Inspection", AppSession.ScreenAfter(output, "tap btnContinueFrontEngine"));
            // Answering "not safe" shows the summary with the single wiper defect.
            Assert.Contains("You've identified the following 1 defects", AppSession.ScreenAfter(output, "tap lblNoSafe"));
            Assert.Contains("Thank You!", AppSession.ScreenAfter(output, "tap btnSubmit"));
            // "enter searchEntry" occurs twice. The second search shows the unit's action page,
            // where the submitted defect is listed with its note.
            var again = AppSession.ScreenAfter(output, "enter searchEntry");
            Assert.Contains("== eDVIRKioskAction", again);
            Assert.Contains("Wipers | smears glass", again);
        }

        [Fact]
        public void CreateNewEdvir_FrontEngineAndCouplingIssues_LatestReportShowsBoth()
        {
            // The same four-step search of 202002 is used three times: before the first report,
            // before the second, and to open the latest report.
            string[] edvir202002 = { "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 202002", "enter searchEntry" };
            // A clean pre-trip at 48200 comes first. btnCreateneweDVIR then starts a second
            // pre-trip at 48300 with two defects. View All must show the second report, recognised
            // by its mileage.
            var output = app.Run(Miami, Lines(Start, LoginFleet, edvir202002, PreTrip("48200"),
                new[] { "tap btnContinueFrontEngine", "tap btnContinueCoupling", "tap btnContinueInCab", "tap btnCertify", "tap lblYesSafe", "tap btnSubmit", "tap btnContinue" },
                edvir202002, new[] { "tap btnCreateneweDVIR" }, PreTrip("48300"), new[]
            {
                "tap Headlights", "tap Headlights/Left", "pick auComplaintPicker Cracked lens", "tap auSubmitAndroidText", "tap btnContinueFrontEngine",
                "tap Air lines", "tap Air lines/Service", "pick auComplaintPicker Leak", "tap auSubmitAndroidText", "tap btnContinueCoupling", "tap btnContinueInCab",
                "tap btnCertify", "tap lblNoSafe", "tap btnSubmit", "tap btnContinue",
            }, edvir202002, new[] { "tap btnViewAlleDVIR" }));

            // btnNext is tapped once per pre-trip. This reads the second tap, which must reach the
            // inspection page rather than an error.
            var inspection = AppSession.ScreenAfter(output, "tap btnNext");
            Assert.DoesNotContain("Something went wrong", inspection);
            Assert.Contains("== eDVIRInspection", inspection);
            Assert.Contains("You've identified the following 2 defects", AppSession.ScreenAfter(output, "tap lblNoSafe"));
            // The last search shows the action page for 202002 before View All is tapped.
            Assert.Contains("Label#lblVehicleNumber: 202002", AppSession.ScreenAfter(output, "enter searchEntry"));
            var report = AppSession.ScreenAfter(output, "tap btnViewAlleDVIR");
            // 48300 is the second report's mileage, so the report shown is the newer one, with
            // both defects.
            Assert.Contains("Label#lblMileage:  48300", report);
            Assert.Contains("Label#Headlights: Headlights", report);
            Assert.Contains("Cracked lens", report);
            Assert.Contains("Label#Air lines: Air lines", report);
            Assert.Contains("Leak", report);
        }

        [Fact]
        public void CheckIn_DeepLinkAtShopWithPickupDate_ChecksInAndReportComesBack()
        {
            // The driver won't wait: the pickup day is the next day the shop opens (Monday to Saturday). The calendar opens
            // on this month; its "next" arrow shows the next.
            var pickup = DateTime.Today.AddDays(DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 2 : 1);
            // The deep link carries the driver's name, phone and vehicle. A Saturday run adds 2
            // days to skip Sunday; any other day adds 1, so a Sunday run also gets Monday. If that
            // lands in the next month, as from Saturday the 30th, the calendar's next arrow is
            // tapped; otherwise the step is a wait of 1. The date is picked as yyyy-MM-dd.
            var output = app.Run(AtMedley + " --uri zenlefen://checkin?firstName=Casey&lastName=Check&phone=3055550199&vehicle=101004", Lines(new[]
            {
                "tap btnAgree", "tap No", "home", "resume",
                "tap lblNoAttached", "type entryTripMileage 40400", "enter entryTripMileage", "tap lblNoPM", "tap Still defective", "tap btnNext", "tap No",
                "tap lblNoDriverWaiting", pickup.Month == DateTime.Today.Month ? "wait 1" : "tap next", "pick requestedCalendar " + pickup.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "tap RequestedNextButtoniOS",
                "tap btnCertify", "tap btnSubmit", "tap btnCheckinContinue",
            }, LoginFleet, Report("101004", "kiosk")));

            // After resume, the check-in page shows the linked vehicle with an open item on it.
            var details = AppSession.ScreenAfter(output, "resume");
            Assert.Contains("Check-in", details);
            Assert.Contains("101004", details);
            Assert.Contains("ELD malfunction: data transfer", details);
            // RequestedNextButtoniOS leads to the contact page. It is filled with the link's first
            // name and shows the pickup date in MM/dd/yyyy.
            var contact = AppSession.ScreenAfter(output, "tap RequestedNextButtoniOS");
            Assert.DoesNotContain("Something went wrong", contact);
            Assert.Contains("\"Casey\"", contact);
            Assert.Contains("lblPickupDate: " + pickup.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), contact);
            Assert.Contains("Your vehicle is checked in.", AppSession.ScreenAfter(output, "tap btnSubmit"));
            // After the fleet login, the unit's newest kiosk report holds the linked name, the
            // entered mileage and the Medley shop.
            var report = AppSession.ScreenAfter(output, "tap kiosk");
            Assert.Contains("Casey Check", report);
            Assert.Contains("40400", report);
            Assert.Contains("Alrarel Miami Medley", report);
        }

        [Fact]
        public void OpenDefects_DeferDefect_StaysOffTheOpenListAndComesBackUnderDeferred()
        {
            // openWork reaches 101002's open-defects list through Vehicle Info and its service
            // tab. It runs twice, before and after the deferral.
            string[] openWork = { "tap nameHamburgerMenu", "tap auViewFleet", "tap 101002/auVehicleInfo", "tap ServiceIcon", "tap OpenDefectsButton" };
            // Each pick differs from the one before it, so every status screen is a fresh reload.
            string[] statuses = { "pick PickerTotal Deferred", "pick PickerTotal All", "pick PickerTotal Open/Progress" };
            var output = app.Run(Miami, Lines(Start, LoginFleet, openWork, new[] { "tap auDefer", "tap SAFE", "tap imageDelete" }, openWork, statuses));

            // Before the deferral, the page lists the headlight defect as open.
            var before = AppSession.ScreenAfter(output, "tap auDefer");
            Assert.Contains("Headlights | Inoperative", before);
            // After auDefer and SAFE, the defect leaves the open list on the same page.
            var deferred = AppSession.ScreenAfter(output, "tap SAFE");
            Assert.Contains("toast: The defects were updated.", deferred);
            Assert.DoesNotContain("Headlights", deferred);
            // "tap OpenDefectsButton" occurs twice, and the second visit must still lack the
            // deferred headlight.
            var reopened = AppSession.ScreenAfter(output, "tap OpenDefectsButton");
            Assert.Contains("== eDVIRDefects", reopened);
            Assert.DoesNotContain("Headlights", reopened);
            // Each status picked reloads the list with that status.
            Assert.Contains("Headlights | Inoperative | Inoperative | Deferred | DEFER", AppSession.ScreenAfter(output, "pick PickerTotal Deferred"));
            Assert.Contains("Headlights | Inoperative | Inoperative | Deferred | DEFER", AppSession.ScreenAfter(output, "pick PickerTotal All"));
            Assert.DoesNotContain("Headlights", AppSession.ScreenAfter(output, "pick PickerTotal Open/Progress"));
        }

        [Fact]
        public void InspectionReport_ScanVehicleThenViewLatest_ShowsSharesAndPrintsItsReport()
        {
            // The driver opened truck 101002 before, then scans tractor 101001: VIEW LATEST eDVIR on its one action page.
            var output = app.Run(Miami + " --camera " + Unit101001.Value, Lines(Start, LoginFleet, new[]
            {
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 101002", "enter searchEntry", "tap imageDelete", "tap Yes",
                "tap nameHamburgerMenu", "tap aueDVIR", "tap btnScanBarcode", "tap btnViewAlleDVIR",
                "tap lblShareReport", "type txtEmail boss@zenlefen.test", "tap auShareSubmitAndroid", "tap lblPrintReport", "back", "back",
            }));

            // The action page after the scan must name 101001 only, not the unit searched before
            // it.
            var action = AppSession.ScreenAfter(output, "tap btnScanBarcode");
            Assert.Contains("Label#lblVehicleNumber: 101001", action);
            Assert.DoesNotContain("101002", action);
            // Two back steps end the run, and the second returns to the vehicle selection page.
            Assert.Contains("== eDVIRVehicleSelection", AppSession.ScreenAfter(output, "back"));
            // VIEW LATEST opens the details of 101001's newest report, which lists a Brakes item.
            var report = AppSession.ScreenAfter(output, "tap btnViewAlleDVIR");
            Assert.Contains("== eDVIRInspectionDetails", report);
            Assert.Contains("Label: 101001", report);
            Assert.Contains("Brakes", report);
            Assert.Contains("Share eDVIR Report", AppSession.ScreenAfter(output, "tap lblShareReport"));
            // Sharing ends with a toast naming the recipient, and printing produces
            // InspectionReport.pdf.
            Assert.Contains("toast: The eDVIR report was shared with boss@zenlefen.test.", AppSession.ScreenAfter(output, "tap auShareSubmitAndroid"));
            Assert.Contains("print: InspectionReport.pdf", AppSession.ScreenAfter(output, "tap lblPrintReport"));
        }

        [Fact]
        public void CopyLastEdvir_SubmitCopy_KeepsTheDefectsAndIsTheLatestReport()
        {
            // Before logging in, the driver copies 101001's last eDVIR and fills in only the
            // certify details. The run then logs in and opens the newest report.
            var output = app.Run(Miami, Lines(Start, new[]
            {
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 101001", "enter searchEntry", "tap btnCopyLasteDVIR",
                "type entryUserFirstName Cory", "type entryUserLastName Copy", "type entryUserEmail cory@zenlefen.test", "enter entryUserEmail", "tap btnCertify",
                "tap lblYesSafe", "tap btnSubmit", "tap btnContinue",
            }, LoginFleet, new[] { "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 101001", "enter searchEntry", "tap btnViewAlleDVIR" }));

            // The certify screen carries the copied Brakes defect, with no inspection step in
            // between.
            var certify = AppSession.ScreenAfter(output, "tap btnCertify");
            Assert.Contains("You've identified the following 1 defects", certify);
            Assert.Contains("Label#Brakes: Brakes", certify);
            Assert.Contains("Thank You!", AppSession.ScreenAfter(output, "tap btnSubmit"));
            // The newest report has the copying driver's name and still lists Brakes, so the copy
            // became the latest report.
            var report = AppSession.ScreenAfter(output, "tap btnViewAlleDVIR");
            Assert.Contains("Cory Copy", report);
            Assert.Contains("Brakes", report);
        }

        [Fact]
        public void KioskMode_EnterAndInspectTrailer_DefectComesBackAsOpenWork()
        {
            // After entering kiosk mode, btnNextIOS starts an inspection of 101003 with one
            // rear-door defect and a waiting driver. lblKioskHome returns to the welcome page, and
            // a second search reads the unit's open work.
            var output = app.Run(Miami, Lines(Start, KioskAtMedley, new[]
            {
                "tap btnNextIOS", "type searchEntry 101003", "enter searchEntry", "tap lblNoAttached", "tap lblNoPM", "tap btnNext", "wait 1",
                "tap Doors", "tap Doors/Rear", "pick auComplaintPicker Damaged seal", "tap auSubmitAndroidText", "tap btnContinueTrailer",
                "type entryUserFirstName Kim", "type entryUserLastName Shop", "type entryUserEmail kim@zenlefen.test", "enter entryUserEmail",
                "tap lblYesDriverWaiting", "tap btnCertify", "tap btnSubmit", "tap lblKioskHome",
                "tap btnNextIOS", "type searchEntry 101003", "enter searchEntry",
            }));

            Assert.Contains("== eDVIRWelcome", AppSession.ScreenAfter(output, "tap OK"));
            // The screen after Next and the short wait shows 101003 marked as a trailer.
            Assert.Contains("[TRAILER]", AppSession.ScreenAfter(output, "wait 1"));
            // The certify screen in this kiosk trailer run does not ask whether the vehicle is
            // safe, and the steps never answer that question.
            Assert.DoesNotContain("Is the vehicle safe to operate?", AppSession.ScreenAfter(output, "tap btnCertify"));
            Assert.Contains("lblKioskSuccessHeader: Thank You!", AppSession.ScreenAfter(output, "tap btnSubmit"));
            Assert.Contains("== eDVIRWelcome", AppSession.ScreenAfter(output, "tap lblKioskHome"));
            // The second search of 101003 shows Open Work with the door defect just submitted.
            var again = AppSession.ScreenAfter(output, "enter searchEntry");
            Assert.Contains("Open Work", again);
            Assert.Contains("Doors", again);
        }

        [Fact]
        public void KioskMode_LeaveWithLocationPassword_BackToHomeMap()
        {
            // Five taps on nameAlrarel from the kiosk's vehicle selection page open a prompt.
            string[] logo = { "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel" };
            // First an unknown ID, "fleet", is rejected, and Got It dismisses the error. Then the
            // kiosk password leaves kiosk mode, and the menu is opened.
            var output = app.Run(Miami, Lines(Start, KioskAtMedley, new[] { "tap btnNextIOS" }, logo, new[] { "type prompt fleet", "tap OK", "wait 1", "tap Got It" },
                logo, new[] { "type prompt Alrarel@0101", "tap OK", "tap nameHamburgerMenu" }));

            // The prompt opened by the taps is titled as a switch back to the main app.
            Assert.Contains("== prompt: Switch to ZenleFen", AppSession.ScreenAfter(output, "type prompt fleet"));
            // The rejection message appears after the wait, and Got It then returns to vehicle
            // selection, still in kiosk mode.
            Assert.Contains("This user ID does not exist.", AppSession.ScreenAfter(output, "wait 1"));
            Assert.Contains("== eDVIRVehicleSelection", AppSession.ScreenAfter(output, "tap Got It"));
            // Both checks read the same final screen: the app's own menu page, with the fleet
            // entry, after the kiosk is left.
            Assert.Contains("== MasterDetailMenuPage", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
            Assert.Contains("auViewFleet", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
        }
    }
}
