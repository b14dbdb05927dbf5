/*
 * Holds an outgoing email's recipients, subject and body. Both constructors leave Subject and
 * Message as empty strings rather than null. The recipient list is created on first read.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MailHelper
{
    public class EmailMessage : IEmailMessage
    {
        List<string> _recipients;
        public EmailMessage(string to)
        {
            // A null, empty or whitespace address adds no recipient, which leaves the list empty.
            if (!string.IsNullOrWhiteSpace(to))
                Recipients.Add(to);
            Subject = string.Empty;
            Message = string.Empty;
        }

        /// <summary>
        /// Runs the single-argument constructor first for the recipient, then replaces null subject
        /// or message with empty strings.
        /// </summary>
        public EmailMessage(string to = null, string subject = null, string message = null)
            : this(to)
        {
            Subject = subject ?? string.Empty;
            Message = message ?? string.Empty;
        }
        public string Message { get; set; }
        public string Subject { get; set; }
        public List<string> Recipients
        {
            get
            {
                // Created on first access, so the getter never returns null unless the setter was
                // given null and the next read recreates an empty list.
                return _recipients ?? (_recipients = new List<string>());
            }
            set
            {
                _recipients = value;
            }
        }
    }
}
