/*
 * Tests the help screens, demo mode, the passenger unlock and the demo data. The first four tests
 * drive the app through AppSession with step strings and check the printed screens for opened
 * links, the video player and location lists. The last test bypasses the app and runs the demo
 * database class against a temporary SQLite file. ToContactUs is the shared entry path, and
 * ArmSwitch holds the five taps that precede each mode swipe.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;
using ZenleFen.MockServices;
using ZenleFen.ViewModels;

namespace ZenleFen.Tests
{
    [Collection("app")]
    public class HelpAndModeJobTests
    {
        readonly AppSession app;

        public HelpAndModeJobTests(AppSession app) => this.app = app;

        // From the start to Contact Us through the menu (an alert the home may show is answered).
        static readonly string[] ToContactUs = { "tap btnAgree", "wait 2000", "tap OK", "wait 1000", "tap nameHamburgerMenu", "tap auContactUs" };

        /// <summary>
        /// These five taps on nameAlrarel come right before each "swipe scroll" in the demo test,
        /// and that swipe then asks for an OK.
        /// </summary>
        static readonly string[] ArmSwitch = { "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel", "tap nameAlrarel" };

        [Fact]
        public void ContactSupport_CallEmailFeedbackAndLog_OpensDialerAndMail()
        {
            // The four contact labels are tapped in a row on the same page. Each one's screen
            // shows what the app asked the platform to open.
            var output = app.Run("--location 25.76,-80.19", ToContactUs.Concat(new[]
            {
                "tap lblTechnicalHelpNumber", "tap lblTechnicalHelpEmail", "tap lblReviewEmail", "tap lblSendLogEmail",
            }).ToArray());

            Assert.Contains("open: tel:18005550108", AppSession.ScreenAfter(output, "tap lblTechnicalHelpNumber"));
            Assert.Contains("open: mailto:techhelp@example.com?subject=", AppSession.ScreenAfter(output, "tap lblTechnicalHelpEmail"));
            Assert.Contains("open: mailto:feedback@example.com", AppSession.ScreenAfter(output, "tap lblReviewEmail"));
            var log = AppSession.ScreenAfter(output, "tap lblSendLogEmail");
            // The log is mailed through an Android SEND intent to the help address, with the log
            // file attached as a stream.
            Assert.Contains("open: android.intent.action.SEND android.intent.extra.EMAIL=techhelp@example.com", log);
            Assert.Contains("App Log", log);
            // The \n after Log.log makes the stream path end there, inside a Logging folder.
            Assert.Matches(@"android\.intent\.extra\.STREAM=file://\S+/Logging/Log\.log\n", log);
        }

        [Fact]
        public void HowToVideos_TapThumbnail_PlaysChosenVideo()
        {
            // The second tap names a thumbnail by its image URL on the local media server.
            var output = app.Run("--location 25.76,-80.19", ToContactUs.Concat(new[]
            {
                "tap How-to Videos", "tap http://127.0.0.1:5080/media/352996442-960.png",
            }).ToArray());

            var videos = AppSession.ScreenAfter(output, "tap How-to Videos");
            Assert.Contains("Welcome to ZenleFen", videos);
            Assert.Contains("Scheduling service", videos);
            var player = AppSession.ScreenAfter(output, "tap http://127.0.0.1:5080/media/352996442-960.png");
            Assert.Contains("== MediaPlayer", player);
            // The player loads an mp4 from the same server, with the same numeric name as the
            // tapped thumbnail.
            Assert.Contains("VideoPlayer#xamlPlayer: http://127.0.0.1:5080/media/352996442-540p.mp4", player);
        }

        [Fact]
        public void DemoMode_SwipeDownThenUp_ShowsDemoLocationsThenLiveOnes()
        {
            // The run has two rounds. The switch taps and a swipe down enter demo mode; then
            // Contact Us is reopened, and the taps with a swipe up return to the live app. The
            // waits 2001, 2002 and 1002 match no other step, so ScreenAfter can name each one.
            var output = app.Run("--location 25.76,-80.19", ToContactUs.Concat(ArmSwitch).Concat(new[]
            {
                "swipe scroll down", "tap OK", "wait 2001",
                "tap nameHamburgerMenu", "tap auContactUs",
            }).Concat(ArmSwitch).Concat(new[]
            {
                "swipe scroll up", "tap OK", "wait 2002", "tap OK", "wait 1002",
            }).ToArray());

            Assert.Contains("You have entered into Demo version", AppSession.ScreenAfter(output, "swipe scroll down"));
            var demo = AppSession.ScreenAfter(output, "wait 2001");
            Assert.Contains("== LocationSearch", demo);
            // In demo mode the location list holds the demo branch and not Miami Airport. The live
            // list checked later is the reverse.
            Assert.Contains("ZenleFen Miami North", demo);
            Assert.DoesNotContain("Miami Airport", demo);
            // "tap auContactUs" occurs in ToContactUs and again here, and the demo version label
            // is expected on the second visit.
            Assert.Contains("versionLabel: Demo version", AppSession.ScreenAfter(output, "tap auContactUs"));
            Assert.Contains("You have entered into live app", AppSession.ScreenAfter(output, "swipe scroll up"));
            var live = AppSession.ScreenAfter(output, "wait 1002");
            Assert.Contains("== LocationSearch", live);
            Assert.Contains("Miami Airport", live);
            Assert.DoesNotContain("ZenleFen Miami North", live);
        }

        [Fact]
        public void PassengerUnlock_MovingThenPassenger_SearchesFleet()
        {
            // The location is off at the start (the app asks for it and starts its speed meter);
            // then the phone is switched on at one place and moves 11 km within seconds.
            var output = app.Run("",
                "tap btnAgree", "wait 1000", "tap OK", "location 25.76,-80.19", "wait 2000", "tap OK", "location 25.86,-80.19", "wait 1500",
                "tap nameHamburgerMenu", "tap auViewFleet",
                "type auEmailAddress fleet@zenlefen.test", "type auPassword Fleet#2026", "tap Submit", "wait 2000",
                "tap auEmailAddress", "tap btnPassenger", "type auEmailAddress 101004", "enter auEmailAddress");

            // While the device is moving, tapping the search field shows the schedule page with
            // the passenger button. Tapping that button removes it and lets the unit search run.
            var warned = AppSession.ScreenAfter(output, "tap auEmailAddress");
            Assert.Contains("== ScheduleService", warned);
            Assert.Contains("Button#btnPassenger", warned);
            Assert.DoesNotContain("Button#btnPassenger", AppSession.ScreenAfter(output, "tap btnPassenger"));
            // Searching 101004 lists that unit and leaves 101001 out.
            var found = AppSession.ScreenAfter(output, "enter auEmailAddress");
            Assert.Contains("- 101004", found);
            Assert.DoesNotContain("- 101001", found);
        }

        [Fact]
        public void DemoData_LoadVehicleData_GivesEachDemoUserTheirAppointments()
        {
            var file = Path.GetTempFileName();
            try
            {
                using (var db = new SQLiteConnection(file))
                {
                    // sqliteconnection is a static field shared across the test process, so the
                    // finally sets it back to null even when an assertion fails.
                    ViewModelLocator.sqliteconnection = db;
                    // The temporary file starts empty, so both tables are created before
                    // LoadVehicleData and LoadPendingWorkItems run.
                    db.CreateTable<UserVehicles>();
                    db.CreateTable<PendingWorkItems>();
                    var demo = new DemoScheduleMaintenanceDatabaseMethods();
                    demo.LoadVehicleData();
                    demo.LoadPendingWorkItems();

                    // The expected date is today plus three days in MM/dd/yyyy. A run on the 30th
                    // of a 31-day month therefore expects the 2nd of the next month.
                    var inThreeDays = DateTime.Now.AddDays(3).Date.ToString("MM/dd/yyyy");
                    var user1 = demo.GetVehiclesList(1).data.driver.units.results;
                    var user2 = demo.GetVehiclesList(2).data.driver.units.results;
                    // Users 1 and 2 each get their own unit with that appointment. Single also
                    // fails if the unit number is missing from the list or appears twice.
                    Assert.Equal(inThreeDays, user1.Single(u => u.unitSummary.unitNumber == "395711").unitAppointment.appointmentDate);
                    Assert.Equal(inThreeDays, user2.Single(u => u.unitSummary.unitNumber == "395704").unitAppointment.appointmentDate);
                }
            }
            finally
            {
                ViewModelLocator.sqliteconnection = null;
                // The using block has already closed the connection by this point, so the file can
                // be deleted.
                File.Delete(file);
            }
        }
    }
}
