// Stand-in for Android.App in Mono.Android (Android is the host, absent here): activities, the application, services and their manifest attributes.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public class Activity : ContextThemeWrapper
    {
        public virtual Intent Intent { get; set; }
        /// <summary>
        /// Starts Unspecified, ignoring the Activity attribute's ScreenOrientation; Android starts
        /// it at the orientation the manifest asks for.
        /// </summary>
        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public virtual IWindowManager WindowManager { get; } = new WindowManager();
        public virtual Window Window { get; }

        public Activity() { Window = new Window(this); }

        /// <summary>
        /// These bodies are empty here; Android's base lifecycle methods do framework work and
        /// throw when an override does not call them.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnUserInteraction() { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        /// <summary>
        /// Only passes "finish" and this activity's intent to Host.
        /// </summary>
        public virtual void Finish() => Host("finish", Intent);
        /// <summary>
        /// Finishes only this activity; Android also finishes the activities below it in the task
        /// that share its affinity.
        /// </summary>
        public virtual void FinishAffinity() => Finish();

        // For the host, which plays Android: it calls the protected lifecycle methods through these.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformStart() => OnStart();
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformDestroy() => OnDestroy();
        public void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);
    }

    public class Application : ContextWrapper
    {
        static Context context;

        public Application() { context = context ?? this; }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { context = context ?? this; }

        // The application's context (the first Application created).
        public static Context Context => context;
        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }
}
