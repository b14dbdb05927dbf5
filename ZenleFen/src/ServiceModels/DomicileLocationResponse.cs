/*
 * Groups a location's summary, rental and shop details from a service reply; UsedVehicleSales is
 * typed as object, so callers must convert it themselves.
 */
using ZenleFen.Models;
using System;
using ZenleFen.Utils;

namespace ZenleFen.ServiceModels
{
    [ExcludeFromCodeCoverage]
    public class DomicileLocationResponse
    {
        public DomicileLocationSummary LocationSummary { get; set; }

        public DomicileLocationRental Rental { get; set; }

        public DomicileLocationShop Shop { get; set; }

        public Object UsedVehicleSales { get; set; }
    }
}
