// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    // Builds the view model through the container, prepares and initializes it, and has the
    // registered IMvxViewPresenter show its view; closing asks the presenter to take the view away.
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly Dictionary<IMvxViewModel, Action<object>> _pendingResults = new Dictionary<IMvxViewModel, Action<object>>();

        public event BeforeNavigateEventHandler BeforeNavigate;

        /// <summary>
        /// The presentation bundle and cancellation token are ignored in this stub, unlike
        /// MvvmCross, which hands the bundle to the presenter and honors cancellation.
        /// </summary>
        public async Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            var viewModel = Create<TViewModel>();
            viewModel.Prepare();
            await Show(viewModel);
        }

        public async Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = Create<TViewModel>();
            viewModel.Prepare(param);
            await Show(viewModel);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = Create<TViewModel>();
            var result = new TaskCompletionSource<TResult>();
            lock (_pendingResults)
                _pendingResults[viewModel] = value => result.TrySetResult(value is TResult typed ? typed : default(TResult));
            viewModel.Prepare(param);
            await Show(viewModel);
            return await result.Task;
        }

        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            return Close(viewModel, (object)null);
        }

        public Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            return Close(viewModel, (object)result);
        }

        private async Task<bool> Close(IMvxViewModel viewModel, object result)
        {
            var closed = await Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Close(viewModel);
            Action<object> complete;
            lock (_pendingResults)
            {
                if (_pendingResults.TryGetValue(viewModel, out complete))
                    _pendingResults.Remove(viewModel);
            }
            complete?.Invoke(result);
            return closed;
        }

        private TViewModel Create<TViewModel>() where TViewModel : IMvxViewModel
        {
            // These arguments carry no view model and no Cancel, unlike MvvmCross, where a
            // BeforeNavigate handler can see the target and cancel.
            BeforeNavigate?.Invoke(this, new MvxNavigateEventArgs());
            return (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
        }

        private static async Task Show(IMvxViewModel viewModel)
        {
            await viewModel.Initialize();
            await Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Show(viewModel);
        }

        private class MvxNavigateEventArgs : IMvxNavigateEventArgs
        {
        }
    }
}
