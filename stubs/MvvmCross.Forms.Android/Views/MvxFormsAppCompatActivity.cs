// Stand-in for MvvmCross.Forms' Android activity, which is not served here: it runs the registered setup, loads the Forms application and runs the app start.
using System.Threading.Tasks;
using Android.OS;
using MvvmCross.Forms.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace MvvmCross.Forms.Platforms.Android.Views
{
    public class MvxFormsAppCompatActivity : FormsAppCompatActivity
    {
        Task appStart;

        // The setup runs (framework services, then the core app's Initialize), Forms is
        // initialized, the Forms application is made and loaded, and the app start navigates to
        // the first view model.
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var setup = (MvxFormsAndroidSetup)MvxAndroidSetupSingleton.Instance;
            setup.EnsureInitialized();
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(setup.FormsApplication);
            appStart = Mvx.IoCProvider.Resolve<IMvxAppStart>().Start();
        }

        // The Forms application starts (FormsAppCompatActivity.OnStart) once the app start has
        // shown the first page.
        protected override async void OnStart()
        {
            await appStart;
            base.OnStart();
        }
    }
}
