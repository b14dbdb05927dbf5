// Stand-in for Android.Locations and Android.Print in Mono.Android (Android is the host, absent here): the position comes from DEVICE_LOCATION; printing writes the document to a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.OS;

namespace Android.Locations
{
    public enum Accuracy
    {
        NoRequirement = 0,
        Fine = 1,
        Coarse = 2,
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public virtual double Latitude { get; set; }
        public virtual double Longitude { get; set; }
        public virtual float Accuracy { get; set; }
    }

    // The device's position is DEVICE_LOCATION ("lat,lng"); unset means location is off.
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";

        static Location Current(string provider)
        {
            var value = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
            if (string.IsNullOrEmpty(value)) return null;
            var parts = value.Split(',');
            return new Location(provider)
            {
                Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture),
                Accuracy = 10,
            };
        }

        public virtual IList<string> AllProviders => new List<string> { GpsProvider, NetworkProvider, PassiveProvider };
        public virtual bool IsProviderEnabled(string provider) => provider != PassiveProvider && Current(provider) != null;
        public virtual IList<string> GetProviders(bool enabledOnly) => enabledOnly ? AllProviders.Where(IsProviderEnabled).ToList() : AllProviders;
        /// <summary>
        /// The criteria are ignored here, whereas Android returns only the providers that meet
        /// them.
        /// </summary>
        public virtual IList<string> GetProviders(Criteria criteria, bool enabledOnly) => GetProviders(enabledOnly);
        public virtual Location GetLastKnownLocation(string provider) => IsProviderEnabled(provider) ? Current(provider) : null;

        // The device's one location service keeps its listeners, whichever manager registered them.
        static readonly List<(string provider, ILocationListener listener)> listeners = new List<(string, ILocationListener)>();

        // The fix is delivered on the main thread, after the call returns, and again each time the device moves.
        public virtual void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            // Here minTimeMs and minDistanceM are ignored, so every Moved call reaches each
            // listener, whereas Android spaces updates by them.
            listeners.Add((provider, listener));
            Deliver(provider, listener);
        }

        static void Deliver(string provider, ILocationListener listener)
        {
            var location = new LocationManager().GetLastKnownLocation(provider);
            if (location != null)
                Looper.MainLooper.Post(() => listener.OnLocationChanged(location));
        }

        // The host's device has moved to the DEVICE_LOCATION it now holds.
        public static void Moved() => listeners.ForEach(l => Deliver(l.provider, l.listener));
    }

}

namespace Android.Print
{
    public enum PrintContentType
    {
        Document = 0,
        Photo = 1,
    }

    public class PageRange : Java.Lang.Object
    {
        public static PageRange AllPages { get; } = new PageRange();
    }

    public class PrintAttributes : Java.Lang.Object
    {
    }

    public class PrintJob : Java.Lang.Object
    {
        internal PrintJob(string path) { Path = path; }
        // Where the printed document went.
        public string Path { get; }
    }

    public class PrintDocumentInfo : Java.Lang.Object
    {
        PrintDocumentInfo(string name, PrintContentType type) { Name = name; ContentType = type; }
        public string Name { get; }
        public PrintContentType ContentType { get; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly string name;
            PrintContentType type;
            public Builder(string name) { this.name = name; }
            public Builder SetContentType(PrintContentType type) { this.type = type; return this; }
            public PrintDocumentInfo Build() => new PrintDocumentInfo(name, type);
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);
        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);

        public abstract class LayoutResultCallback : Java.Lang.Object
        {
            public virtual void OnLayoutCancelled() { }
            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) { }
        }

        public abstract class WriteResultCallback : Java.Lang.Object
        {
            public virtual void OnWriteFinished(PageRange[] pages) { }
            public virtual void OnWriteFailed(string error) { }
        }
    }

    // The print spooler: lays the document out, has the adapter write it to a file in the temp
    // folder, and reports it as one line.
    public class PrintManager : Java.Lang.Object
    {
        /// <summary>
        /// Here layout and write run synchronously on the caller's thread and no print dialog is
        /// shown, whereas Android's Print opens the system print UI and calls the adapter later.
        /// </summary>
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var layout = new Layout();
            documentAdapter.OnLayout(null, attributes ?? new PrintAttributes(), new CancellationSignal(), layout, new Bundle());
            // Here null comes back when the adapter did not finish layout during OnLayout, whereas
            // Android still returns a job.
            if (layout.Info == null) return null;
            var path = Path.Combine(Path.GetTempPath(), "print-" + Path.GetFileName(printJobName));
            var write = new Write();
            documentAdapter.OnWrite(new[] { PageRange.AllPages }, new ParcelFileDescriptor(path), new CancellationSignal(), write);
            Console.WriteLine(write.Done ? $"print: {printJobName} -> {path}" : $"print failed: {printJobName}");
            return new PrintJob(path);
        }

        sealed class Layout : PrintDocumentAdapter.LayoutResultCallback
        {
            public PrintDocumentInfo Info;
            public override void OnLayoutFinished(PrintDocumentInfo info, bool changed) => Info = info;
        }

        sealed class Write : PrintDocumentAdapter.WriteResultCallback
        {
            public bool Done;
            public override void OnWriteFinished(PageRange[] pages) => Done = true;
        }
    }
}
