/*
 * Copies a stream into a file of the given name in the app cache directory and returns the full
 * path. Any existing file with that name is deleted first.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ZenleFen.LogFuelReceiptMediaHelper
{
    static class SaveToCache
    {
        public static async Task<string> SaveToCacheAsync(Stream data, string fileName)
        {
            string filePath = Path.Combine(FileSystem.CacheDirectory, fileName);

            if (File.Exists(filePath))
                File.Delete(filePath);

            var stream = File.Create(filePath);

            await data.CopyToAsync(stream);
            stream.Close();
            return filePath;
        }
    }
}
