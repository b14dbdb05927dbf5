using System.Linq;
using Android.Content;
using MailHelper;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZenleFen.Android.EmailService))]
namespace ZenleFen.Android
{
    /// <summary>
    /// Hands an e-mail to the mail app with an ACTION_SEND intent: recipients, subject and text as
    /// its extras, the app's log file as its stream.
    /// </summary>
    public class EmailService : IEmail
    {
        /// <summary>
        /// A send intent always finds an app to take it.
        /// </summary>
        public bool CanSendEmail => true;

        public void SendEmail(IEmailMessage message)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.PutExtra(Intent.ExtraEmail, message.Recipients.ToArray());
            intent.PutExtra(Intent.ExtraSubject, message.Subject);
            intent.PutExtra(Intent.ExtraText, message.Message);
            intent.PutExtra(Intent.ExtraStream, global::Android.Net.Uri.Parse("file://" + EmailHelper.GetFile().Result.Path));
            intent.SetFlags(ActivityFlags.NewTask);
            global::Android.App.Application.Context.StartActivity(intent);
        }

        /// <summary>
        /// The recipients are separated by ";".
        /// </summary>
        public void SendEmail(string to, string subject, string message)
        {
            var recipients = to.Split(';').Select(r => r.Trim()).Where(r => r.Length > 0).ToList();
            SendEmail(new EmailMessage(null, subject, message) { Recipients = recipients });
        }
    }
}
