// Stand-in for MvvmCross' Android application, which is not served here: the application class registers its setup for the activity to run.
using System;
using Android.Runtime;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public abstract class MvxAndroidApplication : global::Android.App.Application
    {
        protected MvxAndroidApplication() { }
        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    // An application with a setup of the core app TApplication.
    public abstract class MvxAndroidApplication<TSetup, TApplication> : MvxAndroidApplication
        where TSetup : MvxAndroidSetup, new()
        where TApplication : MvxApplication, new()
    {
        protected MvxAndroidApplication() { MvxAndroidSetupSingleton.RegisterSetupType<TSetup>(); }

        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            MvxAndroidSetupSingleton.RegisterSetupType<TSetup>();
        }
    }
}
