namespace ZenleFen
{
    /// <summary>
    /// Event categories sent to analytics; each value is the text sent.
    /// </summary>
    public static class AnalyticsCategory
    {
        public const string Login = "Login";
        public const string eDVIR = "eDVIR";
        public const string Fleet = "Fleet";
        public const string FuelReceipts = "FuelReceipts";
        public const string Marketing = "Marketing";
        public const string Rental = "Rental";
        public const string Roadside_Assistance = "Roadside_Assistance";
        public const string UVS = "UVS";
    }
}
