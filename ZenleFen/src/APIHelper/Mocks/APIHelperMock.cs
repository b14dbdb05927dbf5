/*
 * Implements IAPIHelper for debug use by returning in-memory mocks for the user, schedule and
 * location services, while CreateHttpClient still returns the real HttpClientImpl.
 */
using ZenleFen.ApiServiceModel;
using ZenleFen.Mocks;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using System;

namespace ZenleFen.APIHelper.Mocks
{
    /// <summary>
    /// Provides mocked services for use in response to API calls when in 
    /// DEBUG mode.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class APIHelperMock : IAPIHelper
    {
        /// <summary>
        /// Each call returns a new wrapper, but all wrappers share one static HttpClient and its
        /// headers.
        /// </summary>
        public override IHttpClient CreateHttpClient(TimeSpan timeout)
        {
            return new HttpClientImpl();
        }

        public override IUserService CreateUserService(string server, TimeSpan defaultTimeout)
        {
            return new SSOServiceMock();
        }

        public override IVehicleInfoService CreateScheduleService(string server, TimeSpan defaultTimeout)
        {
            return new ScheduleServiceMock();
        }

        public override ILocationServices CreateLocationService(string server, TimeSpan defaultTimeout)
        {
            return new LocationServiceMock();
        }

        public override IInspectionService CreateInspectionService(string server, TimeSpan defaultTimeout)
        {
            throw new NotImplementedException();
        }
    }
}
