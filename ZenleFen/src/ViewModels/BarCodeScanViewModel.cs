/*
 * Runs a barcode scan screen that is opened with a BarCodeScanModel and returns a ScannedVehicle
 * result. Prepare keeps the incoming model. ScanResultCommand takes the scanned text, closes the
 * screen with that text as the result, and then copies it into the model. DeleteCommand closes the
 * screen with no result and marks the model as closed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmCross.Navigation;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Logging;
using ZXing;


using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.DBServices;
using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;


namespace ZenleFen.ViewModels
{
    public class BarCodeScanViewModel : MvxViewModel<BarCodeScanModel, ScannedVehicle>
    {
        public IMvxNavigationService NavigationService;
        public IMvxCommand ScanResultCommand { get; }
        public IMvxCommand DeleteCommand { get; }
        public BarCodeScanViewModel(IDialog dialog, IMvxLogProvider logProvider, IMvxNavigationService navigationService) 
        {

            NavigationService = navigationService;
            DeleteCommand = new MvxAsyncCommand(Delete);
            // The scanned text arrives as the command parameter and is passed on unchanged,
            // whether it is empty or null.
            ScanResultCommand = new MvxAsyncCommand<string>(ScanResult);

        }
 
         private async Task ScanResult(string vehicle)
        {
            ScannedVehicle scannedVehicle = new ScannedVehicle()
            {
                vehicle = vehicle

            };
            // Closing with a result completes the navigation the opener awaited. The model is
            // updated only after the close, on the object received in Prepare.
            await NavigationService.Close(this, scannedVehicle);          
            Model.Vehicle = vehicle;

        }
        public BarCodeScanModel Model { get; set; }
        public override void Prepare(BarCodeScanModel parameter)
        {
            Model = parameter;
        }
        public override async Task Initialize()
        {

        }

        private async Task Delete()
        {
            // When either roadside assistance flag is set, cancelling here is tracked as an
            // abandoned roadside case before the screen closes.
            if (App.IsFromRoadSideAssistance || App.IsFromRoadSideAssistanceEditVehicle)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Abandon", "Roadside_Action_Case_Cancel_DuringScan", 1);
            }
            await NavigationService.Close(this);
            // HasBeenClosed is set on the model shared through Prepare, so a caller holding that
            // object can tell that the scan was cancelled.
            Model.HasBeenClosed = true;
        }
    }
}
