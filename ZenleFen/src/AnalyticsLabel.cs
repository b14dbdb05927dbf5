/*
 * Names the analytics event labels as string constants, each equal to its field name. Most extend
 * an AnalyticsAction value with where the event began, such as Fleet_Initiate_FromMenu. Logout has
 * the same text as AnalyticsAction.Logout.
 */
namespace ZenleFen
{
    /// <summary>
    /// Event labels sent to analytics; each value is the text sent.
    /// </summary>
    public static class AnalyticsLabel
    {
        public const string Login_Initiate_FromMenu = "Login_Initiate_FromMenu";
        public const string eDVIR_Initiate_FromMenu = "eDVIR_Initiate_FromMenu";
        public const string eDVIR_Started_Checkin = "eDVIR_Started_Checkin";
        public const string Fleet_Initiate_FromMenu = "Fleet_Initiate_FromMenu";
        public const string FuelReceipts_Initiate_FromMenu = "FuelReceipts_Initiate_FromMenu";
        public const string Marketing_Service_Menu = "Marketing_Service_Menu";
        public const string Logout = "Logout";
        public const string Rental_Initiate_FromMenu = "Rental_Initiate_FromMenu";
        public const string Roadside_Initiate_Call_FromMenu = "Roadside_Initiate_Call_FromMenu";
        public const string UVS_Initiate_FromMenu = "UVS_Initiate_FromMenu";
    }
}
