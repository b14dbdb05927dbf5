/*
 * Shows an action sheet with two choices, change trailer and then remove trailer, plus a cancel
 * entry. Tapping a choice runs the matching command passed to the constructor. The dialog and both
 * commands are kept for the object's lifetime, so ShowMessage can be called more than once.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.Utils.Interfaces;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Action sheet for a trailer scanned together with another vehicle: it can be changed or
    /// removed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ShowChangeAndRemoveTrailerMessage : IEditVehicleByScanningActionSheet
    {
        private readonly IDialog dialog;
        private readonly IMvxCommand removeTrailerOrTractor;
        private readonly IMvxCommand changeAttachedTrailer;

        /// <summary>
        /// A null argument is stored as it is and only fails when ShowMessage or a tapped entry
        /// uses it.
        /// </summary>
        public ShowChangeAndRemoveTrailerMessage(IDialog dialog, IMvxCommand removeTrailerOrTractor, IMvxCommand changeAttachedTrailer)
        {
            this.dialog = dialog;
            this.removeTrailerOrTractor = removeTrailerOrTractor;
            this.changeAttachedTrailer = changeAttachedTrailer;
        }

        public void ShowMessage()
        {
            dialog.ActionSheetAlert(new ActionSheetConfig()
                .Add(ResourceFile.ChangeTrailerText, () => changeAttachedTrailer.Execute())
                .Add(ResourceFile.RemoveTrailerText, () => removeTrailerOrTractor.Execute())
                .SetCancel(ResourceFile.AlertCancelText));
        }
    }
}
