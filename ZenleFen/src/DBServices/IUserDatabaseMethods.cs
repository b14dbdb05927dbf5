/*
 * Contract for keeping app state in local tables: paired save and get calls per table, deletes for
 * user, fuel-price and scanned-vehicle data, and environment flags.
 */
using System;
using System.Collections.Generic;
using ZenleFen.DBModels;
using ZenleFen.Models;

namespace ZenleFen.DBServices
{
    public interface IUserDatabaseMethods
    {
        void SaveUserAgreeInfo(UserAgreement UserAgree);
        UserAgreement GetUserAgreeInfo();

        void SaveUserInfo(UserInformation UserInfo);
        UserInformation GetUserInfo();
        void UpdateUserInfo(UserInformation objUserInfo);
        void DeleteUserInfo();

        // FuelPriceCheck
        void SaveFuelPriceInfo(FuelPriceCheck fuelPriceInfo);
        FuelPriceCheck GetFuelPriceInfo();
        void DeleteFuelPriceInfo();

        // AppVersionCheck
        void SaveAppVersionInfo(AppVersionCheck appVersionInfo);
        AppVersionCheck GetAppVersionInfo();

        // Environment
        void LoadEnvironment(bool isDemoVersion);
        void LoadKioskMode(bool isKioskMode);
        bool CheckEnvironment();
        bool IsKioskMode();

        //Country
        void SaveCountryDetails(CountryDetails countryInfo);
        CountryDetails GetCountryDetails();
  
       
        void SaveKisokLocationInfo(KioskLocation LocationInfo);
        KioskLocation GetKisokLocationInfo();
        // Scan Vehicle
        void DeleteScannedVehicle();
        List<ScannedVehicleInformation> GetScannedVehicle();
        void SaveScannedVehicle(List<ScannedVechile> scannedVechileInfo);
        /// <summary>
        /// Matches on the argument's vehicleTypeName only; its other fields are ignored.
        /// </summary>
        void DeleteScannedVehicleUsingVehicleType(ScannedVehicleInformation vehicleType);
    }
}
