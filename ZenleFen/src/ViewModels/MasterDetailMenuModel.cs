/*
 * Observable flag telling the menu whether a vehicle has been scanned; every set raises a change
 * notification, even when the value is unchanged.
 */
using MvvmCross.Commands;
using ZenleFen.Models;
using ZenleFen.Resources;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class MasterDetailMenuModel: ObservableBase
    {
        private bool isVehicleScanned = false;
        public bool IsVehicleScanned {
            get {
                return this.isVehicleScanned;
            }
            set {
                this.isVehicleScanned = value;
                RaisePropertyChanged("IsVehicleScanned");
            }
        }
    }
}
