using System.Collections.Generic;

namespace MailHelper
{
    /// <summary>
    /// Read-only view of a message. Recipients is a list, whereas the string overload of SendEmail
    /// takes a semicolon-separated list.
    /// </summary>
    public interface IEmailMessage
    {
        /// <summary>
        /// Content message of the email
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Subject of the message to send
        /// </summary>
        string Subject { get; }

        /// <summary>
        /// Recipient list of the message
        /// </summary>
        List<string> Recipients { get; }
    }
}
