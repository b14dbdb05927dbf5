/*
 * Declares a single method for closing the application from shared code.
 */
namespace ZenleFen
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
