// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    // What the navigation service asks of the platform: show the view of a view model, or take it away.
    public interface IMvxViewPresenter
    {
        Task Show(IMvxViewModel viewModel);
        Task<bool> Close(IMvxViewModel viewModel);
    }
}
