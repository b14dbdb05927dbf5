// Stand-in for the MvvmCross.Forms package, which is not served here: only the members ZenleFen calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters
{
    // Shows a view model's page in Xamarin.Forms: the page is the class deriving from
    // MvxContentPage<ThatViewModel> or MvxMasterDetailPage<ThatViewModel>, placed as its
    // MvxMasterDetailPagePresentation attribute says (no attribute: pushed onto the detail).
    // A master-detail page becomes Application.Current.MainPage.
    public class MvxFormsPagePresenter : IMvxViewPresenter
    {
        private readonly Dictionary<Type, Type> _pageTypes = new Dictionary<Type, Type>();

        // Pages are handled on the UI thread: at once when called there, else queued to it.
        public Task Show(IMvxViewModel viewModel)
        {
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(() => ShowPage(viewModel)) : ShowPage(viewModel);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(() => ClosePage(viewModel)) : ClosePage(viewModel);
        }

        private async Task ShowPage(IMvxViewModel viewModel)
        {
            var pageType = FindPageType(viewModel.GetType());
            var page = (Page)Activator.CreateInstance(pageType);
            if (page is MvxContentPage contentPage)
                contentPage.ViewModel = viewModel;
            else
                ((MvxMasterDetailPage)page).ViewModel = viewModel;

            var application = Application.Current;
            if (page is MasterDetailPage root)
            {
                // Forms takes a master-detail page only with both parts set: an empty menu and
                // an empty navigation stand there until the first pages come.
                if (root.Master == null)
                    root.Master = new ContentPage { Title = root.Title ?? string.Empty };
                if (root.Detail == null)
                    root.Detail = new NavigationPage();
                application.MainPage = root;
                return;
            }

            var attribute = pageType.GetCustomAttribute<MvxMasterDetailPagePresentationAttribute>()
                ?? new MvxMasterDetailPagePresentationAttribute();
            var masterDetail = application.MainPage as MasterDetailPage;
            switch (attribute.Position)
            {
                case MasterDetailPosition.Root:
                    application.MainPage = attribute.WrapInNavigationPage ? new NavigationPage(page) : page;
                    break;
                case MasterDetailPosition.Master:
                    masterDetail.Master = page;
                    break;
                default:
                    if (!attribute.WrapInNavigationPage)
                    {
                        masterDetail.Detail = page;
                        break;
                    }
                    if (!(masterDetail.Detail is NavigationPage navigation))
                    {
                        masterDetail.Detail = new NavigationPage(page);
                        break;
                    }
                    await navigation.PushAsync(page);
                    if (attribute.NoHistory)
                    {
                        foreach (var earlier in navigation.Navigation.NavigationStack.Where(p => p != page).ToList())
                            navigation.Navigation.RemovePage(earlier);
                    }
                    break;
            }
        }

        // Takes the view model's page off the detail stack (or off MainPage's own stack when it is no master-detail);
        // the root page of a stack stays.
        private async Task<bool> ClosePage(IMvxViewModel viewModel)
        {
            var mainPage = Application.Current.MainPage;
            var navigation = (mainPage as MasterDetailPage)?.Detail?.Navigation ?? mainPage?.Navigation;
            var stack = navigation?.NavigationStack;
            var page = stack?.LastOrDefault(p => p.BindingContext == viewModel);
            if (page == null)
                return false;
            if (page != stack.Last())
                navigation.RemovePage(page);
            else if (await navigation.PopAsync() == null)
                return false;
            return true;
        }

        // The view model's own assembly is searched first, then every loaded assembly.
        private Type FindPageType(Type viewModelType)
        {
            lock (_pageTypes)
            {
                if (_pageTypes.TryGetValue(viewModelType, out var known))
                    return known;
                var pageType = new[] { viewModelType.Assembly }
                    .Concat(AppDomain.CurrentDomain.GetAssemblies())
                    .SelectMany(LoadableTypes)
                    .FirstOrDefault(t => !t.IsAbstract && IsPageFor(t, viewModelType));
                if (pageType == null)
                    throw new InvalidOperationException($"No page found for {viewModelType.FullName}");
                _pageTypes[viewModelType] = pageType;
                return pageType;
            }
        }

        private static bool IsPageFor(Type type, Type viewModelType)
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType
                    && (t.GetGenericTypeDefinition() == typeof(MvxContentPage<>) || t.GetGenericTypeDefinition() == typeof(MvxMasterDetailPage<>))
                    && t.GetGenericArguments()[0] == viewModelType)
                    return true;
            }
            return false;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
