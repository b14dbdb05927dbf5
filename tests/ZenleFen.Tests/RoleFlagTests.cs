/*
 * These tests check that the role flags saved for a user match the account's entitlements, along
 * both paths that save them. One path runs the login view model's sign-in against a fake user
 * service that answers 200. The other runs `App`'s private approval update on an `App` whose
 * constructor never ran, with a queued SSO profile reply and a fake database holding a pending
 * user. Each path's single saved `UserInformation` is reduced to a word list of its set flags and
 * compared with the expected list for that path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Mocks;
using ZenleFen.ServiceModels;
using ZenleFen.ViewModels;
using ZenleFen.ZalvoLix;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>The role flags that login and the approval update save from the account's entitlements.</summary>
    public class RoleFlagTests
    {
        // Lists are space-separated. A Lessee_NR number also in lessee (formatted to eight digits) is taken out of lessee.
        [Theory]
        [InlineData("Driver", "", "", "", "", "driver", "driver")]
        [InlineData("FleetManager Others", "00000042", "", "", "", "fleet others customer lessee", "fleet others customer lessee")]
        [InlineData("Rental", "", "", "", "R7", "renter customer", "renter customer")]
        [InlineData("", "", "", "A9", "", "customer rental-customer", "customer rental-customer")]
        [InlineData("Driver", "00000042", "42", "", "", "driver customer rental-customer lessee", "driver rental-customer lessee")]
        public async Task LoginAndApprovalUpdate_SaveRoleFlagsFromEntitlements(string roles, string lessee, string lesseeNR, string rgFisAccount, string fisRental, string afterLogin, string afterApproval)
        {
            // Called once per path, so the two runs never share an `Entitlements` object or its
            // lists.
            Entitlements Entitlements() => new Entitlements
            {
                Mobile_Fleet_Role = List(roles), lessee = List(lessee), Lessee_NR = List(lesseeNR), RG_FIS_Account = List(rgFisAccount), FIS_Rental = List(fisRental),
            };

            // In the last row, the same entitlements give "customer" after login but not after the
            // approval update; that is the only difference between the two expected lists. In row
            // four, an empty role list with `RG_FIS_Account` "A9" still gives "customer
            // rental-customer".
            Assert.Equal(afterLogin, Flags(LogIn(Entitlements())));
            Assert.Equal(afterApproval, Flags(await UpdateApproval(Entitlements())));
        }

        /// <summary>
        /// `RemoveEmptyEntries` makes "" an empty list instead of a list holding one empty string.
        /// </summary>
        static List<string> List(string items) => items.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>
        /// The flags are always listed in this fixed order, with unset ones dropped, so expected
        /// strings must follow the same order.
        /// </summary>
        static string Flags(UserInformation user) => string.Join(" ", new[]
        {
            user.IsDriver ? "driver" : null, user.IsFleetManager ? "fleet" : null, user.IsOthers ? "others" : null, user.IsRenter ? "renter" : null,
            user.IsCustomer ? "customer" : null, user.IsRentalCustomer ? "rental-customer" : null, user.HasLessee ? "lessee" : null,
        }.Where(f => f != null));

        // LoginViewModel.ValidateUser, the sign-in the Submit button runs, with the user service answering 200.
        static UserInformation LogIn(Entitlements entitlements)
        {
            // As used here, `Answers` maps a method name to the reply it returns, and `CallsTo`
            // gives the argument arrays of recorded calls.
            var users = Fake<IManageUserService>.Create();
            users.Answers[nameof(IManageUserService.ValidateUser)] = _ => Task.FromResult(new LoginResponse
            {
                statusCode = new List<string> { "200" }, transactionId = "T1",
                result = new Result { entitlements = entitlements, UserProfile = new ReadUserProfile { uid = "nora", approval_status = "approved" } },
            });
            // The last four constructor arguments are passed as null.
            var login = new LoginViewModel(Fake<IDialog>.Create().Object, Fake<IUserDatabaseMethods>.Create().Object, users.Object, null, null, null, null);

            login.ValidateUser("nora@diazhauling.com", "Nora#Diaz77");

            // `Single()` fails unless `SaveUserInfo` was called exactly once; its first argument
            // is the user being saved.
            return (UserInformation)users.CallsTo(nameof(IManageUserService.SaveUserInfo)).Single()[0];
        }

        // App.UpdateApprovalStatus, which OnStart and OnResume run for a pending account; it is private, and App's
        // constructor starts the whole app, so it is called by reflection on an App not constructed.
        static async Task<UserInformation> UpdateApproval(Entitlements entitlements)
        {
            // The API service is created in test mode before a reply is queued on the SSO mock.
            await ApiService.CreateInstanceAsync(isTest: true);
            // The reply is a 200 profile with the same entitlements and an approved status.
            SSOServiceMock.QueueResponse(new GetUserProfile
            {
                StatusCode = new List<string> { "200" },
                Result = new Result { entitlements = entitlements, UserProfile = new ReadUserProfile { uid = "nora", approval_status = "approved" } },
            });
            var database = Fake<IUserDatabaseMethods>.Create();
            // The stored user is pending, with transaction "T1" like the login reply.
            database.Answers[nameof(IUserDatabaseMethods.GetUserInfo)] = _ => new UserInformation { uid = "nora", transactionId = "T1", approval_status = "pending" };
            // The fake is installed on the static locator; the test expects the approval update to
            // save the user through it.
            ViewModelLocator.Locator.UserDatabaseMethods = database.Object;

            // `GetUninitializedObject` skips every constructor, so all of `App`'s instance fields
            // keep their default values.
            var app = (App)RuntimeHelpers.GetUninitializedObject(typeof(App));
            // The `Task` returned through reflection is awaited. If the method is renamed,
            // `GetMethod` returns null and the call throws.
            await (Task)typeof(App).GetMethod("UpdateApprovalStatus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app, null);

            return (UserInformation)database.CallsTo(nameof(IUserDatabaseMethods.SaveUserInfo)).Single()[0];
        }
    }
}
