namespace ZenleFen
{
    /// <summary>
    /// Event labels sent to analytics; the name is the text sent.
    /// </summary>
    public enum AnalyticsLabel
    {
        Login_Initiate_FromMenu, eDVIR_Initiate_FromMenu, eDVIR_Started_Checkin, Fleet_Initiate_FromMenu,
        FuelReceipts_Initiate_FromMenu, Marketing_Service_Menu, Logout, Rental_Initiate_FromMenu,
        Roadside_Initiate_Call_FromMenu, UVS_Initiate_FromMenu
    }
}
