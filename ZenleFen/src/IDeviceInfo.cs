/*
 * Declares a single check for whether the device is an iPhone X.
 */
namespace ZenleFen
{
    public interface IDeviceInfo
    {
        bool IsIphoneXDevice();
    }
}
