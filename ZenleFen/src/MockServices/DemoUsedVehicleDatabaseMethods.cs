/*
 * Serves used-vehicle inventory in demo mode from the UsedVehicles SQLite table.
 * LoadUsedVehicleSalesData stores one row per vehicle type, holding JSON text from DemoData
 * resources. The getters fetch a row by its VehicleType key, deserialize the JSON into
 * UVSInventory and map it to the DTOs the app uses. Every method logs and swallows exceptions, and
 * the getters then return an empty object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZenleFen.Resources;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.ViewModels;
using ZalvoLix.UsedVehicles.Models.Dto;

namespace ZenleFen.MockServices
{
    public class DemoUsedVehicleDatabaseMethods : IDemoUsedVehicleDatabaseMethods
    {
        /// <summary>
        /// Fallback results, rebuilt at the start of each getter call and returned when no row is
        /// found or reading fails.
        /// </summary>
        private UsedVehicleDetailsWithSorting usedVehicleResponse;
        private List<UsedVehicleSales> usedVehicleSalesList;

        public void LoadUsedVehicleSalesData()
        {
            try
            {
                // VehicleType is the primary key, so the table is emptied first; inserting the
                // five rows over existing ones would throw on the first duplicate key.
                ViewModelLocator.sqliteconnection.Query<UsedVehicles>("delete from UsedVehicles");

                //TRUCK details
                ViewModelLocator.sqliteconnection.Insert(new UsedVehicles { VehicleType = "TRUCK",Data = ZenleFen.Resources.DemoData.TruckDetails});

                //TRACTOR details
                ViewModelLocator.sqliteconnection.Insert(new UsedVehicles { VehicleType = "TRACTOR", Data = ZenleFen.Resources.DemoData.TractorDetails });

                //TRAILER details
                ViewModelLocator.sqliteconnection.Insert(new UsedVehicles { VehicleType = "TRAILER", Data = ZenleFen.Resources.DemoData.TrailerDetails });

                //SPECIALIZED details
                ViewModelLocator.sqliteconnection.Insert(new UsedVehicles { VehicleType = "SPECIALIZED", Data = ZenleFen.Resources.DemoData.SpecializedDetails });

                //VehicleTypes details(Category)
                ViewModelLocator.sqliteconnection.Insert(new UsedVehicles { VehicleType = "VehicleTypes", Data = ZenleFen.Resources.DemoData.VehicleTypes });

            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public void DeleteUsedVehicleSalesData()
        {
            try
            {
                // Only the rows are removed; the table itself stays in place.
                ViewModelLocator.sqliteconnection.Query<UsedVehicles>("delete from UsedVehicles");
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public UsedVehicleDetailsWithSorting GetVehicleTypeDetails(string vehicleType, int vehicleCount)
        {
            usedVehicleResponse = new UsedVehicleDetailsWithSorting();
            try
            {
                // Matches the key exactly, case included; for example "truck" finds no row, and
                // the empty fallback is returned.
                var data = ViewModelLocator.sqliteconnection.Table<UsedVehicles>().Where(vehicle => vehicle.VehicleType == vehicleType).FirstOrDefault();
                if (data != null)
                {
                    UVSInventory uvsInventory = JsonConvert.DeserializeObject<UVSInventory>(data.Data);
                    var result = uvsInventory.MapToUsedVehicleDetailsDto();
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return usedVehicleResponse;
        }

        public List<UsedVehicleSales> GetVehicleByLocationName()
        {
            usedVehicleSalesList = new List<UsedVehicleSales>();
            try
            {
                // Reads the row stored under "VehicleTypes" and maps it with MapToUsedVehicleDto,
                // which gives a list rather than the detail object built in GetVehicleTypeDetails.
                var data = ViewModelLocator.sqliteconnection.Table<UsedVehicles>().Where(vehicle => vehicle.VehicleType == "VehicleTypes").FirstOrDefault();
                if (data != null)
                {
                    UVSInventory uvsInventory = JsonConvert.DeserializeObject<UVSInventory>(data.Data);
                    var result = uvsInventory.MapToUsedVehicleDto();
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return usedVehicleSalesList;
        }
    }
}
