/*
 * Hosts the Xamarin.Forms app in an Android activity and wires the platform to shared code.
 * OnCreate first sets layout resources and initializes each plugin, then records this activity for
 * CrossCurrentActivity. It also subscribes to MessagingCenter messages for settings, orientation
 * and the timer service, captures any deep link into App fields, starts analytics and stores the
 * screen size in density-independent units. Later overrides forward permission and activity
 * results to the plugins, reset the idle timer on each touch and track whether the app is in the
 * background.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using ZXing.Mobile;
using ZenleFen;
using Plugin.CurrentActivity;
using Android.Webkit;
using Android;
using Android.Content;
using Android.Locations;
using Plugin.Permissions.Abstractions;
using System;
using Xamarin.Forms;
using Plugin.Permissions;
using ZenleFen.Android.Services;
using ZenleFen.Helpers.IdleTimer;
using ZenleFen.Interfaces;
using MvvmCross;
using ZenleFen.ViewModels;
using ZenleFen.Views;
using ZenleFen.DBModels;
using ZenleFen.Models;
using XamForms.Controls;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms.Android;
using Xamarin.Forms.Platform.Android;
using MvvmCross.Forms.Platforms.Android.Views;
using CarouselView.FormsPlugin.Droid;
using FFImageLoading.Forms.Platform;
using System.Runtime.CompilerServices;
using ZenleFen.Helpers.IdleTimer.Messages;
using Serilog;
using NativeMedia;
using System.Net.NetworkInformation;
using Rg.Plugins.Popup;
using ZXing.Net.Mobile.Android;
using SegmentedControl.FormsPlugin.Android;
using ZenleFen.APIHelper;
using Result = Android.App.Result;

namespace ZenleFen.Android
{
	/// <summary>
	/// Orientation and screen-size changes are declared as handled, so rotation does not recreate
	/// the activity and rerun OnCreate.
	/// </summary>
	[Activity(Label = "ZenleFen", Icon = "@drawable/icon", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class MainActivity : MvxFormsAppCompatActivity
	{
        IDialog dialogs;
        private App application;
        protected override void OnCreate(Bundle bundle)
        {
            // The tab and toolbar layouts must be assigned before base.OnCreate so the Forms
            // AppCompat activity uses them.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            NativeMedia.Platform.Init(this, bundle);
            Forms.Init(this, bundle);
            XamForms.Controls.Droid.Calendar.Init();
            CarouselViewRenderer.Init();
            SegmentedControlRenderer.Init();
            CachedImageRenderer.Init(true);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            Rg.Plugins.Popup.Popup.Init(this);

            // The activity is recorded early because DataAcquisitionService and the screen-size
            // code below read CrossCurrentActivity.Current.Activity.
            CrossCurrentActivity.Current.Activity = this;
            CrossCurrentActivity.Current.Init(this, bundle);

            // Copies each Forms view's StyleId into the native ContentDescription, so the native
            // element can be found by that identifier.
            Forms.ViewInitialized += (object sender, ViewInitializedEventArgs e) =>
            {
                if (null != e && null != e.NativeView && null != e.View && !string.IsNullOrEmpty(e.View.StyleId))
                {
                    e.NativeView.ContentDescription = e.View.StyleId;
                }
            };

            // A "gps" message from LocationSearch opens the system location settings, and any
            // failure is swallowed.
            MessagingCenter.Subscribe<LocationSearch>(this, "gps", async (sender) =>
            {
                try
                {
                    Intent intent = new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
                    Forms.Context.StartActivity(intent);
                }
                catch (Exception ex)
                {
                    string strmsg = ex.Message;
                }
            });
            // MediaPlayer messages switch the orientation: FullUser follows the sensor and the
            // user's setting, Landscape forces landscape, and PreventLandscape returns to
            // portrait.
            MessagingCenter.Subscribe<MediaPlayer>(this, "FullUser", (sender) =>
            {
                this.RequestedOrientation = ScreenOrientation.FullUser;
            });

            MessagingCenter.Subscribe<MediaPlayer>(this, "AllowLandscapeExplicity", (sender) =>
            {
                this.RequestedOrientation = ScreenOrientation.Landscape;
            });

            MessagingCenter.Subscribe<MediaPlayer>(this, "PreventLandscape", (sender) =>
            {
                this.RequestedOrientation = ScreenOrientation.Portrait;
            });

            // For a deep link, the authority becomes App.NavigationPath and the query string
            // becomes App.NavigationQuery.
            var strAuthorityPath = this.Intent?.Data?.EncodedAuthority;
            if (!string.IsNullOrEmpty(strAuthorityPath))
            {
                Uri uri_ = new Uri(this.Intent?.Data.ToString());
                App.NavigationPath = strAuthorityPath;
                App.NavigationQuery = uri_.Query;
                // For a createappointment link with path "/ABC/xyz", the segments are "/", "ABC/"
                // and "xyz", so PMVehicle is "ABC" and PMToken is "xyz".
                if (uri_.Segments.Length > 2 && App.NavigationPath.ToLower().Contains("createappointment"))
                {
                    App.PMVehicle = uri_.Segments[1].Replace("/", "");
                    App.PMToken = uri_.Segments[2];
                }

            }

            // Initialize must run before any tracking call; the same singleton is then exposed to
            // the view models.
            DataAcquisitionService metricInstance = DataAcquisitionService.GetDataAcquisitionSInstance();
            metricInstance.Initialize(this);
            ViewModelLocator.AnalyticsService = DataAcquisitionService.GetDataAcquisitionSInstance();

            var displayMetrics = CrossCurrentActivity.Current.Activity.ApplicationContext.Resources.DisplayMetrics;
            int width = displayMetrics.WidthPixels;
            int height = displayMetrics.HeightPixels;
            // Pixels are converted to density-independent units and truncated. For example, 1080
            // px at density 2.625 gives 1079.5 / 2.625 = 411.
            var convertedResult = (width - 0.5f) / displayMetrics.Density;
            BaseContentPage.screenWidth = (int)convertedResult;
            convertedResult = (height - 0.5f) / displayMetrics.Density;
            BaseContentPage.screenHeight = (int)convertedResult;
            WireUpLongRunningTask();

        }

        void WireUpLongRunningTask()
        {
            // Start and stop messages from shared code control TimerService. Each message builds
            // an intent for the same service class, so they all address one service.
            MessagingCenter.Subscribe<StartTimerTaskMessage>(this, StartTimerTaskMessage.Key, (sender) =>
            {
                Intent timerService = new Intent(this, typeof(TimerService));
                StartService(timerService);
            });

            MessagingCenter.Subscribe<StopTimerTaskMessage>(this, StopTimerTaskMessage.Key, (sender) =>
            {
                Intent timerService = new Intent(this, typeof(TimerService));
                StopService(timerService);
            });
        }


        public override void OnUserInteraction()
        {
            base.OnUserInteraction();

            // Always reset the timer on user interaction.
            IdleTimer.Instance.ResetTimer();
        }
        public override void OnBackPressed()
        {
            // The popup plugin gets the back press first, and the default back action is passed as
            // the fallback for when no popup takes it.
            Popup.SendBackPressed(() => { base.OnBackPressed(); });
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
         {
            
         }

    public void OpenGPSSettings()
        {
        }

        protected override void OnResume()
        {
                // IsEnteredBackground is cleared on resume and set when state is saved, which
                // Android does as the activity leaves the foreground.
                App.IsEnteredBackground = false;
                base.OnResume();
        }


       protected override void OnSaveInstanceState(Bundle outState)
        {
        App.IsEnteredBackground = true;
        base.OnSaveInstanceState(outState);
    }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // Results go to the permissions plugin first, then to ZXing only when camera
            // permission is not denied, and finally to the base class.
            global::Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if ((CheckSelfPermission(Manifest.Permission.Camera)) != global::Android.Content.PM.Permission.Denied)
            {
                ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Only results that NativeMedia recognizes as its own are passed to it, and every
            // result still reaches the base class.
            if (NativeMedia.Platform.CheckCanProcessResult(requestCode, resultCode, data))
            {
                NativeMedia.Platform.OnActivityResult(requestCode, resultCode, data);
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
