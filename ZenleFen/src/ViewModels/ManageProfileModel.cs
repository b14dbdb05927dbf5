using ZenleFen.ServiceModels;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the profile page: the registration step-one form (name, e-mail, phone, business,
    /// zip with their errors) plus the profile read from the server and the roles and numbers.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ManageProfileModel : RegistrationStepOneModel
    {
        bool _isFromRoadSideAssistance;
        public bool IsFromRoadSideAssistance { get => _isFromRoadSideAssistance; set { _isFromRoadSideAssistance = value; RaisePropertyChanged(); } }
        GetUserProfile _userProfileResponse;
        public GetUserProfile UserProfileResponse { get => _userProfileResponse; set { _userProfileResponse = value; RaisePropertyChanged(); } }
        Entitlements _entitlements;
        public Entitlements Entitlements { get => _entitlements; set { _entitlements = value; RaisePropertyChanged(); } }
        string _roles;
        public string Roles { get => _roles; set { _roles = value; RaisePropertyChanged(); } }
        string _lesseeAndAccountNumbers;
        public string LesseeAndAccountNumbers { get => _lesseeAndAccountNumbers; set { _lesseeAndAccountNumbers = value; RaisePropertyChanged(); } }
    }
}
