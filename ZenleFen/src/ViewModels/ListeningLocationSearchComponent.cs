namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Tells the home map whether driving blocks its location search: blocked only when both
    /// IsChanged and Isblocked are set.
    /// </summary>
    public class ListeningLocationSearchComponent
    {
        public static string Key = "locationsearchcomponent";
        public bool IsChanged { get; set; }
        public bool Isblocked { get; set; }
    }
}
