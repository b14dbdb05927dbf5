/*
 * Runs the barcode scan flow: after a permission check it opens BarCodeScanViewModel through
 * MvvmCross navigation with a BarCodeScanModel. It returns the ScannedVehicle that screen
 * produces, marked with whether permission was granted. Failures and null results come back as a
 * canceled ScannedVehicle instead of an exception. A companion validator uses UserInformation role
 * flags to decide whether a user counts as a driver for the schedule service.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using ZenleFen.DBModels;
using ZenleFen.Utils.Interfaces;
using ZenleFen.ViewModels;
using ZenleFen.Resources;
using Xamarin.Forms;
using ZenleFen.Models;

namespace ZenleFen.Utils
{
    public class BarCodeScan : IBarCodeScan
    {
        /// <summary>
        /// Set only on the granted path and never reset, so a later denied or failed call on the
        /// same instance reports the earlier true value.
        /// </summary>
        private bool HasPermission { get; set; }

        public async Task<ScannedVehicle> Scan(UserInformation userInfo, IMvxNavigationService NavigationService, string BarcodeScanTitle = "", TextAlignment textAlignment = TextAlignment.Start, bool isFromDriverScan = true)
        {
            ValidateDriverInScheduleService driverValidation = new ValidateDriverInScheduleService();
            var scannedVehicle = new ScannedVehicle();
            try
            {
                if (await PermissionHelper.CheckPermissions())
                {
                    var model = new BarCodeScanModel();

                    var widthScreen = BaseContentPage.screenWidth;
                    var heightScreen = BaseContentPage.screenHeight;

                    // Screens at most 375 by 667 get the shorter prompt, so 375x667 qualifies and
                    // 414x896 does not; a caller-supplied title wins either way.
                    if (widthScreen <= 375 && heightScreen <= 667)
                    {
                        model.BarCodeScanTitle = string.IsNullOrEmpty(BarcodeScanTitle) ? ResourceFile.DriverPromptBenefitsDescSmallDevices : BarcodeScanTitle;
                    }
                    else
                    {
                        model.BarCodeScanTitle = string.IsNullOrEmpty(BarcodeScanTitle) ? ResourceFile.DriverPromptBenefitsDesc : BarcodeScanTitle;
                    }
                    model.IsFromDriverScan = isFromDriverScan;
                    model.VerticalTextAlignment = textAlignment;
                    HasPermission = true;
                    scannedVehicle = await NavigationService.Navigate<BarCodeScanViewModel, BarCodeScanModel, ScannedVehicle>(model);
                    
                    // A null navigation result is turned into an exception so the catch reports it
                    // as canceled, with HasPermission already true.
                    if (scannedVehicle == null) throw new NullReferenceException();
                    scannedVehicle.HasPermission = HasPermission;
                }
                else
                {
                    return new ScannedVehicle
                    {
                        HasPermission = HasPermission,
                        IsCanceled = false,
                    };
               }

            }
            catch (Exception)
            {
                // Any exception, whether from the permission check or from navigation, yields
                // IsCanceled true.
                scannedVehicle = new ScannedVehicle
                {
                    HasPermission = HasPermission,
                    IsCanceled = true
                };
                return scannedVehicle;
            }


            return scannedVehicle;
        }
    }

    /// <summary>
    /// Validate driver entry.
    /// </summary>
    class ValidateDriverInScheduleService : IValidateDriver<UserInformation>
    {
        /// <summary>
        /// Validates the entry.
        /// </summary>
        /// <param name="entry">Entry.</param>
        /// <param name="HasSharedAccount">If sets to <c>true</c> has shared account.</param>
        public bool Validate(UserInformation entry, bool HasSharedAccount = false)
        {
            // The first term is covered by IsDriver alone, so this is true for a driver, fleet
            // manager or renter who has no lessee and is not a customer.
            return ((entry.IsDriver && entry.IsOthers) || (entry.IsFleetManager || entry.IsRenter || entry.IsDriver)) && (!entry.HasLessee && !entry.IsCustomer);
        }
    }
}
