/*
 * Shows or hides the scroll-down hints on the four inspection lists, and scrolls a list to its end
 * when its hint is tapped. Appearing handlers hide a hint once the list's last item comes into
 * view. Disappearing handlers compare the index of each item leaving the view with the index
 * stored by the previous call, kept in a per-list field shared across calls. Tap handlers jump to
 * the final item with animation.
 */
using System.Linq;
using ZenleFen.Helpers;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace ZenleFen.Views
{
    public partial class eDVIRInspection
    {
        void InCabListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // With 5 cab items, index 4 appearing hides the hint; any other index shows it again.
            cabScrollDownIndicator.IsVisible = e.ItemIndex != (ViewModel.Model.InCab.Count - 1);
        }
        void TrailerListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            trailerScrollDownIndicator.IsVisible = e.ItemIndex != (ViewModel.Model.Trailer.Count - 1);
        }
        void FrontAndEngineTapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            // Last() throws on an empty collection, so this needs the list to hold at least one
            // item.
            frontEngineListView.ScrollTo(ViewModel.Model.FrontEngine.Last(), ScrollToPosition.End, true);
        }
        void CouplingTapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            couplingListView.ScrollTo(ViewModel.Model.Coupling.Last(), ScrollToPosition.End, true);
        }
        void InCabTapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            inCabListView.ScrollTo(ViewModel.Model.InCab.Last(), ScrollToPosition.End, true);
        }
        void TrailerTapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            trailerListView.ScrollTo(ViewModel.Model.Trailer.Last(), ScrollToPosition.End, true);
        }
        void FrontEngineListView_OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // Rows that are not Items are ignored, because the cast yields null rather than
            // throwing.
            Models.Item item = e.Item as Models.Item;
            if (item != null)
            {
                var currentIdx = ViewModel.Model.FrontEngine.IndexOf(item);
                // The hint shows when the leaving item sits further down than the one that left
                // before it: after index 3 left, index 7 leaving shows it and index 2 hides it.
                // IndexOf gives -1 for an item not in the list.
                fgScrollDownIndicator.IsVisible = currentIdx > _frontEnginelastItemAppearedIdx;
                _frontEnginelastItemAppearedIdx = currentIdx;
            }
        }
        void CouplingListView_OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            Models.Item item = e.Item as Models.Item;
            if (item != null)
            {
                var currentIdx = ViewModel.Model.Coupling.IndexOf(item);
                exteriorScrollDownIndicator.IsVisible = currentIdx > _exteriorlastItemAppearedIdx;
                _exteriorlastItemAppearedIdx = currentIdx;
            }
        }

        void InCabListView_OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            Models.Item item = e.Item as Models.Item;
            if(item != null)
            {
                var currentIdx = ViewModel.Model.InCab.IndexOf(item);
                cabScrollDownIndicator.IsVisible = currentIdx > _incablastItemAppearedIdx;
                _incablastItemAppearedIdx = currentIdx;
            }
        }
        void TrailerListView_OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            Models.Item item = e.Item as Models.Item;
            if (item != null)
            {
                var currentIdx = ViewModel.Model.Trailer.IndexOf(item);
                trailerScrollDownIndicator.IsVisible = currentIdx > _trailerlastItemAppearedIdx;
                _trailerlastItemAppearedIdx = currentIdx;
            }
        }
    }
}
