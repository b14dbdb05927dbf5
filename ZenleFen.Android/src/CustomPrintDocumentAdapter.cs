/*
 * Print adapter that hands an existing file on disk to the Android print framework without
 * changing it. Layout reports one document named after the file path. Write copies the file's
 * bytes into the descriptor the framework supplies and then reports all pages as written. The
 * string given to the constructor is both the path that is read and the document name.
 */
using Android.Graphics;
using Android.OS;
using Android.Print;
using _Android = Android;

namespace ZenleFen.Android
{
    class CustomPrintDocumentAdapter : _Android.Print.PrintDocumentAdapter
    {
        internal string FileToPrint { get; set; }

        internal CustomPrintDocumentAdapter(string fileDesc)
        {
            this.FileToPrint = fileDesc;

        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes,
            CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
        {
            // Checks for cancellation before building the document info; the framework is told the
            // layout was cancelled and gets no layout result.
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            var pdi = new PrintDocumentInfo.Builder(FileToPrint).SetContentType
            (PrintContentType.Document).Build();

            // Passing true reports the content as changed.
            callback.OnLayoutFinished(pdi, true);
        }

        public override void OnWrite(PageRange[] pages, _Android.OS.ParcelFileDescriptor destination,
            CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            Java.IO.InputStream input = null;
            Java.IO.OutputStream output = null;
            try
            {
                input = new Java.IO.FileInputStream(FileToPrint);
                output = new Java.IO.FileOutputStream(destination.FileDescriptor);

                var buf = new byte[1024];
                int bytesRead;

                // Copies in 1024-byte chunks until Read returns -1 at the end of the file; for
                // example, a 2500-byte file is written as 1024, 1024 and 452 bytes.
                while ((bytesRead = input.Read(buf)) > 0)
                {
                    output.Write(buf, 0, bytesRead);
                }

                // Reports all pages whatever ranges were requested, since the whole file has been
                // copied.
                callback.OnWriteFinished(new PageRange[] { PageRange.AllPages });

            }
            catch (Java.IO.FileNotFoundException )
            {
                //Catch exception
                callback.OnWriteFailed("File not found");
                return;
            }
            catch (System.Exception ex)
            {
                //Catch exception
                callback.OnWriteFailed(ex.Message);
                return;
            }
            finally
            {
                // Runs after success and after both failure paths; the null-conditionals cover
                // streams that were never opened because construction failed.
                try
                {
                    input?.Close();
                    output?.Close();
                }
                catch (Java.IO.IOException e)
                {
                    e.PrintStackTrace();
                }
            }
        }
    }
}
