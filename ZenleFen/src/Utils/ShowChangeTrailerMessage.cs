using Acr.UserDialogs;
using MvvmCross.Commands;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.Utils.Interfaces;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Action sheet for a trailer that is the only scanned vehicle: it can only be changed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ShowChangeTrailerMessage : IEditVehicleByScanningActionSheet
    {
        private readonly IDialog dialog;
        private readonly IMvxCommand changeAttachedTrailer;

        public ShowChangeTrailerMessage(IDialog dialog, IMvxCommand changeAttachedTrailer)
        {
            this.dialog = dialog;
            this.changeAttachedTrailer = changeAttachedTrailer;
        }

        public void ShowMessage()
        {
            dialog.ActionSheetAlert(new ActionSheetConfig()
                .Add(ResourceFile.ChangeTrailerText, () => changeAttachedTrailer.Execute())
                .SetCancel(ResourceFile.AlertCancelText));
        }
    }
}
