/*
 * Holds a vehicle's details as a list of label and value pairs.
 */
using System.Collections.Generic;

namespace ZenleFen.Views
{
    class UVSVehicle
    {
        /// <summary>
        /// Stays null until something assigns it.
        /// </summary>
        public List<VehicleSpecification> vehicleSpecifications;
    }
    public class VehicleSpecification
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }
}
