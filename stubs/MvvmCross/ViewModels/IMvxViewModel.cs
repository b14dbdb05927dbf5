// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System.ComponentModel;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    // The steps the navigation service and the pages drive.
    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void Prepare();
        Task Initialize();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ReloadState(IMvxBundle state);
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }
}
