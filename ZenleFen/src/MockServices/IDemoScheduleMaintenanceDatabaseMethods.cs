/*
 * Declares the demo-mode store behind maintenance scheduling: vehicles, domicile locations,
 * pending work items and a tree of work-request nodes. Each dataset has its own load and delete
 * methods. Work requests are walked top down: areas, then sub-areas by area, positions by area and
 * sub-area, and finally complaints.
 */
using System;
using System.Collections.ObjectModel;

using ZenleFen.Models;

using ZenleFen.ServiceModels;

namespace ZenleFen.MockServices
{
    public interface IDemoScheduleMaintenanceDatabaseMethods
    {
        void LoadVehicleData();

        GraphqlResponse GetVehiclesList(int userId);

        void DeleteVehicleData();

        void DeleteDomicileLocationData();

        void LoadDomicileLocationData();

        DomicileLocationResponse GetDomicileLocationByCode(int locationNumber);

        /// <summary>
        /// Returns a success flag. The location number is a string here, while
        /// GetDomicileLocationByCode takes it as an int.
        /// </summary>
        bool CreateAppointment(DateTime startDate, string locationNumber, string unitNumber, string userId, string locationName);

        void LoadPendingWorkItems();

        bool DeletePendingWorkItems();

        PendingWorkItemsAndAvailableDates GetPendingWorkItems(string vehicleNumber, bool isUpcomingAppointment);

        void LoadAreaNodes();

        ObservableCollection<WorkRequest> GetAreaNodes();

        ObservableCollection<WorkRequest> GetSubAreaNodes(int areaId);

        /// <summary>
        /// Positions are looked up by both the area and sub-area IDs, so the caller needs the
        /// choice made at each earlier level.
        /// </summary>
        ObservableCollection<WorkRequest> GetPositionNodes(int areaId, int subareaId);

        ObservableCollection<WorkRequest> GetComplaintNodes();

        /// <summary>
        /// Takes one node from each of the four levels, matching the path built by the node getters
        /// above.
        /// </summary>
        bool AddWorkItem(string vehicleNumber, WorkRequest areaNode, WorkRequest subAreaNode, WorkRequest positionNode, WorkRequest complaintNodes);

        /// <summary>
        /// Deletion is keyed by work item ID plus a type string and vehicle number.
        /// CancelAppointment below takes only an appointment ID, passed as a string.
        /// </summary>
        bool DeletePendingWorkItem(int workItemId, string type, string vehicleNumber);
        bool CancelAppointment(string appointmentId);

        void DeleteAreaNodes();
    }
}
