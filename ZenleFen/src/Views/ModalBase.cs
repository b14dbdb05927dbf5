/*
 * A popup page around a supplied view. PageClosedTask finishes only when something completes the
 * completion source, which each instance creates fresh.
 */
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    public class ModalBase<T> : PopupPage
    {
        public Task<T> PageClosedTask => PageClosedTaskCompletionSource.Task;
        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }

        public ModalBase(View content)
        {
            base.Content = content;
            PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        }
    }
}
