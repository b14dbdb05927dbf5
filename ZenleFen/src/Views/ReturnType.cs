/*
 * Defines five return types, numbered implicitly from Go = 0 to Search = 4.
 */
namespace ZenleFen.Views
{
    public enum ReturnType
    {
        /// <summary>
        /// Reordering these members changes their underlying numeric values.
        /// </summary>
        Go,
        Next,
        Done,
        Send,
        Search
    }
}
