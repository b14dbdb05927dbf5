using System;

namespace ZenleFen.Interfaces
{
    /// <summary>
    /// Separates showing a user alert from reporting an exception for diagnostics.
    /// </summary>
    public interface IExceptionHandler
    {
        /// <summary>
        /// Display an error to the user
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="title">Error title</param>
        /// <param name="okText">Confirmation text</param>
        void ShowAlert(string message, string title, string okText);

        /// <summary>
        /// Report an exception
        /// </summary>
        /// <param name="exception">Exception to report</param>
        void ReportException(Exception exception);
    }
}
