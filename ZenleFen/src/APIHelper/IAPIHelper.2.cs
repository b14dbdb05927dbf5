using System;
using ZenleFen.ApiServiceModel;
using ZenleFen.ZalvoLix;

namespace ZenleFen.APIHelper
{
    /// <summary>
    /// Abstraction layer over all http client calls.
    /// </summary>
    public abstract class IAPIHelper
    {
        /// <summary>
        /// Creates a xamarin HttpClient.  Generic rest api handler for general services.
        /// </summary>
        /// <returns>The http client.</returns>
        /// <param name="timeout">Timeout.</param>
        public abstract IHttpClient CreateHttpClient(TimeSpan timeout);

        /// <summary>
        /// Creates a user service.
        /// </summary>
        /// <returns>The user service.</returns>
        /// <param name="server">Server URL without API path.</param>
        public abstract IUserService CreateUserService(string server, TimeSpan defaultTimeout);

        /// <summary>
        /// Creates a vehicle service.
        /// </summary>
        /// <returns>The vehicle service.</returns>
        /// <param name="server">Server URL without API path.</param>
        public abstract IVehicleInfoService CreateScheduleService(string server, TimeSpan defaultTimeout);

        /// <summary>
        /// Creates a location service.
        /// </summary>
        /// <returns>The location service.</returns>
        /// <param name="server">server URL without API path.</param>
        public abstract ILocationServices CreateLocationService(string server, TimeSpan defaultTimeout);
        /// <summary>
        /// Creates an inspection service from a server URL and a default timeout, like the other
        /// service factories. Every factory here is abstract, so each subclass decides how the
        /// arguments are used; the debug mock, for instance, ignores them.
        /// </summary>
        public abstract IInspectionService CreateInspectionService(string server,TimeSpan defaultTimeout);

    }
}
