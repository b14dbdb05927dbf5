/*
 * Drives the app through vehicle-group jobs as a fleet manager and checks the screens it prints.
 * Each test joins step lists into one run through Run: the login path to My Groups, a
 * group-creation sequence, then its own steps. The assertions then read single screens out of that
 * one output with AppSession.ScreenAfter. Every test creates a group under its own name, so no
 * test's assertions depend on another test's group.
 */
using System.Linq;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// The "app" collection keeps these tests from running in parallel with the other classes in
    /// it, and the AppSession arrives through the constructor.
    /// </summary>
    [Collection("app")]
    public class GroupJobTests
    {
        readonly AppSession app;

        public GroupJobTests(AppSession app) => this.app = app;

        // Start, agree to the terms, log in as the fleet manager from the home's View Fleet button,
        // then open My Groups from the fleet.
        static readonly string[] ToMyGroups =
        {
            "tap btnAgree", "wait 3000", "tap btnMyVehicles",
            "type auEmailAddress fleet@zenlefen.test", "type auPassword Fleet#2026", "tap Submit", "tap auMyGroups",
        };

        // A new group of that name with the given vehicles, created from My Groups; ends on its View Group page.
        static string[] CreateGroup(string name, params string[] vehicles) =>
            new[] { "tap lbCreateNewGroup", "type txtGroupName " + name, "tap auNextLabel" }
                .Concat(vehicles.Select(v => "tap " + v)).Concat(new[] { "tap auSave" }).ToArray();

        /// <summary>
        /// Flattens the step groups in their given order into one list and starts the app at
        /// 25.76,-80.19, so every test here begins at the same place.
        /// </summary>
        string Run(params string[][] steps) => app.Run("--location 25.76,-80.19", steps.SelectMany(s => s).ToArray());

        [Fact]
        public void Group_CreateWithTwoVehicles_ShowsThemAndListsTheGroup()
        {
            // The trailing "tap auMyGroups" repeats a step from the login list, and the check on
            // the group list expects the new group, so it reads the screen after this final tap.
            var output = Run(ToMyGroups, CreateGroup("Create Job", "101002", "101003"), new[] { "tap auMyGroups" });

            var group = AppSession.ScreenAfter(output, "tap auSave");
            Assert.Contains("toast: The group was created.", group);
            Assert.Contains("== ViewGroup ==", group);
            Assert.Contains("- 101002 |", group);
            Assert.Contains("- 101003 |", group);
            // 101001 is a fleet vehicle that was not tapped, so it must stay off the group.
            Assert.DoesNotContain("- 101001 |", group);
            Assert.Contains("- Create Job |", AppSession.ScreenAfter(output, "tap auMyGroups"));
        }

        [Fact]
        public void GroupMembers_EditAddOneRemoveOne_GroupReopensWithNewMembersThatOpen()
        {
            // Tapping 101001 in the edit adds it, and tapping 101003, which is already a member,
            // takes it off. The last tap opens the kept vehicle from the reopened group.
            var output = Run(ToMyGroups, CreateGroup("Members Job", "101003"),
                new[] { "tap auEdit", "tap 101001", "tap 101003", "tap auSave", "tap auMyGroups", "tap Members Job/Members Job", "tap 101001" });

            // "tap auSave" occurs twice, once in CreateGroup and once in the edit, and the
            // expected toast is the edit's.
            var edited = AppSession.ScreenAfter(output, "tap auSave");
            Assert.Contains("toast: The vehicle list was updated.", edited);
            var reopened = AppSession.ScreenAfter(output, "tap Members Job/Members Job");
            Assert.Contains("== ViewGroup ==", reopened);
            Assert.Contains("- 101001 |", reopened);
            Assert.DoesNotContain("- 101003 |", reopened);
            // Opening a member from the reopened group must lead to its service details, so the
            // rows stay usable after the edit.
            Assert.Contains("== ServiceDetails ==", AppSession.ScreenAfter(output, "tap 101001"));
        }

        [Fact]
        public void GroupName_RenameThenDelete_MyGroupsFollows()
        {
            // The rename starts from the EDIT action on the group's row and reuses txtGroupName
            // and auNextLabel from the creation form. The deletion's confirmation is answered by
            // the OK at the start of the second step group.
            var output = Run(ToMyGroups, CreateGroup("Rename Job", "101003"),
                new[] { "tap auMyGroups", "tap Rename Job/EDIT", "type txtGroupName Renamed Job", "tap auNextLabel", "tap Renamed Job/DELETE" },
                new[] { "tap OK", "back", "tap auMyGroups" });

            // auNextLabel is tapped at creation and again at the rename, and the rename toast and
            // new name come from the second tap.
            var renamed = AppSession.ScreenAfter(output, "tap auNextLabel");
            Assert.Contains("toast: The group name was changed.", renamed);
            Assert.Contains("- Renamed Job |", renamed);
            Assert.DoesNotContain("- Rename Job |", renamed);
            Assert.Contains("Are you sure you want to delete this group?", AppSession.ScreenAfter(output, "tap Renamed Job/DELETE"));
            var reloaded = AppSession.ScreenAfter(output, "tap auMyGroups");
            // Miami tractors is a group that exists outside this test, so the reloaded list is not
            // just empty, while the deleted group is gone.
            Assert.Contains("- Miami tractors |", reloaded);
            Assert.DoesNotContain("Renamed Job", reloaded);
        }

        [Fact]
        public void GroupShare_DriverByEmail_OnlyOnceARoleIsChosen_ShowsInHistory()
        {
            // SHARE is tapped once before a role is chosen and once after it. The first tap must
            // leave the share page open.
            var output = Run(ToMyGroups, CreateGroup("Share Job", "101003"),
                new[] { "tap auShare", "type EmailEntry driver@zenlefen.test", "tap auSHARELabel", "pick RoleSelectionSegControl Driver" },
                new[] { "tap auSHARELabel", "tap auMyGroups", "tap Share Job/HISTORY" });

            // After the first SHARE and the role pick, the share page is still showing.
            Assert.Contains("ShareVehicleGroup", AppSession.ScreenAfter(output, "pick RoleSelectionSegControl Driver"));
            // This reads the second SHARE, which sends the share and leaves the share page.
            var shared = AppSession.ScreenAfter(output, "tap auSHARELabel");
            Assert.Contains("toast: The group was shared.", shared);
            Assert.DoesNotContain("ShareVehicleGroup", shared);
            Assert.Contains("- driver@zenlefen.test | Driver |", AppSession.ScreenAfter(output, "tap Share Job/HISTORY"));
        }

        [Fact]
        public void GroupHistory_ShareResendEnd_ShareLeavesTheHistory()
        {
            // The e-mail has no account yet. The two confirmations are answered "ok" and "OK" (the host matches buttons ignoring case) to tell them apart.
            var output = Run(ToMyGroups, CreateGroup("History Job", "101003"),
                new[] { "tap auMyGroups", "tap History Job/HISTORY", "tap auShareGroup", "type EmailEntry new@zenlefen.test" },
                new[] { "pick RoleSelectionSegControl Others", "tap auSHARELabel", "tap new@zenlefen.test/RESEND", "tap ok" },
                new[] { "tap new@zenlefen.test/END SHARE", "tap OK", "back", "tap History Job/HISTORY" });

            // The role picked as Others is listed in the history as Other.
            Assert.Contains("- new@zenlefen.test | Other |", AppSession.ScreenAfter(output, "tap auSHARELabel"));
            Assert.Contains("Do you want to resend the invitation to new@zenlefen.test?", AppSession.ScreenAfter(output, "tap new@zenlefen.test/RESEND"));
            Assert.Contains("toast: The group was shared.", AppSession.ScreenAfter(output, "tap ok"));
            Assert.Contains("Do you want to stop sharing History Job with new@zenlefen.test?", AppSession.ScreenAfter(output, "tap new@zenlefen.test/END SHARE"));
            Assert.Contains("toast: Sharing with new@zenlefen.test has ended.", AppSession.ScreenAfter(output, "tap OK"));
            // After the end-share OK and back, the history is opened afresh, and the address must
            // be gone from it entirely.
            var reopened = AppSession.ScreenAfter(output, "tap History Job/HISTORY");
            Assert.Contains("== ViewGroupHistory ==", reopened);
            Assert.DoesNotContain("new@zenlefen.test", reopened);
        }
    }
}
