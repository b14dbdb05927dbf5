/*
 * This test walks the login form through each of its warnings in one run, from empty fields
 * through repeated wrong passwords to an unknown number. It splits the run's output into one
 * screen per command and checks each warning on the screen of the command that causes it. An
 * alignment check keeps every screen tied to its command.
 */
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>Login's error paths, run from the start on the Android host.</summary>
    [Collection("app")]
    public class LoginErrorTests
    {
        readonly AppSession app;

        public LoginErrorTests(AppSession app) => this.app = app;

        [Fact]
        public void Login_EmptyFieldsWrongPasswordAndUnknownUser_EachWarns()
        {
            // fleet2's phone (a customer: six attempts) with a wrong password three times, then a number no account has.
            var input = new[]
            {
                "tap btnAgree", "wait 2000", "tap nameHamburgerMenu", "tap auLoginOrLogout",
                "tap Submit", "type auEmailAddress 4045550105", "tap Submit", "type auPassword Wrong#2026",
                "tap Submit", "tap Cancel", "tap Submit", "tap Cancel", "tap Submit", "tap Cancel",
                "type auEmailAddress 9995550199", "tap Submit", "tap Let's Go",
            };
            var output = app.Run("--location 25.76,-80.19", input);
            // Splitting on "\n> " leaves the startup output in `screens[0]`, so the output of
            // `input[i]` lands at `screens[i + 1]`.
            var screens = output.Split("\n> ");
            string After(int line)
            {
                // Each screen must begin with the echo of its command. If a command printed no
                // echo, or a screen held "\n> " itself, the indices would shift and this check
                // would fail instead of reading the wrong screen.
                Assert.StartsWith(input[line], screens[line + 1]);
                return screens[line + 1];
            }

            // Index 4 is the first Submit, with both fields empty, so only the user ID warning is
            // expected.
            Assert.Contains("auEmailAddressErrorMsg: Please enter your user ID.", After(4));
            Assert.Contains("auPasswordErrorMsg: Please enter your password.", After(6));
            Assert.Contains("Message: Your user ID or password is not correct.\n  Button: Reset Password", After(8));
            // The wrong password is submitted at indices 8, 10 and 12. After the third failure of
            // six allowed, 6 − 3 = 3 attempts remain.
            Assert.Contains("Message: Your user ID or password is not correct. You have 3 attempts left before your account is locked.", After(12));
            Assert.Contains("Message: We could not find an account with this email address. Please check it or register.\n  Button: Let's Go", After(15));
            // "Let's Go" leads to a form that has the `entryUserEmail` field.
            Assert.Contains("entryUserEmail", After(16));
            Assert.DoesNotContain("Something went wrong", output);
        }
    }
}
