/*
 * Handles the continue button on the inspection page: it alerts and stops when offline, certifies
 * the inspection on the last tab or when only trailer items exist, and otherwise moves to the next
 * tab.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenleFen.ViewModels;
using ZenleFen.Resources;
using ZenleFen.Utils;
using MvvmCross;
using MvvmCross.Commands;

using Rg.Plugins.Popup.Extensions;
using MvvmCross.Forms.Views;

namespace ZenleFen.Views
{
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        async void continueClicked(System.Object sender, System.EventArgs e)
        {
            if (!Connectivity.IsConnected)
            {
                await App.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader,
                                             ResourceFile.NetworkErrorMessage,
                                             ResourceFile.AlertOkText);
                // Returning here means nothing is certified and the tab stays put while offline.
                return;
            }
            if (_isLastTab)
            {
                await ViewModel.CertifyInspection();
            }
            else if ((ViewModel.Model?.Trailer?.Count > 0)
               && ((ViewModel.Model?.InCab?.Count ?? 0) == 0)
               && ((ViewModel.Model?.FrontEngine?.Count ?? 0) == 0)
               && ((ViewModel.Model?.Coupling?.Count ?? 0) == 0))
            {
                // Reached when Trailer has items and InCab, FrontEngine and Coupling are null or
                // empty; a null Trailer makes the lifted comparison false, so it falls through to
                // the next tab.
                await ViewModel.CertifyInspection();
            }
            else
            {
                this.inspectionTab.SelectNext();
            }
        }
    }
}
