/*
 * Sends screen views, events and user classification to Google Analytics and Firebase Analytics
 * through one shared instance from GetDataAcquisitionSInstance. Initialize must run first, because
 * it creates the static Analytics instance, tracker and Firebase handle that the tracking methods
 * dereference; MainActivity does this in OnCreate. Tracking calls return early while App.IsDemoApp
 * is set, and EnableDataAcquisition(false) sets it along with the Analytics opt-out. Each event
 * goes to both back ends, and TrackFireBaseEvents derives a single Firebase event name from the
 * Google Analytics category, action and label.
 */
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using ZenleFen.APIHelper;
using System;
using ZenleFen.Common;
using static Android.Gms.Analytics.HitBuilders;
using ZenleFen.ViewModels;
using Plugin.CurrentActivity;
using ZenleFen.DBModels;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;

namespace ZenleFen.Android
{
    public class DataAcquisitionService : IDataAcquisitionService
    {
        /// <summary>
        /// Lazily created singleton. The private constructor forces callers through
        /// GetDataAcquisitionSInstance.
        /// </summary>
        private static DataAcquisitionService thisObj;
        /// <summary>
        /// These are static, so the state set by Initialize is shared by every caller.
        /// </summary>
        private static GoogleAnalytics DataAcquisitionInstance;
        private static Tracker DataAcquisitionTracker;
        public static string Tracker = "YOUR_UAT_TRACKING_ID";
        static Firebase.Analytics.FirebaseAnalytics FirebaseAnalytics;
        private DataAcquisitionService()
        {
        }
        public static DataAcquisitionService GetDataAcquisitionSInstance()
        {
            return thisObj ?? (thisObj = new DataAcquisitionService());
        }
        public void Initialize(Context appContext)
        {
            string installer = global::Android.App.Application.Context.PackageManager.GetInstallerPackageName(global::Android.App.Application.Context.PackageName);
            DataAcquisitionInstance = global::Android.Gms.Analytics.GoogleAnalytics.GetInstance(appContext.ApplicationContext);

            // Hits are batched locally and dispatched every 10 seconds.
            DataAcquisitionInstance.SetLocalDispatchPeriod(10);       
            // The current API environment chooses the tracking property, so QA and UAT builds
            // report to separate properties.
            switch (APISettings.Instance.GetCurrentEnvironment())
            {
                case CurrentEnvironment.QA:
                    DataAcquisitionTracker = DataAcquisitionInstance.NewTracker("YOUR_QA_TRACKING_ID");
                    break;
                case CurrentEnvironment.UAT:
                    DataAcquisitionTracker = DataAcquisitionInstance.NewTracker("YOUR_UAT_TRACKING_ID");
                    break;
                default:
                    DataAcquisitionTracker = DataAcquisitionInstance.NewTracker("");
                    break;
            }
            DataAcquisitionTracker.EnableExceptionReporting(true);
            DataAcquisitionTracker.EnableAdvertisingIdCollection(true);
            // Automatic activity tracking is off, so screen views come only from explicit
            // TrackPageInformation calls and are named after the Forms page rather than the
            // Android activity.
            DataAcquisitionTracker.EnableAutoActivityTracking(false);
            FirebaseAnalytics = Firebase.Analytics.FirebaseAnalytics.GetInstance(appContext.ApplicationContext);
        }
        public void TrackPageInformation(string pageNameToTrack)
        {
            if (App.IsDemoApp)
            {
                return;
            }
            // The screen name is stored on the tracker, so it also tags later hits until the next
            // call changes it.
            DataAcquisitionTracker.SetScreenName(pageNameToTrack);
            DataAcquisitionTracker
                .Send(new ScreenViewBuilder().Build());
            // Firebase needs the current activity, which comes from CrossCurrentActivity and is
            // set by MainActivity on creation. The null argument leaves the screen class at its
            // default.
            FirebaseAnalytics.SetCurrentScreen(CrossCurrentActivity.Current.Activity, pageNameToTrack, null);
        }
        public void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue)
        {
            if (App.IsDemoApp)
            {
                return;
            }
            var eventParameters = new EventBuilder();
            // A null category, action or label is left unset rather than sent as empty, but the
            // value is always sent, including zero.
            if (eventCategory != null)
            {
                eventParameters.SetCategory(eventCategory);
            }
            if (eventAction != null)
            {
                eventParameters.SetAction(eventAction);
            }
            if (eventLabel != null)
            {
                eventParameters.SetLabel(eventLabel);
            }
            eventParameters.SetValue(eventValue);
            DataAcquisitionTracker.Send(eventParameters.Build());
            // The same fields, without the numeric value, also produce one Firebase event.
            TrackFireBaseEvents(eventCategory , eventAction, eventLabel);                               
        }
        /// <summary>
        /// Builds a Firebase event name from the Google Analytics fields. For example, category
        /// "Location", action "Search", label "Go" gives "Location_Search_Go". Most branches call
        /// methods on eventLabel, so those branches throw if it is null; a null eventAction is
        /// treated as empty.
        /// </summary>
        public void TrackFireBaseEvents(string eventCategory, string eventAction, string eventLabel)
        {
            string eventName = string.Empty;
            eventAction = eventAction ?? string.Empty;
            switch (eventCategory)
            {
                // Example: action "New signup" with label "Customer_Login" gives
                // "NewAlrarelCustomer_Login", because every occurrence of "Customer" in the label
                // is replaced.
                case "Registered_Profile":
                    if (eventAction.Contains("New"))
                    {
                        eventName = eventLabel.Replace("Customer", "NewAlrarelCustomer");
                    }
                    else if (eventAction.Contains("Existing"))
                    {
                        eventName = eventLabel.Replace("Customer", "ExistingAlrarelCustomer");
                    }
                    else
                    {
                        eventName = eventLabel;
                    }
                    break;               
                case "Location":
                    // Pin and LocationInfo actions use the label alone. For example, action
                    // "Filter" with label "Fuel" gives "Location_Fuel".
                    if (eventAction.Contains("Pin") || eventAction.Contains("LocationInfo"))
                    {
                        eventName = eventLabel;
                    }
                    else if (eventAction.Contains("Filter"))
                    {
                        eventName = eventCategory + "_" + eventLabel;
                    }
                    else
                    {
                        eventName = eventCategory + "_" + eventAction + "_" + eventLabel;
                    }
                    break;
                case "SSO_Profile":
                    // Label "Login" becomes "SSO_Login" unless the action mentions
                    // SSO_ChangePassword.
                    eventName = (eventAction.Contains("SSO_ChangePassword")) ? eventLabel : "SSO_" + eventLabel;
                    break;
                case "ContactUs":
                    eventName = (eventAction.Contains("DemoSystem")) ? eventCategory + "_" + eventLabel : eventLabel;
                    break;
                case "UVS":
                    eventName = eventAction + "_" + eventLabel; 
                    break;
                // The checks run in order, so an action that matches "VehicleNo" never reaches the
                // later tests. For example, action "VIN" with label "Vehicle_Added" gives
                // "EnteredVIN_Added".
                case "FuelReceipts_Vehicle":
                    if (eventAction.Contains("VehicleNo"))
                    {
                        eventName = eventLabel.Replace("Vehicle", "EnteredVehicleNo");
                    }
                    else if (eventAction.Contains("VIN"))
                    {
                        eventName = eventLabel.Replace("Vehicle", "EnteredVIN");
                    }
                    else if (eventAction.Contains("SelectedVehicle"))
                    {
                        eventName = eventLabel.Replace("Vehicle", "SelectedVehicle");
                    }
                    else if (eventAction.Contains("ScannedVehicle"))
                    {
                        eventName = eventLabel.Replace("Vehicle", "ScannedVehicle");
                    }
                    else
                    {
                        eventName = eventLabel;
                    }
                    break;
                case "Marketing":
                    // Only the category and action are used here; the label is ignored.
                    eventName = eventCategory + "_" + eventAction;
                    break;
                default:
                    eventName = eventLabel;
                    break;
            }
            // The event carries no parameters, so only its name distinguishes it.
            Bundle firebaseEventOptions = new Bundle();
            FirebaseAnalytics.LogEvent(eventName, firebaseEventOptions);
        }
        /// <summary>
        /// Sets Google Analytics custom dimensions on the caller's builder from the stored user
        /// record, then mirrors the same classification into Firebase user properties. This method
        /// doesn't send the builder.
        /// </summary>
        public void TrackUserProperties(EventBuilder builder)
        {
            var userInfo = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
            // A user without a transaction ID counts as anonymous, and dimension 2 (the role) is
            // then left unset.
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                // The employee check comes first, so an employee address wins even when IsCustomer
                // is also set.
                if (!string.IsNullOrEmpty(userInfo.userId) && userInfo.userId.Contains("@alrarel.com"))
                {
                    builder.SetCustomDimension(1, "Employee");
                }
                else if (userInfo.IsCustomer)
                {
                    builder.SetCustomDimension(1, "Customer");
                }
                else
                {
                    builder.SetCustomDimension(1, "NonCustomer");
                }

                // Roles are exclusive in this order, so a driver who is also a fleet manager is
                // reported as Driver.
                if (userInfo.IsDriver)
                {
                    builder.SetCustomDimension(2, "Driver");
                }
                else if (userInfo.IsFleetManager)
                {
                    builder.SetCustomDimension(2, "Fleet Manager");
                }
                else if (userInfo.IsRenter)
                {
                    builder.SetCustomDimension(2, "Renter");
                }
                else
                {
                    builder.SetCustomDimension(2, "Other");
                }

            }
            else
            {
                builder.SetCustomDimension(1, "Anonymous");
            }

