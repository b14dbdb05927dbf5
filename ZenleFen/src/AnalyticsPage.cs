namespace ZenleFen
{
    /// <summary>
    /// Page names sent to analytics; the name is the text sent.
    /// </summary>
    public enum AnalyticsPage
    {
        View_Preference, Fleet_View_Preference
    }
}
