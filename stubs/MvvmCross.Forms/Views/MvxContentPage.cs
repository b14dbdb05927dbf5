// Stand-in for the MvvmCross.Forms package, which is not served here: only the members ZenleFen calls.
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Views
{
    // A page whose view model is its binding context; appearing and disappearing drive the view model's steps.
    public class MvxContentPage : ContentPage
    {
        public MvxContentPage()
        {
            LayoutChanged += (sender, e) => OnLayoutChanged();
        }

        public object DataContext
        {
            get => BindingContext;
            set => BindingContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        // Called each time the page lays out its content again (Page.LayoutChanged).
        protected virtual void OnLayoutChanged()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.ViewDisappearing();
        }
    }

    public class MvxContentPage<TViewModel> : MvxContentPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }
    }
}
