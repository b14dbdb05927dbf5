// Stand-in for Firebase Analytics (Xamarin.Firebase.Analytics), which needs Android and Google services: events, screens and user properties are recorded, not sent.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics instance;
        public static FirebaseAnalytics GetInstance(Context context) => instance = instance ?? new FirebaseAnalytics();

        // What was logged, newest last.
        public List<(string Name, Bundle Parameters)> Events { get; } = new List<(string, Bundle)>();
        public Dictionary<string, string> UserProperties { get; } = new Dictionary<string, string>();
        public string CurrentScreen { get; private set; }

        public void LogEvent(string name, Bundle @params) => Events.Add((name, @params));
        public void SetUserProperty(string name, string value) => UserProperties[name] = value;
        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride) => CurrentScreen = screenName;
    }
}