            // The Firebase classification only tests for a null record. A stored user without a
            // transaction ID is therefore anonymous in Google Analytics but classified by flags in
            // Firebase.
            TrackFireBaseUserProperties(userInfo);
        }
        public void TrackFireBaseUserProperties(UserInformation userInfo)
        {
            if (userInfo != null)
            {
                if (!string.IsNullOrEmpty(userInfo.userId) && userInfo.userId.Contains("@alrarel.com"))
                {
                    FirebaseAnalytics.SetUserProperty("UserState", "Employee");
                }
                else if (userInfo.IsCustomer)
                {
                    FirebaseAnalytics.SetUserProperty("UserState", "Customer");
                }
                else
                {
                    FirebaseAnalytics.SetUserProperty("UserState", "NonCustomer");
                }

                if (userInfo.IsDriver)
                {
                    FirebaseAnalytics.SetUserProperty("UserRole", "Driver");
                }
                else if (userInfo.IsFleetManager)
                {
                    FirebaseAnalytics.SetUserProperty("UserRole", "Fleet Manager");
                }
                else if (userInfo.IsRenter)
                {
                    FirebaseAnalytics.SetUserProperty("UserRole", "Renter");
                }
                else
                {
                    FirebaseAnalytics.SetUserProperty("UserRole", "Other");
                }

            }
            else
            {
                // Only UserState is set here; UserRole is not touched.
                FirebaseAnalytics.SetUserProperty("UserState", "Anonymous");
            }
                
        }
        public void TrackExceptionInformation(string exceptionMessageToTrack, bool isFatalException)
        {        
        }
        public void EnableDataAcquisition(bool isEnabled)
        {
            // Disabling sets the demo flag, which makes the tracking methods above return early,
            // and opts out of Google Analytics. The Firebase instance is not switched off here.
            App.IsDemoApp = !isEnabled;
            DataAcquisitionInstance.AppOptOut = !isEnabled;
        }
        public bool CampaignMeasurement(string url, string pageNameToTrack = null)
        {
            return true;
        }
    }
}
