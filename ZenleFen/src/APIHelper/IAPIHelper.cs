/*
 * Abstract factory contract for the user, vehicle info, location, inspection and HTTP client
 * services. Each method takes a server address, a timeout or both, and returns only an interface
 * type, leaving construction to subclasses.
 */
using System;
using ZenleFen.ApiServiceModel;
using ZenleFen.ZalvoLix;
using static ZenleFen.Common.Constants;

namespace ZenleFen.APIHelper
{
    public abstract class IAPIHelper
    {
        public abstract IUserService CreateUserService(String server, TimeSpan DefaultTimeout);
        public abstract IVehicleInfoService CreateScheduleService(String server, TimeSpan DefaultTimeout);
        public abstract ILocationServices CreateLocationService(String server, TimeSpan defaultTimeout);
        public abstract IHttpClient CreateHttpClient(TimeSpan timeout);

        public abstract IInspectionService CreateInspectionService(String server, TimeSpan defaultTimeout);
    }


}
