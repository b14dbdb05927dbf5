/*
 * Declares demo users and profiles that are loaded and deleted. It also covers login validation by
 * username and password, profile lookup by integer user ID, and saving profile edits under a uid
 * string.
 */
using System.Threading.Tasks;

using ZenleFen.ServiceModels;

namespace ZenleFen.MockServices
{
    public interface IDemoUserDatabaseMethods
    {
        void LoadUsers();

        void DeleteUsers();

        void LoadUserProfiles();

        void DeleteUserProfiles();

        Task<LoginResponse> ValidateUser(string userName, string password);

        Task<GetUserProfile> GetUserProfile(int userId);

        UserRegistration SaveUserDetails(UpdateUserProfile updateUserProfile, string uid);
    }
}
