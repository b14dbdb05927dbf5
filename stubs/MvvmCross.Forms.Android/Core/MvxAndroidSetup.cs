// Stand-in for MvvmCross' Android setup, which is not served here: the setup the application registers and the first activity runs.
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Core
{
    // Runs once: the framework's services (log provider, navigation service, the platform's
    // presenter), then the core app's Initialize, which registers the app's services and its start.
    public abstract class MvxAndroidSetup
    {
        bool initialized;

        public void EnsureInitialized()
        {
            if (initialized)
                return;
            initialized = true;
            Mvx.IoCProvider.RegisterSingleton<IMvxLogProvider>(new MvxLogProvider());
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(CreateViewPresenter());
            CreateApp().Initialize();
        }

        protected abstract IMvxViewPresenter CreateViewPresenter();

        protected abstract MvxApplication CreateApp();
    }

    // The setup of this process: the application registers it, the activity runs it.
    public static class MvxAndroidSetupSingleton
    {
        public static MvxAndroidSetup Instance { get; private set; }

        public static void RegisterSetupType<TSetup>() where TSetup : MvxAndroidSetup, new()
        {
            Instance = new TSetup();
        }
    }
}
