namespace ZenleFen
{
    /// <summary>
    /// Event actions sent to analytics; the name is the text sent.
    /// </summary>
    public enum AnalyticsAction
    {
        Login_Initiate, eDVIR_Initiate, Fleet_Initiate, FuelReceipts_Initiate, Inspection_Started, Logout,
        Marketing_Customer_Service, Marketing_Prospect_Service, Rental_Initiate, Roadside_Initiate, UVS_Initiate
    }
}
