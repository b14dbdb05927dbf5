// Stand-in for Google Analytics in Play services (Xamarin.GooglePlayServices.Analytics), which needs Android: trackers record their hits in a list instead of sending them.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics : Java.Lang.Object
    {
        static GoogleAnalytics instance;
        public static GoogleAnalytics GetInstance(Context context) => instance = instance ?? new GoogleAnalytics();

        public bool AppOptOut { get; set; }
        public int LocalDispatchPeriod { get; private set; } = 1800;
        public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds) => LocalDispatchPeriod = dispatchPeriodInSeconds;
        public Tracker NewTracker(string trackingId) => new Tracker(this, trackingId);
    }

    public class Tracker : Java.Lang.Object
    {
        readonly GoogleAnalytics analytics;
        readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        internal Tracker(GoogleAnalytics analytics, string trackingId) { this.analytics = analytics; fields["&tid"] = trackingId; }

        // The hits sent, each with the tracker's fields, newest last.
        public List<IDictionary<string, string>> Hits { get; } = new List<IDictionary<string, string>>();
        public bool ExceptionReporting { get; private set; }
        public bool AdvertisingIdCollection { get; private set; }
        public bool AutoActivityTracking { get; private set; }

        /// <summary>
        /// Only the flag is kept in this stub; in the library, enabling it also makes the tracker
        /// report uncaught exceptions as hits.
        /// </summary>
        public void EnableExceptionReporting(bool enable) => ExceptionReporting = enable;
        public void EnableAdvertisingIdCollection(bool enabled) => AdvertisingIdCollection = enabled;
        /// <summary>
        /// Only the flag is kept here; in the library, enabling it sends a screen view each time an
        /// activity starts.
        /// </summary>
        public void EnableAutoActivityTracking(bool enabled) => AutoActivityTracking = enabled;
        public void SetScreenName(string screenName) => fields["&cd"] = screenName;

        public void Send(IDictionary<string, string> @params)
        {
            if (analytics.AppOptOut) return;
            var hit = new Dictionary<string, string>(fields);
            foreach (var p in @params) hit[p.Key] = p.Value;
            Hits.Add(hit);
        }
    }

    // Hit fields by their Measurement Protocol names.
    public class HitBuilders : Java.Lang.Object
    {
        public class HitBuilder : Java.Lang.Object
        {
            protected readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
            internal HitBuilder(string type) { Fields["&t"] = type; }
            public IDictionary<string, string> Build() => new Dictionary<string, string>(Fields);
        }

        public class ScreenViewBuilder : HitBuilder
        {
            public ScreenViewBuilder() : base("screenview") { }
        }

        public class EventBuilder : HitBuilder
        {
            public EventBuilder() : base("event") { }
            public EventBuilder SetCategory(string category) { Fields["&ec"] = category; return this; }
            public EventBuilder SetAction(string action) { Fields["&ea"] = action; return this; }
            public EventBuilder SetLabel(string label) { Fields["&el"] = label; return this; }
            public EventBuilder SetValue(long value) { Fields["&ev"] = value.ToString(); return this; }
            public EventBuilder SetCustomDimension(int index, string dimension) { Fields["&cd" + index] = dimension; return this; }
        }
    }
}
