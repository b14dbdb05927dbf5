/*
 * Gathers the inputs of a GraphQL request in one object, one settable property per variable, with
 * no attribute renaming any property.
 */
using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The variables of a GraphQL call. Each query fills the fields it needs; the others stay null.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Variables
    {
        /// <summary>
        /// Since nothing renames them, a serializer that goes by property name sends each field
        /// under the name shown; renaming a property renames its variable.
        /// </summary>
        public List<AddVehicles> addVehicles { get; set; }
        public Customer customer { get; set; }
        public EldDefectToUpdate defect { get; set; }
        public DefectsToUpdate defectsToUpdate { get; set; }
        public List<DeleteVehicles> deleteVehicles { get; set; }
        public List<string> drivingVehicles { get; set; }
        public List<FaultyUnit> faultyUnits { get; set; }
        public Filter filter { get; set; }
        public FuelReceipt fuelReceipt { get; set; }
        public Group group { get; set; }
        public Inspection inspection { get; set; }
        public string locationNumber { get; set; }
        public List<NonFaultyUnit> nonFaultyUnits { get; set; }
        public List<Vehicle> vehicles { get; set; }
        public string vin { get; set; }
    }
}
