// Stand-in for Xamarin.Essentials, whose netstandard build throws here: a URI the app opens is handed to the host, which prints it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine("open: " + uri.OriginalString);
            return Task.FromResult(true);
        }
    }
}
