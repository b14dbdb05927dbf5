/*
 * Holds bindable state for an eDVIR vehicle action screen: a busy flag, a list of scanned
 * vehicles, and the chosen vehicle and trailer numbers. Each setter stores the value and raises a
 * change notification under the property's name, so bound views update.
 */
using System.Collections.ObjectModel;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using ZenleFen.Models;
using Plugin.Connectivity.Abstractions;
using ZenleFen.Resources;
using Plugin.Connectivity;
using Acr.UserDialogs;

namespace ZenleFen.ViewModels
{
    public class eDVIRActionModel : ObservableBase
    {


        bool showBusyIndicator = false;
        public bool ShowBusyIndicator
        {
            get
            {
                return showBusyIndicator;
            }
            set
            {
                showBusyIndicator = value;
                RaisePropertyChanged("ShowBusyIndicator");
            }
        }


        /// <summary>
        /// The notification string names the property, not this field, so it must be kept in step
        /// with the property name if either is renamed.
        /// </summary>
        ObservableCollection<ScannedVehicleInformation> driverVehicleList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList
        {
            get
            {
                return driverVehicleList;
            }
            set
            {

                // Only replacing the whole collection raises this notification; adding or removing
                // items raises just the collection's own events.
                driverVehicleList = value;
                RaisePropertyChanged("DriverVehicleInfoList");
            }
        }

        string vehicleNumber;
        public string VehicleNumber
        {
            get
            {
                return vehicleNumber;
            }
            set
            {
                vehicleNumber = value;
                RaisePropertyChanged("VehicleNumber");
            }


        }


        string trailerNumber;
        public string TrailerNumber
        {
            get
            {
                return trailerNumber;
            }
            set
            {
                trailerNumber = value;
                RaisePropertyChanged("TrailerNumber");
            }
        }

    }
}
