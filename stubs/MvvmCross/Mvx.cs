// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; } = new MvxIoCContainer();
    }
}
