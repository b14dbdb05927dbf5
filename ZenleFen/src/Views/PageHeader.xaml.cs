/*
 * Page header that shows a title and exposes its XAML images and layouts so the hosting page can
 * adjust them, and forwards swipe gestures from its inner view as its own events.
 */
using Rg.Plugins.Popup.Services;
using ZenleFen.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageHeader : StackLayout
    {
        public PageHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These getters expose the XAML-generated fields so a page can hide or hook them.
        /// </summary>
        public Image BackImage => imageBack;
        public Image DeleteImage => imageDelete;
        public StackLayout DeleteImageLayout => deleteLayout;
        public StackLayout BackArrowImageLayout => backArrowLayout;
        public StackLayout HeaderLabelLayout => headerLabelLayout;

        public void GetheaderDetails(string headerText)
        {
            headerLabel.Text = headerText;
        }

        private void btnBackClicked_Tapped(object sender, EventArgs e)
        {
        }

        private void Deleteimg_Tapped(object sender, EventArgs e)
        {
        }

        public event EventHandler SwipeUP;
        /// <summary>
        /// Re-raises with this header as sender; without subscribers nothing happens.
        /// </summary>
        private void swipeView_SwipeUP(object sender, EventArgs e)
        {
                SwipeUP?.Invoke(this, e);
        }

        public event EventHandler SwipeDown;
        private void swipeView_SwipeDown(object sender, EventArgs e)
        {
                SwipeDown?.Invoke(this, e);
        }
    }
}
