using ZenleFen.DBModels;

using System.Collections.Generic;

using ZenleFen.Models;

namespace ZenleFen.DBServices
{
    /// <summary>
    /// Holds the single signed-in user's data plus settings such as the environment and kiosk mode.
    /// </summary>
    public interface IUserDatabaseMethods
    {
        /// <summary>
        /// Method to store basic user information which will be used across the application
        /// </summary>
        void SaveUserInfo(UserInformation UserInfo);

        /// <summary>
        /// Get current user info
        /// </summary>
        UserInformation GetUserInfo();

        /// <summary>
        /// Update user information based on the edit value
        /// </summary>
        void UpdateUserInfo(UserInformation objUserInfo);

        /// <summary>
        /// Delete user information in the User Information Table
        /// </summary>
        void DeleteUserInfo();

        /// <summary>
        /// to save User Privacy Agreement Information
        /// </summary>
        void SaveUserAgreeInfo(UserAgreement UserAgree);

        /// <summary>
        /// Retrieve the User Privacy agree info
        /// </summary>
        UserAgreement GetUserAgreeInfo();

        //saving fuel check price
        void SaveFuelPriceInfo(FuelPriceCheck fuelPriceInfo);

        FuelPriceCheck GetFuelPriceInfo();

        void DeleteFuelPriceInfo();

        //Environment

        void LoadEnvironment(bool isDemoVersion);
        /// <summary>
        /// Reports the environment stored by LoadEnvironment, typically whether demo mode is on.
        /// </summary>
        bool CheckEnvironment();
        //load country details by device specific
        void SaveCountryDetails(CountryDetails countryInfo);
        CountryDetails GetCountryDetails();

        //kiosk mode
        void LoadKioskMode(bool isKioskMode);
        bool IsKioskMode();
        /// <summary>
        /// Takes the service model list, but GetScannedVehicle returns the database model.
        /// </summary>
        void SaveScannedVehicle(List<ScannedVechile> scannedVechileInfo);
        List<ScannedVehicleInformation> GetScannedVehicle();
        void DeleteScannedVehicle();
        /// <summary>
        /// Deletes every scanned vehicle that matches the given entry's type.
        /// </summary>
        void DeleteScannedVehicleUsingVehicleType(ScannedVehicleInformation vehicleType);

        //save kiosk location
        void SaveKisokLocationInfo(KioskLocation LocationInfo);
        KioskLocation GetKisokLocationInfo();

    }
}
