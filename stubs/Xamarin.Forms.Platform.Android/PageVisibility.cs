// Stand-in for the part of Xamarin.Forms' Android platform that tells pages they are on screen (their native views attached or detached), which needs Android.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    // The pages on screen are the top modal page, or else the main page, with a master-detail
    // page's master and detail and a navigation or tabbed page's current page, in turn. Whenever
    // that changes (the main page, a master or detail, a push or pop, a modal), the pages that left
    // get Disappearing (innermost first) and the pages that came get Appearing (outermost first),
    // once the UI thread has finished what it is doing, as native views are attached after the
    // change that made them.
    sealed class PageVisibility
    {
        readonly Application application;
        List<Page> visible = new List<Page>();
        bool posted;

        public PageVisibility(Application application)
        {
            this.application = application;
            application.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(Application.MainPage)) Update(); };
            application.ModalPushed += (sender, e) => Update();
            application.ModalPopped += (sender, e) => Update();
            Update();
        }

        void Update()
        {
            if (posted)
                return;
            posted = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                posted = false;
                var now = OnScreen();
                var gone = visible.Except(now).Reverse().ToList();
                var come = now.Except(visible).ToList();
                foreach (var page in gone)
                    page.PropertyChanged -= PagePropertyChanged;
                foreach (var page in come)
                    page.PropertyChanged += PagePropertyChanged;
                visible = now;
                foreach (var page in gone)
                    page.SendDisappearing();
                foreach (var page in come)
                    page.SendAppearing();
            });
        }

        void PagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NavigationPage.CurrentPage) || e.PropertyName == nameof(MasterDetailPage.Master) || e.PropertyName == nameof(MasterDetailPage.Detail))
                Update();
        }

        List<Page> OnScreen()
        {
            var main = application.MainPage;
            var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            var pages = new List<Page>();
            Add(pages, top);
            return pages;
        }

        static void Add(List<Page> pages, Page page)
        {
            if (page == null)
                return;
            pages.Add(page);
            if (page is MasterDetailPage masterDetail)
            {
                Add(pages, masterDetail.Master);
                Add(pages, masterDetail.Detail);
            }
            else if (page is IPageContainer<Page> container)
                Add(pages, container.CurrentPage);
        }
    }
}
