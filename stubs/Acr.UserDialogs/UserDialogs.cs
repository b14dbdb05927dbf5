// Stand-in for Acr.UserDialogs' UserDialogs (package not served here): the one dialogs instance of the app.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        /// <summary>The dialogs of the app; a host reads its loading and toast state from the FormsUserDialogs it is.</summary>
        public static IUserDialogs Instance { get; } = new FormsUserDialogs();
    }
}
