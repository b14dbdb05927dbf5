/*
 * Android implementation of the device query used by shared code; the iPhone X check always
 * returns false here.
 */
using Android.OS;
using ZenleFen;
using ZenleFen.Android;
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZenleFen.Android
{
    public class DeviceInfoService : IDeviceInfo
    {
        public bool IsIphoneXDevice() { return false; }
    }
}
