namespace ZenleFen
{
    /// <summary>
    /// Names of the timed transactions reported to analytics; the name is the text sent.
    /// </summary>
    public enum TransactionName
    {
        Scan, Scan_Initiate, Scan_Initiate_OpenApp
    }
}
