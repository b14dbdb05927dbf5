// Stand-in for Xamarin.Essentials, whose netstandard build throws here: the platform is the one the Xamarin.Forms host runs as.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Defines only the Android platform, whereas Xamarin.Essentials also defines iOS, UWP and
    /// others.
    /// </summary>
    public readonly struct DevicePlatform
    {
        readonly string name;

        internal DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform(Xamarin.Forms.Device.Android);

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && other.name == name;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => new DevicePlatform(Xamarin.Forms.Device.RuntimePlatform);
    }
}
