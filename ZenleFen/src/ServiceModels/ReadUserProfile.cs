using ZenleFen.Utils;

namespace ZenleFen.ServiceModels
{
    /// <summary>
    /// A user's profile as the sign-in service returns it: the profile fields with the user's ids and
    /// approval state.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ReadUserProfile : UserProfile
    {
        public string approval_status { get; set; }
        public string guid { get; set; }
        public string uid { get; set; }
    }
}
