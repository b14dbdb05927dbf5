/*
 * Declares long and short toast-style alerts that each show a message.
 */
namespace ZenleFen
{
    public interface IToastMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
