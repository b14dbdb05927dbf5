using System;
using System.Collections.Generic;
using System.Linq;
using ZenleFen.Resources;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Builds the used-vehicle summary of a location from its sales data.
    /// </summary>
    public static class UsedVehicleSalesExtensions
    {
        /// <summary>
        /// One entry per displayed vehicle type (ResourceFile.UsedVehicleDisplayedTypes), with the
        /// number of vehicles of that type the location has for sale; the types it has vehicles of
        /// come first, so the page that opens on the first type shows vehicles.
        /// </summary>
        public static List<UsedVehicles.Models.Dto.UsedVehicleSales> MapUsedVehicleTypes(this UsedVehicleSales usedVehicleSales)
        {
            var locationAlias = usedVehicleSales.Alias?.Replace(" ", "%20") ?? string.Empty;
            return ResourceFile.UsedVehicleDisplayedTypes.Split('|').Select(type =>
            {
                var count = usedVehicleSales.VehicleTypes?.Where(vehicleType => string.Equals(vehicleType.Type, type, StringComparison.OrdinalIgnoreCase)).Sum(vehicleType => vehicleType.Count) ?? 0;
                return new UsedVehicles.Models.Dto.UsedVehicleSales
                {
                    Type = type,
                    Count = count,
                    HasCount = count > 0,
                    Image = CommonExtentions.VehicleImageSelector[type.ToLower()],
                    FormattedVehicleTypeDisplay = CommonExtentions.VehicleDisplay[type.ToLower()],
                    CurrentLocationAlias = locationAlias,
                    FirstPageUrl = string.Empty
                };
            }).OrderByDescending(sales => sales.HasCount).ToList();
        }
    }
}
