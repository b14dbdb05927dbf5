namespace ZenleFen.Utils.Enumerations
{
    /// <summary>
    /// Whether the map's filter panel is shown or hidden; a new map starts with it hidden.
    /// </summary>
    public enum FilterToggleEnum
    {
        FilterHide, FilterShow
    }
}
