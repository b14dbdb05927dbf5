/*
 * Numbers scroll states from 1, so the default value zero is not a named state.
 */
namespace ZenleFen
{
    public enum ScrollStatus
    {
        ScrolledUp = 1, ScrolledDownToTop = 2, ScrolledDown = 3
    }
}
