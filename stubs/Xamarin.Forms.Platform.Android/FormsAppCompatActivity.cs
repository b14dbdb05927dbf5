// Stand-in for Xamarin.Forms' Android activity, which needs Android: it holds the Forms application and passes the activity's lifecycle to it.
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        bool started;
        bool sleeping;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        // Makes the app the current one; its MainPage is then what is on screen, and the app starts
        // when the activity starts. Its elements (a main page set later too), modal pages and what is added to them later are
        // attached to this platform (so pages can show alerts), and the main page and modal pages
        // fill the screen. The pages on screen get Appearing and Disappearing as they come and go.
        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            application.ModalPushing += (sender, e) => Track(e.Modal);
            application.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(Application.MainPage) && application.MainPage != null) Attach(application.MainPage); };
            Track(application);
            new PageVisibility(application);
        }

        static void Track(Element root)
        {
            root.DescendantAdded += (sender, e) => Attach(e.Element);
            Attach(root);
            if (root is Page page)
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
        }

        static void Attach(Element element)
        {
            if (element is VisualElement visual) visual.IsPlatformEnabled = true;
            if (element is View view) Platform.Render(view, Forms.Context);
            if (element is Page page && page.Parent is Application)
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            foreach (var child in ((IElementController)element).LogicalChildren)
                Attach(child);
        }

        // The app starts with the activity's first start, sleeps while the activity is stopped and
        // resumes with it.
        protected override void OnStart()
        {
            base.OnStart();
            if (!started && application != null)
            {
                started = true;
                application.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (sleeping) application?.SendResume();
            sleeping = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
            sleeping = true;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) => base.OnActivityResult(requestCode, resultCode, data);

        // Back goes to the Forms pages first (a modal or a pushed page is popped); the activity
        // closes only when no page takes it.
        public override void OnBackPressed()
        {
            var page = application?.MainPage;
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    page.Navigation.PopModalAsync();
            }
            else if (page?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }
    }
}
