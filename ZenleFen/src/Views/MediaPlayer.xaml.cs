/*
 * Displays the given VimeoVideo as the binding context and toggles full screen. Each toggle,
 * close, appear and disappear sends a MessagingCenter message from this page. On Android the
 * toggle also resizes xamlPlayer inside its AbsoluteLayout.
 */
using Octane.Xamarin.Forms.VideoPlayer;
using ZalvoLix.ContactUs.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaPlayer : ContentPage
    {
        /// <summary>
        /// Starts false, so the first tap enters full screen and each later tap flips the state.
        /// </summary>
        bool isFullScreen = false;
        public MediaPlayer(VimeoVideo video)
        {
            InitializeComponent();

            this.On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = video;
        }

        void OnFullScreenClicked(object sender, EventArgs e)
        {
            if (!isFullScreen)
            {
                MessagingCenter.Send(this, "AllowLandscapeExplicity");
                if (Device.RuntimePlatform == Device.Android)
                {
                    // With SizeProportional, the width and height of 1 fill the whole layout.
                    AbsoluteLayout.SetLayoutBounds(xamlPlayer, new Rectangle(0.5, 0.5, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(xamlPlayer, AbsoluteLayoutFlags.SizeProportional);
                }
                isFullScreen = true;
            }
            else
            {
                MessagingCenter.Send(this, "PreventLandscape");
                if (Device.RuntimePlatform == Device.Android)
                {
                    // With All flags, 0.5, 0.5, 1, 0.5 centres the player at full width and half
                    // height.
                    AbsoluteLayout.SetLayoutBounds(xamlPlayer, new Rectangle(0.5, 0.5, 1, 0.5));
                    AbsoluteLayout.SetLayoutFlags(xamlPlayer, AbsoluteLayoutFlags.All);
                }
                isFullScreen = false;
            }
        }

        async void OnCloseVideo(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
            // Sent only once the pop has completed.
            MessagingCenter.Send(this, "PreventLandscape");
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Send(this, "FullUser");
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Send(this, "PreventLandscape");
        }
    }
}
