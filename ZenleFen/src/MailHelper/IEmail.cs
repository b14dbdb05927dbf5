namespace MailHelper
{
    /// <summary>
    /// Callers should check CanSendEmail before sending, because the platform may have no mail
    /// account configured.
    /// </summary>
    public interface IEmail
    {
        /// <summary>
        /// Optional implementation to specify whether the system is configured to send mail
        /// </summary>
        bool CanSendEmail { get; }

        /// <summary>
        /// Send mail with specific message
        /// </summary>
        /// <param name="message"> Message with recipients, subject and message as main components</param>
        void SendEmail(IEmailMessage message);

        /// <summary>
        /// Send mail without using a specific message
        /// </summary>
        /// <param name="to">Recipient list seperated as ("person1@email.com;person2@email.com")</param>
        /// <param name="subject">Subject of the message</param>
        /// <param name="message">Message content portion of the email</param>
        void SendEmail(string to, string subject, string message);

    }
}
