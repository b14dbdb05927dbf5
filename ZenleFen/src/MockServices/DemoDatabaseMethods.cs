/*
 * Sets up the local SQLite store behind the demo mode, then fills or clears it. CreateTables opens
 * the connection through the Xamarin.Forms DependencyService and keeps it in the static
 * ViewModelLocator.sqliteconnection, which every demo data service reads. It therefore has to run
 * before LoadDemoData or DeleteDemoData. Those two only call the per-area demo services held by
 * ViewModelLocator.Locator, in a fixed order. Each method wraps all its steps in one try, so the
 * first exception is logged and the remaining steps are skipped.
 */
using ZenleFen.DBServices;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.MockServices
{
    public class DemoDatabaseMethods : IDemoDatabaseMethods
    {
        public DemoDatabaseMethods()
        {
        }

        public void CreateTables()
        {
            try
            {
                // Replaces the shared connection on every call, and later demo calls all go
                // through whichever connection was stored last.
                ViewModelLocator.sqliteconnection = DependencyService.Get<ISQLite>().GetConnection();
               
                // CreateTable in sqlite-net creates a table only when it is missing, so calling
                // this again keeps the existing demo rows.
                ViewModelLocator.sqliteconnection.CreateTable<User>();
                ViewModelLocator.sqliteconnection.CreateTable<UserProfile>();
                ViewModelLocator.sqliteconnection.CreateTable<Locations>();
                ViewModelLocator.sqliteconnection.CreateTable<UserLocations>();
                ViewModelLocator.sqliteconnection.CreateTable<DomicileLocation>();
                ViewModelLocator.sqliteconnection.CreateTable<UserVehicles>();
                ViewModelLocator.sqliteconnection.CreateTable<PendingWorkItems>();
                ViewModelLocator.sqliteconnection.CreateTable<AreaNodes>();
                ViewModelLocator.sqliteconnection.CreateTable<SubAreaNodes>();
                ViewModelLocator.sqliteconnection.CreateTable<PositionNodes>();
                ViewModelLocator.sqliteconnection.CreateTable<ComplaintNodes>();
                ViewModelLocator.sqliteconnection.CreateTable<UsedVehicles>();
            }
            catch(System.Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public void DeleteDemoData()
        {
            try
            {
                // When ViewModelLocator.Locator is null, each ?. chain ends at once and nothing is
                // deleted, with no exception raised for that case.
                ViewModelLocator.Locator?.DemoUserDatabaseMethods?.DeleteUsers();
                ViewModelLocator.Locator?.DemoUserDatabaseMethods?.DeleteUserProfiles();
                ViewModelLocator.Locator?.DemoLocationsDatabaseMethods.DeleteLocations();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.DeletePendingWorkItems();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.DeleteVehicleData();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.DeleteAreaNodes();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.DeleteDomicileLocationData();
                ViewModelLocator.Locator?.DemoUsedVehicleDatabaseMethods?.DeleteUsedVehicleSalesData();
            }
            catch (System.Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }

        public void LoadDemoData()
        {
            try
            {
                // Users and profiles are filled with matching UserId values 1 and 2 (see
                // DemoUserDatabaseMethods), so a validated user has a profile row to read.
                ViewModelLocator.Locator?.DemoUserDatabaseMethods?.LoadUsers();
                ViewModelLocator.Locator?.DemoUserDatabaseMethods?.LoadUserProfiles();
                ViewModelLocator.Locator?.DemoLocationsDatabaseMethods?.LoadLocations();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.LoadVehicleData();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.LoadDomicileLocationData();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.LoadPendingWorkItems();
                ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.LoadAreaNodes();
                ViewModelLocator.Locator?.DemoUsedVehicleDatabaseMethods?.LoadUsedVehicleSalesData();
            }
            catch (System.Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
        }
    }
}
