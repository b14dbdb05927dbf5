/*
 * Sets up the app's local SQLite schema. It asks Xamarin's DependencyService for the platform
 * ISQLite implementation, opens a connection and stores it in the static
 * ViewModelLocator.sqliteconnection field, then registers each model table on that connection.
 * Code elsewhere that reads that static field, such as the demo location search, needs
 * CreateTables to have run first.
 */
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.DBServices
{
    [ExcludeFromCodeCoverage]
    public class DatabaseMethods : IDatabaseMethods
    {
        public DatabaseMethods()
        {

        }

        /// <summary>
        /// Creates the tables.
        /// </summary>
		public void CreateTables()
        {
            // The connection is kept in a shared static field rather than a local, so every later
            // database call goes through this one connection. Calling the method again replaces it
            // with a fresh connection.
            ViewModelLocator.sqliteconnection = DependencyService.Get<ISQLite>().GetConnection();
            // sqlite-net's CreateTable creates the table only when it is missing, so calling this
            // on every start keeps existing rows. CreateFlags.None adds no implicit keys or
            // indexes beyond the model's own attributes.
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.UserInformation>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.CoordinatesInformation>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.LocationShop>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.LocationRental>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.LocationUsedVehicleSales>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.UserAgreement>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.LocationFuel>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.AppVersionCheck>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.FuelPriceCheck>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.CountryDetails>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.Environment>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.ScannedVechile>(SQLite.CreateFlags.None);
            ViewModelLocator.sqliteconnection.CreateTable<DBModels.KioskLocation>(SQLite.CreateFlags.None);
        }
    }
}
