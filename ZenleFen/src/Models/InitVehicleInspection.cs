using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// What an inspection of a vehicle starts from (data.initVehicleInspection): the vehicle, the
    /// items to inspect, the open defects and the upcoming appointment.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InitVehicleInspection
    {
        public UnitAppointment appointment { get; set; }
        public List<EldDefect> eldDefects { get; set; }
        public List<InspectionItem> inspectionItems { get; set; }
        public Inspection lastInspection { get; set; }
        public List<Defect> lastInspectionDefects { get; set; }
        public bool hasPreviousInspections { get; set; }
        public InspectionVehicle vehicle { get; set; }
        public List<VehiclePMTask> vehiclePMTasks { get; set; }
    }
}
