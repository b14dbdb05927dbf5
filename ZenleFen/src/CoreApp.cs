/*
 * Maps the service interfaces to their classes in MvvmCross's IoC container and names the view
 * model the app opens with. A lazy registration records only the mapping, so the classes are built
 * in the order they are first resolved, not in the order listed. IUsedVehicleApi is registered in
 * two containers, MvvmCross and Xamarin.Forms' DependencyService, and each container builds its
 * own instance.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using ZalvoLix.ContactUs;
using ZalvoLix.ContactUs.Interfaces;
using ZalvoLix.Location.Interfaces;
using ZenleFen.DBServices;
using ZenleFen.Helpers.ExceptionHandler;
using ZenleFen.Interfaces;
using ZenleFen.Location.ZalvoLix;
using ZenleFen.MockServices;
using ZenleFen.Services;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.ZalvoLix;

namespace ZenleFen
{
    /// <summary>
    /// The MvvmCross core of the app. Registers, as singletons built on first use, every service
    /// the view models take in their constructors and ViewModelLocator resolves, then starts the
    /// app with RootViewModel.
    /// </summary>
    public class CoreApp : MvxApplication
    {
        public override void Initialize()
        {
            // Putting the exception handler first does not make it built first; it is constructed
            // when something first resolves IExceptionHandler.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IExceptionHandler, ExceptionHandler>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISpeedMeter, SpeedMeter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDialog, Dialogs>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICWPService, CWPService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUnitDetailsService, UnitDetailsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUnitService, UnitService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IManageUserService, ManageUserService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILocationSearchService, LocationSearchService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFuelDetailsService, FuelDetailsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserRegistration, UserRegistrationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRentalFilter, RentalFilter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IShopFilter, ShopFilter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUsedVehiclesSalesFilter, UsedVehiclesSalesFilter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IContactUsService, ContactUsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUsedVehicleApi, UsedVehicleApi>();
            // LocationDatabaseMethods works through ViewModelLocator.sqliteconnection, so that
            // connection must exist before the service is first used.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseMethods, DatabaseMethods>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserDatabaseMethods, UserDatabaseMethods>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILocationDatabaseMethods, LocationDatabaseMethods>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDemoUsedVehicleDatabaseMethods, DemoUsedVehicleDatabaseMethods>();
            // ViewModelLocator gets the used-vehicle API through DependencyService.
            DependencyService.Register<IUsedVehicleApi, UsedVehicleApi>();

            // MvvmCross builds RootViewModel when the app starts, after Initialize returns, so its
            // constructor can take any interface registered above.
            RegisterAppStart<RootViewModel>();
        }
    }
}
