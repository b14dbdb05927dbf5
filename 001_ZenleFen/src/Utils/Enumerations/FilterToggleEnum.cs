namespace ZenleFen.Utils.Enumerations
{
    /// <summary>
    /// Whether the map's filter panel is shown or hidden.
    /// </summary>
    public enum FilterToggleEnum
    {
        FilterShow, FilterHide
    }
}
