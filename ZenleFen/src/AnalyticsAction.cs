/*
 * Names the analytics event actions as string constants. Because they are const, callers compile
 * the text in, so changing a value changes what is sent without any build error. Most of them
 * start with a category name, such as Fleet_Initiate.
 */
namespace ZenleFen
{
    /// <summary>
    /// Event actions sent to analytics; each value is the text sent.
    /// </summary>
    public static class AnalyticsAction
    {
        public const string Login_Initiate = "Login_Initiate";
        public const string eDVIR_Initiate = "eDVIR_Initiate";
        public const string Fleet_Initiate = "Fleet_Initiate";
        public const string FuelReceipts_Initiate = "FuelReceipts_Initiate";
        public const string Inspection_Started = "Inspection_Started";
        public const string Logout = "Logout";
        public const string Marketing_Customer_Service = "Marketing_Customer_Service";
        public const string Marketing_Prospect_Service = "Marketing_Prospect_Service";
        public const string Rental_Initiate = "Rental_Initiate";
        public const string Roadside_Initiate = "Roadside_Initiate";
        public const string UVS_Initiate = "UVS_Initiate";
    }
}
