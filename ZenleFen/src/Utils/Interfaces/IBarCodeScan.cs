using MvvmCross.Navigation;
using ZenleFen.DBModels;
using ZenleFen.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.Utils.Interfaces
{
    /// <summary>
    /// Platform specific interface implementation for scanning vehicle using barcode.
    /// </summary>
    public interface IBarCodeScan
    {
        /// <summary>
        /// Scanns the vehicle using barcode.
        /// </summary>
        /// <param name="BarcodeScanTitle"></param>
        /// <param name="isFromDriverScan"></param>
        /// <param name="textAlignment"></param>
        /// <returns></returns>
        Task<ScannedVehicle> Scan(UserInformation userInfo, IMvxNavigationService NavigationService, string BarcodeScanTitle = "",TextAlignment textAlignment = TextAlignment.Start, bool isFromDriverScan = true );
    }
}
