namespace ZenleFen.Utils.Interfaces
{
    /// <summary>
    /// Provides interface to handle keyboard.
    /// </summary>
    public interface IKeyboardHelper
    {
        /// <summary>
        /// Hides or Dismiss the keyboard.
        /// </summary>
        void HideKeyboard();
    }
}
