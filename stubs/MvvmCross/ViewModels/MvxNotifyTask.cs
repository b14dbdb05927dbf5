// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    // Starts a task without being awaited; a failure goes to onException, or stays in Task when none is given.
    public sealed class MvxNotifyTask
    {
        private MvxNotifyTask(Task task)
        {
            Task = task;
        }

        public Task Task { get; }

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
        {
            return new MvxNotifyTask(Watch(asyncAction, onException));
        }

        private static async Task Watch(Func<Task> asyncAction, Action<Exception> onException)
        {
            try
            {
                await asyncAction();
            }
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
            }
        }
    }
}
