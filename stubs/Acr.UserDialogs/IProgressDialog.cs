// Stand-in for Acr.UserDialogs' progress dialog (package not served here): a loading indicator whose title can change.
using System;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }

        bool IsShowing { get; }

        void Show();

        void Hide();
    }
}
