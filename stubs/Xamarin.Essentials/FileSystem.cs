// Stand-in for Xamarin.Essentials, whose netstandard build throws here: the app's cache is a folder in the ZenleFen folder under the user's local application data.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get
            {
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenleFen", "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
