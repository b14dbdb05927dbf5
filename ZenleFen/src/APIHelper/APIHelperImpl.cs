/*
 * Concrete factory behind IAPIHelper. Each override builds one service or HTTP client object and
 * returns it as its interface type, so code holding an IAPIHelper gets working implementations
 * without naming the concrete classes.
 */
using System;
using ZenleFen.ApiServiceModel;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;

namespace ZenleFen.APIHelper
{
    [ExcludeFromCodeCoverage]
    public class APIHelperImpl : IAPIHelper
    {
        public override IHttpClient CreateHttpClient(TimeSpan timeout)
        {
            return new HttpClientImpl();
        }
        public override IUserService CreateUserService(String server, TimeSpan defaultTimeout)
        {
            return new UserService(server,defaultTimeout);
        }
        public override IVehicleInfoService CreateScheduleService(String server, TimeSpan defaultTimeout)
        {
            // The schedule factory method returns a VehiclelInfoService, typed as
            // IVehicleInfoService, built from the given server and timeout.
            return new VehiclelInfoService (server, defaultTimeout);
        }
        public override ILocationServices CreateLocationService(String server, TimeSpan defaultTimeout)
        {
            return new LocationServices(server, defaultTimeout);
        }
        public override IInspectionService CreateInspectionService(String server, TimeSpan defaultTimeout)
        {
            return new InspectionService(server);
        }
    }
}
