/*
 * Drives the app end to end through a fleet manager's jobs. Each test joins shared step arrays
 * (log-in, booking) with its own input lines and runs them once through the shared session as a
 * fresh install. It then uses ScreenAfter to cut single screens out of the combined output and
 * check them. ScreenAfter finds the last echo of an input line, so tests give their waits distinct
 * lengths (wait 2001, 2002, ...) to make each screen findable by its own line. Bookings,
 * cancellations and work requests reach the one backend the collection shares, so a later run sees
 * them.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// The "app" collection hands every test here the same AppSession, and xUnit runs a
    /// collection's tests one at a time, so they never drive that backend at once.
    /// </summary>
    [Collection("app")]
    public class FleetJobTests
    {
        /// <summary>
        /// Host option fixing the device's location; every run in this class passes it.
        /// </summary>
        const string Miami = "--location 25.76,-80.19";
        readonly AppSession app;

        public FleetJobTests(AppSession app) => this.app = app;

        // Terms, home (its alert, if one comes, answered), then menu View Fleet and the login
        // overlay as the fleet manager: the fleet list is on screen afterwards.
        static readonly string[] LogIn =
        {
            "tap btnAgree", "wait 3000", "tap nameHamburgerMenu", "tap auViewFleet", "wait 1000",
            "type auEmailAddress fleet@zenlefen.test", "type auPassword Fleet#2026", "tap Submit", "wait 3000",
        };

        // The same as the second fleet manager, whose truck 202002 is due its PM.
        static readonly string[] LogInFleet2 = LogIn.Select(s => s.Replace("fleet@", "fleet2@")).ToArray();

        /// <summary>
        /// Flattens the step groups in order into one input array, e.g. LogIn's nine lines followed
        /// by the test's own lines.
        /// </summary>
        static string[] Steps(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        /// <summary>
        /// Reads the hour count from the service details' total label; if the label is absent, the
        /// empty group makes int.Parse throw and the test fails.
        /// </summary>
        static int TotalHours(string screen) => int.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"TotalTimeLabel: (\d+) Hours").Groups[1].Value);

        // A day a few days ahead, in the calendar's month (the calendar opens on the current month),
        // and not a Sunday, when the shops are closed.
        static string Day(int ahead)
        {
            // With ahead 2 and today a Friday, the resulting Sunday moves on to Monday, three days
            // ahead.
            var day = DateTime.Today.AddDays(ahead);
            if (day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            // The Sunday shift can itself cross the month's end; either way a day outside the
            // current month falls back to today, e.g. ahead 3 when the month ends in two days.
            if (day.Month != DateTime.Today.Month)
                day = DateTime.Today;
            // Year-first and culture-independent, the form the host's calendar pick command takes.
            return day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Nine steps: open the date and time screen, pick the day and the time, go on with Next,
        /// then tap the date and time button again, and the screen after that last tap is read as
        /// the booking's result; the pickup-calendar test keeps only the first seven.
        /// </summary>
        static string[] Book(string day, string time) => new[]
        {
            "tap SelectDateandTimeButton", "wait 2000", "pick calendar " + day, "wait 1000",
            "pick SelectTimePicker " + time, "tap auNext", "wait 500", "tap SelectDateandTimeButton", "wait 2000",
        };

        [Fact]
        public void Fleet_LogInAndSearch_ListsAndFindsVehicles()
        {
            // After logging in, switches the search to VIN, then types unit 101003 into the search
            // field and presses enter.
            var output = app.Run(Miami, Steps(LogIn, new[] { "pick auVinTypePicker VIN", "wait 1500", "type auEmailAddress 101003", "enter auEmailAddress", "wait 2000" }));

            // "tap Submit" is echoed once, so this is the fleet list straight after logging in.
            var list = AppSession.ScreenAfter(output, "tap Submit");
            Assert.Contains("== ScheduleService", list);
            Assert.Contains("View Fleet", list);
            foreach (var vehicle in new[] { "101001", "101002", "101003", "101004" })
                Assert.Contains("- " + vehicle + " |", list);
            // With the picker on VIN, rows are listed by VIN instead of unit number.
            Assert.Contains("- 1GRAA0621LB001003 |", AppSession.ScreenAfter(output, "wait 1500"));
            var found = AppSession.ScreenAfter(output, "wait 2000");
            Assert.Contains("101003 |", found);
            // Any row of unit 101001 contains this text, so its absence shows the search kept only
            // the matching row.
            Assert.DoesNotContain("1001 |", found);
        }

        [Fact]
        public void VehicleInfo_OpenTabs_ShowsDetailsServiceAndInspectionHistory()
        {
            // Opens the first vehicle's info, then its service tab and its inspection tab.
            var output = app.Run(Miami, Steps(LogIn, new[] { "tap auVehicleInfo", "wait 2000", "tap ServiceIcon", "tap eDVIRIcon", "wait 2000" }));

            var info = AppSession.ScreenAfter(output, "tap auVehicleInfo");
            Assert.Contains("== VehicleInfo", info);
            Assert.Contains("VINLabel: 1FUJHHDR5NLAB1001", info);
            // The backend's next service date is a week from today, compared in month/day/year
            // form.
            Assert.Contains("NextServiceDateLabel: " + DateTime.Today.AddDays(7).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), AppSession.ScreenAfter(output, "tap ServiceIcon"));
            Assert.Contains("| pre | 101001", AppSession.ScreenAfter(output, "wait 2000"));
        }

        [Fact]
        public void Appointment_BookFromEmailLink_ComesBackInTheFleetList()
        {
            var day = Day(2);
            // Logged in, the user opens the PM e-mail's link: the app comes back to the front on it.
            var output = app.Run(Miami + " --uri zenlefen://createappointment/101001/PM101001",
                Steps(LogIn, new[] { "home", "resume", "wait 3000" }, Book(day, "09:00 AM")));
            // A second, separate install logs in again; it can only see the booking through the
            // shared backend.
            var list = app.Run(Miami, LogIn);

            // The link, delivered when the app is resumed, opens the service details of unit
            // 101001's PM request.
            var details = AppSession.ScreenAfter(output, "resume");
            Assert.Contains("== ServiceDetails", details);
            Assert.Contains("PM-A service", details);
            // Book taps this button twice; the last tap, after Next, shows the confirmation.
            Assert.Contains("ConfirmationLabel: Thank You!", AppSession.ScreenAfter(output, "tap SelectDateandTimeButton"));
            // Converts the booked day from the calendar's year-first form to the list's
            // month/day/year form.
            var booked = DateTime.ParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            Assert.Contains("- 101001 | Service Scheduled | " + booked, AppSession.ScreenAfter(list, "tap Submit"));
        }

        [Fact]
        public void Appointment_BackOnThePickupCalendar_ClosesOnlyThatCalendar()
        {
            // A day and its time, then the pickup calendar, and back.
            var output = app.Run(Miami, Steps(LogInFleet2, new[] { "tap 202002", "wait 1000" }, Book(Day(2), "09:00 AM").Take(7).ToArray(), new[] { "tap RequestedDateLabel", "tap imageDelete" }));

            // Book's first seven steps stop after Next, before the final tap; the requested date
            // label opens the pickup calendar and imageDelete leaves it, so the screen must still
            // be the service details without the not-complete warning.
            var back = AppSession.ScreenAfter(output, "tap imageDelete");
            Assert.Contains("== ServiceDetails", back);
            Assert.DoesNotContain("Your service request is not complete.", back);
        }

        [Fact]
        public void Appointment_SearchUnknownPlace_SaysItCouldNotBeFound()
        {
            // Opens unit 202002's details, then the location editor past its notice, and searches
            // a place name that yields no location.
            var output = app.Run(Miami, Steps(LogInFleet2, new[] { "tap 202002", "wait 1000", "tap locationEdit", "tap Got It", "type searchEntry Nowhereville", "enter searchEntry" }));

            var found = AppSession.ScreenAfter(output, "enter searchEntry");
            // The specific not-found message must show, not the generic error text.
            Assert.Contains("We could not find this location.", found);
            Assert.DoesNotContain("Something went wrong", found);
        }

        [Fact]
        public void WorkRequest_AddThenRemove_ComesBackFromTheServer()
        {
            // The row text joins sub-area, position and complaint with dashes and puts the comment
            // in brackets, as picked in the steps below.
            const string request = "Air brakes - Rear - Noise (Squeal when stopping)";
            // Adds the request, leaves and reopens the unit, removes the request with its row's
            // delete control and OK, then leaves and reopens again; each wait after a reopen has
            // its own length so its screen can be found.
            var output = app.Run(Miami, Steps(LogInFleet2, new[]
            {
                "tap 202002", "wait 1001", "tap AddServiceLabel", "wait 2000",
                "pick SelectAreaPicker Brakes", "tap NextToSubAreaButton", "wait 500",
                "pick SelectSubAreaPicker Air brakes", "tap NextToPositionButton", "wait 500",
                "pick SelectPositionPicker Rear", "tap NextToComplaintButton", "wait 500",
                "pick SelectComplaintPicker Noise", "tap NextToCommentsButton",
                "type CommentsEditor Squeal when stopping", "tap AddServiceButton", "wait 2000",
                "tap imageDelete", "wait 1000", "tap 202002", "wait 2001",
                "tap " + request + "/auDeleteWorkItem", "tap OK", "wait 2002", "tap imageDelete", "wait 1000", "tap 202002", "wait 2004",
            }));

            var added = AppSession.ScreenAfter(output, "tap AddServiceButton");
            Assert.Contains(request, added);
            Assert.Contains("- PM-A service |", added);
            // The request's hour is added to what was listed before (the PM service, and any defects an inspection left).
            Assert.Equal(TotalHours(AppSession.ScreenAfter(output, "wait 1001")) + 1, TotalHours(added));
            // Reopening after the add still lists the request, so the server kept it.
            Assert.Contains(request, AppSession.ScreenAfter(output, "wait 2001"));
            Assert.Contains("Are you sure you want to remove this service?", AppSession.ScreenAfter(output, "tap " + request + "/auDeleteWorkItem"));
            // Screen of the last reopen, after the removal; the PM service must survive it.
            var reopened = AppSession.ScreenAfter(output, "wait 2004");
            Assert.Contains("== ServiceDetails", reopened);
            Assert.DoesNotContain(request, reopened);
            Assert.Contains("- PM-A service |", reopened);
        }

        [Fact]
        public void Fleet_AfterEdvirOfOwnTruck_StillOffersGroupsAndService()
        {
            // As the second fleet manager, searches the eDVIR screen for own truck 202001, then
            // goes back to View Fleet.
            var output = app.Run(Miami, Steps(LogInFleet2, new[]
            {
                "tap nameHamburgerMenu", "tap aueDVIR", "type searchEntry 202001", "enter searchEntry", "wait 2000",
                "tap nameHamburgerMenu", "tap auViewFleet", "wait 3001",
            }));

            // The groups entry and the row's schedule and info actions must still be offered after
            // the eDVIR visit.
            var list = AppSession.ScreenAfter(output, "wait 3001");
            Assert.Contains("auMyGroups: My Groups", list);
            Assert.Contains("- 202001 | Schedule Service | Vehicle Info", list);
        }

        [Fact]
        public void Appointment_RescheduleThenCancel_ListShowsEachChange()
        {
            var day = Day(3);
            // Opens unit 101002's appointment, confirms rescheduling, books the new day at 10:00,
            // returns to the list, reopens the unit and cancels with OK.
            var output = app.Run(Miami, Steps(LogIn,
                new[] { "tap 101002", "wait 2000", "tap Reschedule", "tap OK", "wait 2000" },
                Book(day, "10:00 AM"),
                new[] { "tap imageDelete", "wait 2001", "tap 101002", "wait 2002", "tap CancelAppointmentButton", "tap OK", "wait 2003" }));

            Assert.Contains("Do you want to reschedule this appointment?", AppSession.ScreenAfter(output, "tap Reschedule"));
            var moved = DateTime.ParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // Back on the list after booking, the row shows the moved day.
            Assert.Contains("- 101002 | Service Scheduled | " + moved, AppSession.ScreenAfter(output, "wait 2001"));
            Assert.Contains("Upcoming Appointment", AppSession.ScreenAfter(output, "wait 2002"));
            // After cancelling, the app is back on the fleet list, where the unit again offers
            // Schedule Service.
            var cancelled = AppSession.ScreenAfter(output, "wait 2003");
            Assert.Contains("== ScheduleService", cancelled);
            Assert.Contains("- 101002 | Schedule Service |", cancelled);
        }

        [Fact]
        public void Appointment_BookThenCancelDueTruck_StaysPmDue()
        {
            // Books the PM-due truck 202002 four days ahead, then cancels the booking from its
            // reopened details.
            var output = app.Run(Miami, Steps(LogInFleet2, new[] { "tap 202002", "wait 1000" }, Book(Day(4), "09:00 AM"),
                new[] { "tap imageDelete", "wait 2001", "tap 202002", "wait 2002", "tap CancelAppointmentButton", "tap OK", "wait 2003" }));

            Assert.Contains("- 202002 | Service Scheduled |", AppSession.ScreenAfter(output, "wait 2001"));
            // Cancelling brings back the PM Due status along with the schedule action.
            Assert.Contains("- 202002 | PM Due | Schedule Service |", AppSession.ScreenAfter(output, "wait 2003"));
        }
    }
}
