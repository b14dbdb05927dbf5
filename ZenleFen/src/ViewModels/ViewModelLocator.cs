/*
 * Builds one shared locator that pulls services, database helpers, a dialog, navigation and a
 * SQLite connection from the MvvmCross container and the Xamarin.Forms dependency service, and
 * creates the demo database helpers directly. Reading Locator creates the instance on first use
 * through CreateLocator, which constructs it and then runs InitializeContainer. Everything is
 * resolved only while a Xamarin.Forms application is running; otherwise every instance field stays
 * null.
 */
using System;
using MvvmCross;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZalvoLix.Location.Interfaces;
using ZenleFen.Common;

namespace ZenleFen.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class ViewModelLocator
    {
        // Injected properties that can be resolved for unit testing and code external to our Core assembly
        public IExceptionHandler ExceptionHandler;
        /// <summary>
        /// Static and starting as null; InitializeContainer does not assign it, so it holds a value
        /// only if other code sets it.
        /// </summary>
        public static IDataAcquisitionService AnalyticsService { get; set; } = null;
        public IUnitDetailsService ScheduleService;
        public IUnitService ServiceDetails;
        public IManageUserService loginValidationService;
        public IUsedVehicleApi UsedVehicleApi;
        public ILocationService LocationService;
        public ICWPService CWPService;
        public global::ZenleFen.ApiServiceModel.IVehicleInfoService ScheduleMaintenanceService;
        public global::ZenleFen.ApiServiceModel.ILocationServices LocationServices;
        public IDatabaseMethods DatabaseMethods;
        public IUserDatabaseMethods UserDatabaseMethods;
        public ILocationDatabaseMethods LocationDatabaseMethods;
        public ISpeedMeter SpeedMeter;
        /// <summary>
        /// Static, so every locator shares this connection, and each InitializeContainer call made
        /// while the app is running replaces it.
        /// </summary>
        public static SQLite.SQLiteConnection sqliteconnection;
        public IDialog Dailog;
        public Models.GraphQLRequest graphQLRequest;

        public MockServices.IDemoScheduleMaintenanceDatabaseMethods DemoScheduleMaintenanceDatabaseMethods;
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationsDatabaseMethods;
        public MockServices.IDemoUserDatabaseMethods DemoUserDatabaseMethods;
        public MockServices.IDemoDatabaseMethods DemoDatabaseMethods;
        public MockServices.IDemoUsedVehicleDatabaseMethods DemoUsedVehicleDatabaseMethods;
        public MvvmCross.Navigation.IMvxNavigationService Navigation;

        public void InitializeContainer()
        {
            //If Running the App    
            if (Xamarin.Forms.Application.Current != null)
            {
                ExceptionHandler = Mvx.IoCProvider.Resolve<IExceptionHandler>();
                CWPService = Mvx.IoCProvider.Resolve<ICWPService>();
                SpeedMeter = Mvx.IoCProvider.Resolve<ISpeedMeter>();
                ScheduleService = Mvx.IoCProvider.Resolve<IUnitDetailsService>();
                ServiceDetails = Mvx.IoCProvider.Resolve<IUnitService>();
                loginValidationService = Mvx.IoCProvider.Resolve<IManageUserService>();
                DatabaseMethods = Mvx.IoCProvider.Resolve<IDatabaseMethods>();
                UserDatabaseMethods = Mvx.IoCProvider.Resolve<IUserDatabaseMethods>();
                LocationDatabaseMethods = Mvx.IoCProvider.Resolve<ILocationDatabaseMethods>();
                Dailog = Mvx.IoCProvider.Resolve<IDialog>();
                // These three come from the Xamarin.Forms DependencyService rather than the Mvx
                // container, so their implementations must be registered there.
                LocationService = Xamarin.Forms.DependencyService.Get<ILocationService>();
                UsedVehicleApi = Xamarin.Forms.DependencyService.Get<IUsedVehicleApi>();
                // Opens the connection through the platform ISQLite implementation and keeps it in
                // the static field.
                sqliteconnection = Xamarin.Forms.DependencyService.Get<ISQLite>().GetConnection();
                graphQLRequest = new Models.GraphQLRequest();
                Navigation = Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>();
                // The demo helpers are created with new rather than resolved, so the container
                // cannot substitute other implementations for them.
                DemoScheduleMaintenanceDatabaseMethods = new MockServices.DemoScheduleMaintenanceDatabaseMethods();
                DemoLocationsDatabaseMethods =new  MockServices.DemoLocationSearchDatabaseMethods();
                DemoUserDatabaseMethods = new MockServices.DemoUserDatabaseMethods();
                DemoDatabaseMethods = new MockServices.DemoDatabaseMethods();
                DemoUsedVehicleDatabaseMethods = new MockServices.DemoUsedVehicleDatabaseMethods();
            }
        }

        static ViewModelLocator _Instance = null;
        public static void CreateLocator()
        {
            // Only the first call constructs and initializes an instance; later calls leave the
            // existing one in place.
            if (_Instance == null)
            {
                _Instance = new ViewModelLocator();
                _Instance.InitializeContainer();
            }
        }

        public static ViewModelLocator Locator
        {
            get
            {
                try
                {
                    // The getter creates the locator on first read, so callers can use Locator
                    // without calling CreateLocator first.
                    if (_Instance == null)
                        CreateLocator();

                    return _Instance;
                }
                catch (Exception e)
                {
                    // Rethrows the inner exception of whatever was thrown during creation, so
                    // callers see the wrapped cause rather than the outer exception.
                    throw e.InnerException;
                }
            }
        }
    }
}
