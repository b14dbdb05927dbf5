namespace ZenleFen
{
    /// <summary>
    /// Event categories sent to analytics; the name is the text sent.
    /// </summary>
    public enum AnalyticsCategory
    {
        Login, eDVIR, Fleet, FuelReceipts, Marketing, Rental, Roadside_Assistance, UVS
    }
}
