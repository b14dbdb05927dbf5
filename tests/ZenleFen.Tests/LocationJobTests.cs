/*
 * These tests drive the home map and roadside assistance by sending scripted commands to a shared
 * app session and checking the text screens it prints. Each test makes one `app.Run` call with a
 * starting location and a command list. It then cuts out the screen after a given command with
 * `AppSession.ScreenAfter` and asserts on labels, pins, list order and opened links. Because the
 * session comes from the "app" collection fixture, xUnit gives every class in that collection the
 * same instance and runs those classes one at a time.
 */
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// The home map's locations (search, filters, details) and roadside assistance.
    /// Each run starts a fresh app (near Miami unless it says otherwise) and agrees to the terms.
    /// </summary>
    [Collection("app")]
    public class LocationJobTests
    {
        /// <summary>
        /// Passed as the first argument to `Run`. The same coordinates reappear in the expected
        /// "pins around (25.76,-80.19)" and "Pin:  (25.76,-80.19)" texts, so changing them means
        /// changing those assertions too.
        /// </summary>
        const string NearMiami = "--location 25.76,-80.19";
        readonly AppSession app;

        public LocationJobTests(AppSession app) => this.app = app;

        [Fact]
        public void SearchLocations_RedoPlaceAndMovedDevice_ShowsLocationsThere()
        {
            // Three right swipes pan the map away from the start before `redoSearch`. The
            // `location` command then gives the device a new GPS position, and `currentLocation`
            // recenters the map on it.
            var output = app.Run(NearMiami, "tap btnAgree", "wait 1000", "swipe MyMap right", "swipe MyMap right", "swipe MyMap right",
                "tap redoSearch", "type SearchEntry Atlanta", "enter SearchEntry", "location 40.74,-74.12", "tap currentLocation");

            var home = AppSession.ScreenAfter(output, "wait 1000");
            // List order stands for distance: around the start, the Miami Airport pin must be
            // printed before the Miami Medley row.
            Assert.True(home.IndexOf("Pin: Miami Airport") < home.IndexOf("| Miami Medley ("), "nearest first around the start");
            var redo = AppSession.ScreenAfter(output, "tap redoSearch");
            Assert.DoesNotContain("pins around (25.76,-80.19)", redo);
            // The `>= 0` check makes sure Medley is present before the order is compared. After
            // the pan the order flips, so Medley now comes first.
            Assert.True(redo.IndexOf("| Miami Medley (") >= 0 && redo.IndexOf("| Miami Medley (") < redo.IndexOf("Pin: Miami Airport"), "nearest first around the moved map");
            // The typed place replaces the Miami results entirely, so no Miami row may be left.
            var found = AppSession.ScreenAfter(output, "enter SearchEntry");
            Assert.Contains("== LocationSearch", found);
            Assert.Contains("Atlanta Fulton Industrial", found);
            Assert.Contains("Atlanta Airport", found);
            Assert.DoesNotContain("Miami Medley", found);
            var moved = AppSession.ScreenAfter(output, "tap currentLocation");
            // After `currentLocation`, the pins center on the device's new position
            // (40.74,-74.12), not on the map's last view.
            Assert.Contains("pins around (40.74,-74.12)", moved);
            Assert.Contains("Pin: Newark Port", moved);
        }

        [Fact]
        public void FilterLocations_Fuel_ShowsOnlyFuelLocations()
        {
            // `filterFuel` is tapped twice: the first tap turns the fuel filter on and the second
            // turns it off.
            var output = app.Run(NearMiami, "tap btnAgree", "wait 1000", "tap filterIcon", "tap filterFuel", "tap filterFuel");

            Assert.Contains("Image#filterRental", AppSession.ScreenAfter(output, "tap filterIcon"));
            // The screen after the first tap is cut by hand, from the first "> tap filterFuel" up
            // to the next one. Starting the second search at index 1 skips the match at position 0
            // of `fuel`.
            var fuel = output.Substring(output.IndexOf("> tap filterFuel"));
            var filtered = fuel.Substring(0, fuel.IndexOf("> tap filterFuel", 1));
            // An active fuel filter shows its red icon, and only fuel locations such as Medley
            // stay listed.
            Assert.Contains("Image#filterFuel: LocationFuelRed.png", filtered);
            Assert.Contains("Miami Medley", filtered);
            Assert.DoesNotContain("Miami Airport", filtered);
            // After the second tap the filter is cleared, so Miami Airport is listed again.
            Assert.Contains("Miami Airport", AppSession.ScreenAfter(output, "tap filterFuel"));
        }

        [Fact]
        public void LocationDetails_OpenAndAct_ShowsHoursCallsAndRents()
        {
            // A row is tapped by its displayed text, price then name, so a change in the row
            // format breaks this command.
            var output = app.Run(NearMiami, "tap btnAgree", "wait 1000", "tap $3.899 | Miami Medley", "tap lblNumber", "tap imgRental", "tap btnAction");

            var details = AppSession.ScreenAfter(output, "tap $3.899 | Miami Medley");
            Assert.Contains("== LocationDetails", details);
            Assert.Contains("Location Code: 0101", details);
            Assert.Contains("10050 NW 116th Way", details);
            Assert.Contains("Label#auDayGrp1: Mon-Fri", details);
            // Tapping the phone label opens a `tel:` URI with that number.
            Assert.Contains("open: tel:305-555-0110", AppSession.ScreenAfter(output, "tap lblNumber"));
            // Choosing the rental service changes the action button's text to "Rent a Vehicle".
            Assert.Contains("Button#btnAction: [Rent a Vehicle]", AppSession.ScreenAfter(output, "tap imgRental"));
            var rent = AppSession.ScreenAfter(output, "tap btnAction");
            Assert.Contains("== RentalOnlineRegistration", rent);
            // The rental registration page carries the location's code 0101 from the details
            // screen.
            Assert.Contains("locationcode=0101", rent);
        }

        [Fact]
        public void LocationUsedTrucks_OnlyTractors_OpensOnTheTractor()
        {
            // This run starts near Los Angeles instead of Miami, so Vernon is on the map.
            var output = app.Run("--location 33.77,-118.19", "tap btnAgree", "wait 1000", "tap $5.199 | Los Angeles Vernon", "tap imgUsedTrucks", "tap btnAction");

            var trucks = AppSession.ScreenAfter(output, "tap btnAction");
            Assert.Contains("== UsedVehicleTypeDetails", trucks);
            // The expected price is formatted with the C format under the test process's current
            // culture.
            Assert.Contains($"- 2020 Kenworth T680 Tractor | 356,700 mi | {61900m:C}", trucks);
        }

        [Fact]
        public void RoadsideAssistance_SubmitCase_ShowsCaseNumberFromServer()
        {
            // This script runs the case end to end: pick the truck, search vehicle 101001, choose
            // an issue, move the pin, confirm it, fill in contact details and certify.
            var output = app.Run(NearMiami, "tap btnAgree", "wait 1000", "tap nameTruck", "tap btnYesIOS",
                "type searchEntry 101001", "enter searchEntry", "tap lblNo", "tap btnSubmitAndroid", "tap Flat or damaged tire", "tap auSelectIssue",
                "tap ConfirmLocationEditText", "swipe LocationMap right", "swipe LocationMap right", "tap auConfirmButton", "tap auSubmit",
                "type entryUserFirstName Dana", "type entryUserLastName Diaz", "type entryUserPhoneNumber 3055550102", "tap btnCertifyIOS");

            Assert.Contains("- 101001", AppSession.ScreenAfter(output, "enter searchEntry"));
            // Before the pin is moved, it sits exactly on the GPS start and has an empty name,
            // hence the two spaces after "Pin:".
            Assert.Contains("Pin:  (25.76,-80.19)", AppSession.ScreenAfter(output, "tap lblNo"));
            // Submit with no issue chosen asks for one; picking it shows no error.
            var refused = AppSession.ScreenAfter(output, "tap btnSubmitAndroid");
            Assert.Contains("== RoadSideAssistanceDetails", refused);
            Assert.Contains("CustomListView#selectIssueListView", refused);
            var picked = AppSession.ScreenAfter(output, "tap Flat or damaged tire");
            Assert.DoesNotContain("== alert", picked);
            Assert.Contains("CustomUnderLineLabel#issueLabel: Flat or damaged tire", AppSession.ScreenAfter(output, "tap auSelectIssue"));
            // The place confirmed on the map is the case's, west of the GPS position.
            var place = System.Text.RegularExpressions.Regex.Match(AppSession.ScreenAfter(output, "tap auConfirmButton"), @"Pin:  \(25\.76,-80\.19\d+\)");
            Assert.True(place.Success, "the pin moved west");
            Assert.Contains("== RoadsideAssistanceContactInfo", AppSession.ScreenAfter(output, "tap auSubmit"));
            var confirmation = AppSession.ScreenAfter(output, "tap btnCertifyIOS");
            Assert.Contains("== RoadsideAssistanceConfirmation", confirmation);
            // The server's case number is not fixed, so only its shape is checked: "RSA" followed
            // by digits.
            Assert.Matches(@"Case Number: RSA\d+", confirmation);
            // The exact pin text matched earlier has to carry through to the confirmation
            // unchanged.
            Assert.Contains(place.Value, confirmation);
            Assert.Contains("Label#auDriverVehicleNumber: 101001", confirmation);
            Assert.Contains("Label#auDriverName: Dana Diaz", confirmation);
        }

        [Fact]
        public void RoadsideCallNow_Tap_DialsRoadsideAssistance()
        {
            var output = app.Run(NearMiami, "tap btnAgree", "wait 1000", "tap nameTruck", "tap btnYesIOS", "tap lblcallusnow");

            // Tapping the truck first shows the choice between calling now and scheduling service.
            Assert.Contains("Button#btnCallNowIOS: [No, Schedule Service]", AppSession.ScreenAfter(output, "tap nameTruck"));
            Assert.Contains("== eDVIRVehicleSelection", AppSession.ScreenAfter(output, "tap btnYesIOS"));
            // The call link dials a fixed roadside assistance number, not one taken from a
            // location.
            Assert.Contains("open: tel:18005550105", AppSession.ScreenAfter(output, "tap lblcallusnow"));
        }
    }
}
