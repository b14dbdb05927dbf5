/*
 * Android implementation of IApplicationObjects. The constructor creates one dialog service and
 * one network-check service, and the two read-only properties return those same instances for the
 * object's lifetime.
 */
using Android.Content.Res;
using ZenleFen.Interfaces;
using ZenleFen.Utils;

namespace ZenleFen.Android
{
    public class AndroidApplicationObjects : IApplicationObjects
    {
        private IDialog userDialogs;
        private INetworkInterface networkInterface;

        public AndroidApplicationObjects(AssetManager assManager)
        {
            this.userDialogs = new Dialogs();
            this.networkInterface = new AndroidNetworkInterface();
        }

        public IDialog Dialogs
        {
            get { return this.userDialogs; }
        }

        public INetworkInterface NetworkInteface
        {
            get { return this.networkInterface; }
        }
    }
}
