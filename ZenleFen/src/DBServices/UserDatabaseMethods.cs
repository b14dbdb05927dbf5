/*
 * Reads and writes local app state through the static SQLite connection on ViewModelLocator. Most
 * tables are kept to one row: a save deletes every existing row and then inserts a newly built
 * one, and a get reads the first row or returns null. Scanned vehicles are the exception, a
 * multi-row table that is appended to and cleared in full or by type. Saves and deletes mostly log
 * errors, getters mostly return null or false, SaveAppVersionInfo drops errors without logging,
 * and IsKioskMode lets them propagate. LoadEnvironment and LoadKioskMode share the Environment
 * row.
 */
using System;
using System.Collections.Generic;
using LogHelper;
using ZenleFen.DBModels;
using ZenleFen.Models;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.DBServices
{
    [ExcludeFromCodeCoverage]
    public class UserDatabaseMethods : IUserDatabaseMethods
    {

        /// <summary>
        /// Because the delete runs before the new row is built, a null UserAgree throws after the
        /// table is already empty; the exception is logged and no agreement remains stored.
        /// </summary>
        public void SaveUserAgreeInfo(UserAgreement UserAgree)
        {
            try
            {
                // Query with a delete statement executes it and maps no rows; clearing first keeps
                // GetUserAgreeInfo's FirstOrDefault reading the only row.
                ViewModelLocator.sqliteconnection.Query<UserAgreement>("delete from UserAgreement");
                ViewModelLocator.sqliteconnection.Insert(new UserAgreement()
                {
                    isAgreed = UserAgree.isAgreed,
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }


        public UserAgreement GetUserAgreeInfo()
        {
            try
            {
                // FirstOrDefault reads at most one row and gives null on an empty table.
                var result = ViewModelLocator.sqliteconnection.Table<UserAgreement>().FirstOrDefault();

                if (result != null)
                {
                    // Returns a new object holding the flag rather than the instance the query
                    // built.
                    return new UserAgreement()
                    {
                        isAgreed = result.isAgreed
                    };
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds the new row field by field; a property added to UserInformation must be added
        /// here as well or it is stored at its default.
        /// </summary>
        public void SaveUserInfo(UserInformation UserInfo)
        {
            try
            {
                // Clearing first keeps the table to a single user row, which GetUserInfo and
                // UpdateUserInfo read with FirstOrDefault.
                ViewModelLocator.sqliteconnection.Query<UserInformation>("delete from UserInformation");
                ViewModelLocator.sqliteconnection.Insert(new UserInformation()
                {
                    transactionId = UserInfo.transactionId,
                    userId = UserInfo.userId,
                    HasLessee = UserInfo.HasLessee,
                    IsFleetManager = UserInfo.IsFleetManager,
                    IsOthers = UserInfo.IsOthers,
                    IsDriver = UserInfo.IsDriver,
                    IsRenter = UserInfo.IsRenter,
                    uid = UserInfo.uid,
                    roadAssistancePhoneNumber = UserInfo.roadAssistancePhoneNumber,
                    FirstName = UserInfo.FirstName,
                    LastName = UserInfo.LastName,
                    PhoneNumber = UserInfo.PhoneNumber,
                    Guid = UserInfo.Guid,
                    Email = UserInfo.Email,
                    IsCustomer = UserInfo.IsCustomer,
                    IsRentalCustomer = UserInfo.IsRentalCustomer,
                    UserBusinessName = UserInfo.UserBusinessName,
                    Rental = UserInfo.Rental,
                    approval_status = UserInfo.approval_status,
                    ScannedVehicle = UserInfo.ScannedVehicle,
                    IsVehicleScanned = UserInfo.IsVehicleScanned,
                    ScannedVehicleExpiry = UserInfo.ScannedVehicleExpiry,
                    UserInfo = UserInfo.UserInfo,
                    IsExistingUser = UserInfo.IsExistingUser,
                    Password = UserInfo.Password
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Returns a new UserInformation from the first stored row, or null when the table is empty
        /// or the read fails.
        /// </summary>
        public UserInformation GetUserInfo()
        {
            try
            {
                // Convert.ToString on a string returns that same string, so null text columns come
                // back as null, not empty.
                var result = ViewModelLocator.sqliteconnection.Table<UserInformation>().FirstOrDefault();
                if (result != null)
                {
                    // Each field, IsExistingUser included, is copied by hand from the stored row.
                    return new UserInformation()
                    {
                        transactionId = Convert.ToString(result.transactionId),
                        userId = Convert.ToString(result.userId),
                        HasLessee = result.HasLessee,
                        IsFleetManager = result.IsFleetManager,
                        IsOthers = result.IsOthers,
                        IsDriver = result.IsDriver,
                        IsRenter = result.IsRenter,
                        uid = Convert.ToString(result.uid),
                        roadAssistancePhoneNumber = Convert.ToString(result.roadAssistancePhoneNumber),
                        FirstName = Convert.ToString(result.FirstName),
                        LastName = Convert.ToString(result.LastName),
                        PhoneNumber = Convert.ToString(result.PhoneNumber),
                        Guid = Convert.ToString(result.Guid),
                        Email = Convert.ToString(result.Email),
                        IsCustomer = result.IsCustomer,
                        IsRentalCustomer = result.IsRentalCustomer,
                        UserBusinessName = Convert.ToString(result.UserBusinessName),
                        Rental = Convert.ToString(result.Rental),
                        approval_status = Convert.ToString(result.approval_status),
                        ScannedVehicle = Convert.ToString(result.ScannedVehicle),
                        IsVehicleScanned = result.IsVehicleScanned,
                        ScannedVehicleExpiry = result.ScannedVehicleExpiry,
                        UserInfo = Convert.ToString(result.UserInfo),
                        IsExistingUser = result.IsExistingUser,
                        Password = Convert.ToString(result.Password)
                    };
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Changes only transactionId and userId on the stored row and writes it back; every other
        /// field keeps its saved value.
        /// </summary>
        public void UpdateUserInfo(UserInformation objUserInfo)
        {
            try
            {
                // With no stored row, result is null, the next line throws, and the exception is
                // caught and logged with nothing written.
                var result = ViewModelLocator.sqliteconnection.Table<UserInformation>().FirstOrDefault();
                result.transactionId = objUserInfo.transactionId;
                result.userId = objUserInfo.userId;
                ViewModelLocator.sqliteconnection.Update(result);
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }
        /// <summary>
        /// Empties the user table; GetUserInfo returns null until SaveUserInfo stores a row again.
        /// </summary>
        public void DeleteUserInfo()
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<UserInformation>("delete from UserInformation");
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }



        /// <summary>
        /// Keeps one row: clears the table, then stores the rate-match flag and updated date from
        /// fuelPriceInfo.
        /// </summary>
        public void SaveFuelPriceInfo(FuelPriceCheck fuelPriceInfo)
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<FuelPriceCheck>("delete from FuelPriceCheck");
                ViewModelLocator.sqliteconnection.Insert(new FuelPriceCheck()
                {
                    IsMatchingRates = fuelPriceInfo.IsMatchingRates,
                    UpdatedDate = fuelPriceInfo.UpdatedDate
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Unlike the user and agreement getters, returns the instance the query built rather than
        /// a copy, or null when empty or on error.
        /// </summary>
        public FuelPriceCheck GetFuelPriceInfo()
        {
            try
            {
                var result = ViewModelLocator.sqliteconnection.Table<FuelPriceCheck>().FirstOrDefault();
                if (result != null)
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Empties the fuel-price table, so GetFuelPriceInfo returns null afterwards.
        /// </summary>
        public void DeleteFuelPriceInfo()
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<FuelPriceCheck>("delete from FuelPriceCheck");
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Same delete-then-insert as the other saves, keeping a single row; its empty catch drops
        /// any error without logging, which leaves the table empty if the insert fails after the
        /// delete.
        /// </summary>
        public void SaveAppVersionInfo(AppVersionCheck appVersionInfo)
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<AppVersionCheck>("delete from AppVersionCheck");
                ViewModelLocator.sqliteconnection.Insert(new AppVersionCheck()
                {
                    IsAppVersionChecked = appVersionInfo.IsAppVersionChecked,
                    VersionNumber = appVersionInfo.VersionNumber
                });
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns a copy of the stored version row, or null when there is none or the read fails.
        /// </summary>
        public AppVersionCheck GetAppVersionInfo()
        {
            try
            {
                var result = ViewModelLocator.sqliteconnection.Table<AppVersionCheck>().FirstOrDefault();
                if (result != null)
                {
                    return new AppVersionCheck()
                    {
                        IsAppVersionChecked = result.IsAppVersionChecked,
                        VersionNumber = result.VersionNumber
                    };
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Rewrites the single Environment row with the given demo flag and IsKiosk forced to
        /// false, so this clears any kiosk mode set earlier.
        /// </summary>
        public void LoadEnvironment(bool isDemoVersion)
        {

            try
            {
                ViewModelLocator.sqliteconnection.Query<DBModels.Environment>("delete from Environment");
                ViewModelLocator.sqliteconnection.Insert(new DBModels.Environment()
                {
                    IsDemoVersion = isDemoVersion,
                    IsKiosk = false
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Returns the stored demo flag, defaulting to false when there is no connection, no row or
        /// a read error.
        /// </summary>
        public bool CheckEnvironment()
        {
            var demoResult =false;
            try
            {
                // The null-conditional operators turn a missing connection into a null result
                // instead of an exception.
                var environmentResult = ViewModelLocator.sqliteconnection?.Table<DBModels.Environment>()?.FirstOrDefault();
                if (environmentResult != null)
                    demoResult = environmentResult.IsDemoVersion;
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
            return demoResult;
        }

        /// <summary>
        /// Replaces the stored country row with one built from countryInfo; a null countryInfo
        /// throws after the delete and is logged.
        /// </summary>
        public void SaveCountryDetails(CountryDetails countryInfo)
        {
            try
            {
                // CountryName is the primary key, but clearing first means the new row never
                // collides with an older one.
                ViewModelLocator.sqliteconnection.Query<CountryDetails>("delete from CountryDetails");
                ViewModelLocator.sqliteconnection.Insert(new CountryDetails()
                {
                    CountryName = countryInfo.CountryName,
                    Latitude = countryInfo.Latitude,
                    Longitude = countryInfo.Longitude,
                    CityName=countryInfo.CityName,
                    StateName=countryInfo.StateName
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Returns the stored country row itself, not a copy, or null when none exists or the read
        /// fails.
        /// </summary>
        public CountryDetails GetCountryDetails()
        {
            try
            {
                var result = ViewModelLocator.sqliteconnection.Table<CountryDetails>().FirstOrDefault();
                if (result != null)
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Mirror of LoadEnvironment: stores the kiosk flag and forces IsDemoVersion to false, so
        /// CheckEnvironment then reports false.
        /// </summary>
        public void LoadKioskMode(bool isKioskMode)
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<DBModels.Environment>("delete from Environment");
                ViewModelLocator.sqliteconnection.Insert(new DBModels.Environment()
                {
                    IsKiosk = isKioskMode,
                    IsDemoVersion = false
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Has no try block, so a failing query reaches the caller; a missing connection or row
        /// still gives false.
        /// </summary>
        public bool IsKioskMode()
        {
            var result = ViewModelLocator.sqliteconnection?.Table<DBModels.Environment>()?.FirstOrDefault();
            return result!=null && result.IsKiosk;
        }

        #region Scan Vehicle

        /// <summary>
        /// Maps each stored vehicle to a ScannedVehicleInformation; an empty table yields an empty
        /// list and a query failure yields null.
        /// </summary>
        public List<ScannedVehicleInformation> GetScannedVehicle()
        {
            try
            {
                // Query returns a List, so the as-cast in the loop keeps the same list rather than
                // producing null.
                var scannedVehicleResult = ViewModelLocator.sqliteconnection.Query<DBModels.ScannedVechile>("select * from ScannedVechile");
                if (scannedVehicleResult != null)
                {
                    List<ScannedVehicleInformation> scannedVehicleList = new List<ScannedVehicleInformation>();
                    foreach (var item in scannedVehicleResult as List<ScannedVechile>)
                    {
                        // Both number and vehicleNumber are filled from the stored vehicleNumber.
                        var information = new ScannedVehicleInformation()
                        {
                            number = item.vehicleNumber,
                            vin = item.vin,
                            accountNumber = item.accountNumber,
                            vehicleTypeName = item.vehicleTypeName,
                            vehicleNumber = item.vehicleNumber
                        };
                        scannedVehicleList.Add(information);
                    }
                    return scannedVehicleList;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Adds the scanned vehicles to the ones already stored; callers remove a replaced one by
        /// type first.
        /// </summary>
        public void SaveScannedVehicle(List<ScannedVechile> scannedVechileInfo)
        {
            try
            {
                // InsertAll adds each entry as a new row; the table has no primary key, so saving
                // an already stored vehicle adds a duplicate.
                ViewModelLocator.sqliteconnection.InsertAll(scannedVechileInfo);
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Removes every stored vehicle regardless of type.
        /// </summary>
        public void DeleteScannedVehicle()
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<ScannedVechile>("delete from ScannedVechile");
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Removes each stored vehicle whose vehicleTypeName equals the argument's, passed as a
        /// bound parameter; a null argument throws inside the try and is logged.
        /// </summary>
        public void DeleteScannedVehicleUsingVehicleType(ScannedVehicleInformation vehicleTypeName)
        {
            try
            {
                // A null type name is matched as an empty string, and since SQL equality never
                // matches NULL, rows with a null type name are left in place.
                ViewModelLocator.sqliteconnection.Query<ScannedVechile>("delete from ScannedVechile where vehicleTypeName= ?", vehicleTypeName.vehicleTypeName ?? string.Empty);
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        #endregion Scan Vehicle


         /// <summary>
         /// Keeps one kiosk location row: clears the table, then stores LocationInfo's code.
         /// </summary>
         public void SaveKisokLocationInfo(KioskLocation LocationInfo)
        {
            try
            {
                ViewModelLocator.sqliteconnection.Query<KioskLocation>("delete from KioskLocation");
                ViewModelLocator.sqliteconnection.Insert(new KioskLocation()
                {
                    locationCode = LocationInfo.locationCode
                });
            }
            catch (System.Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Returns a copy of the stored kiosk location, or null when none is stored or the read
        /// fails.
        /// </summary>
        public  KioskLocation GetKisokLocationInfo()
        {
            try
            {
                var result = ViewModelLocator.sqliteconnection.Table<KioskLocation>().FirstOrDefault();

                if (result != null)
                {
                    return new KioskLocation()
                    {
                        locationCode = result.locationCode
                    };
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
