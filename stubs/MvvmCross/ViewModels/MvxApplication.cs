// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    // The app's core: Initialize registers its services and its app start.
    public class MvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }

    public interface IMvxAppStart
    {
        Task Start();
    }

    // Starting navigates to the first view model.
    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public Task Start()
        {
            return Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
        }
    }
}
