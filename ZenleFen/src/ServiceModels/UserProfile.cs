using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.ServiceModels
{
    /// <summary>
    /// The profile fields of a user that registration, role selection and password change send to
    /// the sign-in service.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserProfile
    {
        public string application { get; set; }
        public List<string> Communication_Preference { get; set; }
        public string Company_entered_byUser { get; set; }
        public string Company_Zip { get; set; }
        public string confirmPassword { get; set; }
        public string Fuel_Preference { get; set; }
        public string givenName { get; set; }
        public string homePhoneNumber { get; set; }
        public string mail { get; set; }
        public string mobile { get; set; }
        public string password { get; set; }
        public string preferredLanguage { get; set; }
        public string Receive_Alrarel_Communication { get; set; }
        public string sn { get; set; }
        public string telephoneNumber { get; set; }
    }
}
