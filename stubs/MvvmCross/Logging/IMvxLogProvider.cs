// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
namespace MvvmCross.Logging
{
    // View models take a log provider in their constructors but never log through it.
    public interface IMvxLogProvider
    {
    }

    // The log provider registered for those constructors; it writes nowhere.
    public class MvxLogProvider : IMvxLogProvider
    {
    }
}
