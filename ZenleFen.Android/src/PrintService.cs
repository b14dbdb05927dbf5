/*
 * Prints a document stream by copying it to a file in the app's personal folder and handing that
 * file to the Android print manager through CustomPrintDocumentAdapter.
 */
using System;
using Xamarin.Forms;
using Android.App;
using System.IO;
using Android.Content;
using Android.Provider;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.PrintService))]
namespace ZenleFen.Android
{
    class PrintService : IPrintService
    {
        public void Print(Stream inputStream, string fileName)
        {
            // Seekable streams are rewound so the whole content is copied even after an earlier
            // read. File.Create overwrites any existing file with the same name.
            if (inputStream.CanSeek)
                inputStream.Position = 0;

            var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), fileName);
            using (var fileStream = File.Create(path))
            {
                inputStream.CopyTo(fileStream);
            }
            var printManager = (global::Android.Print.PrintManager)Forms.Context.GetSystemService(global::Android.Content.Context.PrintService);
            var printAdapter = new CustomPrintDocumentAdapter(path);
            // The print job is named after the file, and null attributes leave the print settings
            // at their defaults.
            printManager.Print(fileName, printAdapter, null);
        }
    }
}
