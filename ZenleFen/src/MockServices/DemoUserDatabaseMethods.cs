/*
 * Stands in for the user account service in demo mode, keeping credentials and profiles in the
 * User and UserProfile SQLite tables. LoadUsers and LoadUserProfiles clear and refill both tables
 * with two rows keyed by UserId 1 and 2 from DemoData. ValidateUser matches a login against User
 * and reports the UserId as the transaction id. GetUserProfile deserializes the stored JSON for a
 * UserId, and SaveUserDetails rebuilds that JSON from an update and writes it back. Exceptions are
 * logged and swallowed, so callers get whatever response object was built so far.
 */
using Newtonsoft.Json;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.MockServices
{
    [ExcludeFromCodeCoverage]
    public class DemoUserDatabaseMethods : IDemoUserDatabaseMethods
    {
        /// <summary>
        /// These response objects are kept as fields but recreated on every call, so each call
        /// returns a fresh instance.
        /// </summary>
        private GetUserProfile getUserProfile;
        private UserRegistration userRegistration;
        private LoginResponse loginResponse;

        public void LoadUsers()
        {
            try
            {
                // Rows are removed before inserting because UserId is the primary key; inserting 1
                // and 2 over existing rows would throw.
                ViewModelLocator.sqliteconnection.Query<User>("delete from User");

                //User1
                ViewModelLocator.sqliteconnection.Insert(new User { UserId = 1, UserName = DemoData.AlrarelCredential1, Password = DemoData.AlrarelPassword });

                //User2
                ViewModelLocator.sqliteconnection.Insert(new User { UserId = 2, UserName = DemoData.AlrarelCredential2, Password = DemoData.AlrarelPassword });
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public void DeleteUsers()
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<User>("delete from User");
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public void LoadUserProfiles()
        {
            try
            {
                // The profile JSON comes from DemoData and is stored as text via ToString, to be
                // read back by GetUserProfile with JsonConvert.
                var userData1 = DemoData.UserProfile1;
                var userData2 = DemoData.UserProfile2;
                ViewModelLocator.sqliteconnection.Query<UserProfile>("delete from UserProfile");

                //User1
                ViewModelLocator.sqliteconnection.Insert(new UserProfile { UserId = 1, Data = userData1.ToString() });

                //User2
                ViewModelLocator.sqliteconnection.Insert(new UserProfile { UserId = 2, Data = userData2.ToString() });
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public void DeleteUserProfiles()
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<UserProfile>("delete from UserProfile");
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public async Task<LoginResponse> ValidateUser(string userName, string password)
        {
            loginResponse = new LoginResponse();
            try
            {
                // Lowercasing both sides makes the user name match case-insensitive, while the
                // password must match exactly; a stored name in capitals still matches the same
                // name typed in lower case.
                User UserInfo = ViewModelLocator.sqliteconnection.Table<User>().Where(user => user.UserName.ToLower() == userName.ToLower() && user.Password == password).FirstOrDefault();
                // When no row matches, such as for an unknown name or a wrong password, the
                // response gets the DemoData.StatusCode_412 status and no transaction id.
                if (UserInfo != null)
                {
                    // The UserId becomes the transaction id as text, so UserId 2 gives "2";
                    // SaveUserDetails converts a transactionId back into an int UserId.
                    loginResponse.transactionId = UserInfo.UserId.ToString();
                    loginResponse.statusCode = new List<string>() { ResourceFile.SuccessStatus };
                }
                else
                    loginResponse.statusCode = new List<string>() { DemoData.StatusCode_412 };
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return loginResponse;
        }
        public async Task<GetUserProfile> GetUserProfile(int userId)
        {
            getUserProfile = new GetUserProfile();
            try
            {
                // A missing profile leaves the empty GetUserProfile built above as the result.
                UserProfile userProfile = ViewModelLocator.sqliteconnection.Table<UserProfile>().Where(user => user.UserId == userId).FirstOrDefault();
                if (userProfile != null)
                    getUserProfile = JsonConvert.DeserializeObject<GetUserProfile>(userProfile.Data);
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return getUserProfile;
        }
        public UserRegistration SaveUserDetails(UpdateUserProfile updateUserProfile, string uid)
        {
            userRegistration = new UserRegistration();
            try
            {
                UserProfile userObj = new UserProfile();
                
                // Builds a full GetUserProfile envelope with a success status and Version "2", so
                // GetUserProfile can deserialize the saved text back into this type.
                getUserProfile = new GetUserProfile();
                getUserProfile.Version = "2";
                getUserProfile.StatusCode = new List<string>();
                getUserProfile.StatusCode.Add(ResourceFile.SuccessStatus);
                getUserProfile.StatusDescription = "Success";
                getUserProfile.Status = "OK";
                getUserProfile.TransactionId = updateUserProfile.transactionId;
                getUserProfile.Result = new Result();
                getUserProfile.Result.entitlements = updateUserProfile?.Entitlements;
                getUserProfile.Result.UserProfile = new ReadUserProfile();
                getUserProfile.Result.UserProfile.application = updateUserProfile?.UserProfile.application;
                getUserProfile.Result.UserProfile.Communication_Preference = updateUserProfile?.UserProfile?.Communication_Preference;
                getUserProfile.Result.UserProfile.Company_entered_byUser = updateUserProfile?.UserProfile?.Company_entered_byUser;
                getUserProfile.Result.UserProfile.Company_Zip = updateUserProfile?.UserProfile?.Company_Zip;
                getUserProfile.Result.UserProfile.Fuel_Preference = updateUserProfile?.UserProfile?.Fuel_Preference;
                getUserProfile.Result.UserProfile.givenName = updateUserProfile?.UserProfile?.givenName;
                getUserProfile.Result.UserProfile.homePhoneNumber = updateUserProfile?.UserProfile?.homePhoneNumber;
                getUserProfile.Result.UserProfile.mail = updateUserProfile?.UserProfile?.mail;
                getUserProfile.Result.UserProfile.mobile = updateUserProfile?.UserProfile?.mobile;
                getUserProfile.Result.UserProfile.sn = updateUserProfile?.UserProfile?.sn;
                getUserProfile.Result.UserProfile.telephoneNumber = updateUserProfile?.UserProfile.telephoneNumber;
                getUserProfile.Result.UserProfile.Receive_Alrarel_Communication = updateUserProfile?.UserProfile?.Receive_Alrarel_Communication;
                getUserProfile.Result.UserProfile.homePhoneNumber = updateUserProfile?.UserProfile?.homePhoneNumber;
                // The uid comes from the caller, not from the update object.
                getUserProfile.Result.UserProfile.uid = uid;

                // The row to replace is chosen by the current user info's transactionId, not by
                // uid. That value must hold a number, because Convert.ToInt32 otherwise throws and
                // the exception skips the write.
                var user = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                if (!string.IsNullOrEmpty(user?.transactionId))
                {
                    userObj.UserId = Convert.ToInt32(user.transactionId);
                }
                userObj.Data = JsonConvert.SerializeObject(getUserProfile);
                // sqlite-net Update writes by primary key and changes nothing when no row has that
                // UserId, such as the UserId 0 left when transactionId is empty; the success
                // response below is still returned.
                ViewModelLocator.sqliteconnection.Update(userObj);

                // The returned transactionId echoes the update request, not the stored UserId.
                userRegistration.transactionId = updateUserProfile.transactionId;
                userRegistration.statusCode = new List<string>();
                userRegistration.statusCode.Add(ResourceFile.SuccessStatus);
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return userRegistration;
        }
    }
}
