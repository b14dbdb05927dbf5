// Stand-in for Xam.Plugin.Connectivity, which is not served here: reports this machine's network (DEVICE_OFFLINE=1 means none).
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    // Connected while some network interface other than loopback is up, unless DEVICE_OFFLINE is "1".
    // Changes are noticed by looking once a second while someone listens, and reported on the UI thread
    // as a phone reports them.
    sealed class MachineConnectivity : IConnectivity
    {
        ConnectivityChangedEventHandler changed;
        Timer timer;
        bool lastState;

        public bool IsConnected =>
            Environment.GetEnvironmentVariable("DEVICE_OFFLINE") != "1"
            && NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        public event ConnectivityChangedEventHandler ConnectivityChanged
        {
            add
            {
                lock (this)
                {
                    changed += value;
                    if (timer == null)
                    {
                        lastState = IsConnected;
                        timer = new Timer(_ => Check(), null, 1000, 1000);
                    }
                }
            }
            remove
            {
                lock (this)
                {
                    changed -= value;
                    if (changed == null && timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
            }
        }

        void Check()
        {
            var state = IsConnected;
            if (state == lastState)
                return;
            lastState = state;
            var handler = changed;
            if (handler != null)
                Device.BeginInvokeOnMainThread(() => handler(this, new ConnectivityChangedEventArgs()));
        }
    }
}
