/*
 * Checks that a fresh start shows the terms, that agreeing opens the home map near Miami with
 * nearby locations, and that the hamburger menu opens the side menu.
 */
using Xunit;

namespace ZenleFen.Tests
{
    [Collection("app")]
    public class StartTests
    {
        readonly AppSession app;

        public StartTests(AppSession app) => this.app = app;

        [Fact]
        public void Start_AgreeTerms_OpensHomeMapWithNearbyLocations()
        {
            var output = app.Run("--location 25.76,-80.19", "tap btnAgree", "wait 3000", "tap nameHamburgerMenu");

            // The terms page is checked anywhere in the output, since it appears before the first
            // command.
            Assert.Contains("== AgreeTerms", output);
            var home = AppSession.ScreenAfter(output, "wait 3000");
            Assert.Contains("== LocationSearch", home);
            Assert.Contains("Miami Airport", home);
            Assert.Contains("== MasterDetailMenuPage", AppSession.ScreenAfter(output, "tap nameHamburgerMenu"));
        }
    }
}
