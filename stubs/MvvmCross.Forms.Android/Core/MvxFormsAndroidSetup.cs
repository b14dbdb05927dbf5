// Stand-in for MvvmCross.Forms' Android setup, which is not served here: the setup of a core app and a Forms application.
using MvvmCross.Forms.Presenters;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Xamarin.Forms;

namespace MvvmCross.Forms.Platforms.Android.Core
{
    // Pages are shown by the Forms page presenter; the Forms application is made once, when the
    // activity has initialized Forms, and is registered so it can be resolved.
    public abstract class MvxFormsAndroidSetup : MvxAndroidSetup
    {
        Application formsApplication;

        public Application FormsApplication => formsApplication ?? (formsApplication = CreateFormsApplication());

        protected override IMvxViewPresenter CreateViewPresenter() => new MvxFormsPagePresenter();

        protected abstract Application CreateFormsApplication();
    }

    public class MvxFormsAndroidSetup<TApplication, TFormsApplication> : MvxFormsAndroidSetup
        where TApplication : MvxApplication, new()
        where TFormsApplication : Application, new()
    {
        protected override MvxApplication CreateApp() => new TApplication();

        protected override Application CreateFormsApplication()
        {
            var application = new TFormsApplication();
            Mvx.IoCProvider.RegisterSingleton<TFormsApplication>(application);
            return application;
        }
    }
}
