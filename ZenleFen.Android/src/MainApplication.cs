using System;
using Android.App;
using Android.Runtime;
using MvvmCross.Platforms.Android.Views;

namespace ZenleFen.Android
{
    /// <summary>
    /// The app's Android application: registers Setup, which MainActivity runs to start CoreApp and
    /// the Forms App.
    /// </summary>
    [Application]
    public class MainApplication : MvxAndroidApplication<Setup, CoreApp>
    {
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
