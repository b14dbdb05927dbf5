using System;
using LogHelper;
using Xamarin.Forms;
using ZenleFen.Interfaces;
using ZenleFen.ViewModels;

namespace ZenleFen.Helpers.ExceptionHandler
{
    /// <summary>
    /// Shows error alerts through the app's dialog service and writes reported exceptions to the
    /// app log.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        public void ShowAlert(string message, string title, string okText)
        {
            // Callers are often on a background thread after a failed request.
            Device.BeginInvokeOnMainThread(() => ViewModelLocator.Locator.Dailog.Alert(message, title, okText));
        }

        public void ReportException(Exception exception)
        {
            Logging.WriteException(exception);
        }
    }
}
