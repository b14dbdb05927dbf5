using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZenleFen.Models;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Provides interface to methods related to unit services.
    /// </summary>
    public interface IUnitService
    {
        /// <summary>
        /// Get a single Location object by its unique code
        /// </summary>
        /// <param name="locationcode"></param>
        /// <returns></returns>
        Task<DomicileLocation> GetLocationByCode(string locationcode);

        /// <summary>
        /// Returns the vehicle information of the given unit number.
        /// </summary>
        /// <param name="vehicleInformation"></param>
        /// <returns></returns>
        string VehicleInformation(VehicleInformation vehicleInformation);

        /// <summary>
        /// Creates an appointment for the given unit number.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="locationNumber"></param>
        /// <param name="unitNumber"></param>
        /// <param name="workItems"></param>
        /// <param name="requestedPickupDate"></param>
        /// <returns></returns>
        Task<bool> CreateAppointment(DateTime startDate, string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems, string requestedPickupDate);

        /// <summary>
        /// Updates the appointment for the given unit number.
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="locationNumber"></param>
        /// <param name="unitNumber"></param>
        /// <param name="appointmentId"></param>
        /// <param name="requestedPickupDate"></param>
        /// <returns></returns>
        Task<bool> UpdateAppointment(DateTime startDate, string locationNumber, string unitNumber, int appointmentId, string requestedPickupDate);

        /// <summary>
        /// Returns the pending work items and available dates for the given vehicle, locatin number and appointment id.
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="locationNumber"></param>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        Task<PendingWorkItemsAndAvailableDates> GetRescheduleWorkItems(string vehicle, string locationNumber, string appointmentId);

        /// <summary>
        /// Returns the pending work items and available dates for the given vehicle, locatin number.
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="locationNumber"></param>
        /// <returns></returns>
        Task<PendingWorkItemsAndAvailableDates> GetRescheduleWorkItems(string vehicle, string locationNumber);

        /// <summary>
        /// Returns the new total time if the total hours if more than 2 decimal places.
        /// </summary>
        /// <param name="totalTime"></param>
        /// <returns></returns>
        string GetTotalTime(string totalTime);

        /// <summary>
        /// Returns the peding work items for the given unit numbe and location number.
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <param name="locationNumber"></param>
        /// <returns></returns>
        Task<PendingWorkItemsAndAvailableDates> GetPendingWorkItems(string unitNumber, string locationNumber);
        
        /// <summary>
        /// Returns the pending work items and available dates for the given appointment id.
        /// </summary>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        Task<PendingWorkItemsAndAvailableDates> GetScheduleAppointmentWorkItems(int appointmentId);

        /// <summary>
        /// Returns the available dates.
        /// </summary>
        /// <param name="locationNumber"></param>
        /// <param name="unitNumber"></param>
        /// <param name="workItems"></param>
        /// <returns></returns>
        Task<AvailableDates> GetAvailableDateAndTime(string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems);

        /// <summary>
        /// Creates a work request for the given unit number.
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <param name="subAreaId"></param>
        /// <param name="positionId"></param>
        /// <param name="complaintId"></param>
        /// <param name="comments"></param>
        /// <param name="username"></param>
        /// <param name="locationCode"></param>
        /// <returns></returns>
        Task<bool> AddWorkRequest(string unitNumber, int subAreaId, int positionId, int complaintId, string comments, string username, string locationCode);

        /// <summary>
        /// Get the list of Work Request from the backend
        /// </summary>        
        /// <returns></returns>
        Task<List<Area>> GetWorkRequestList();

        /// <summary>
        /// Cancels the appointment for the given appointment id.
        /// </summary>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        Task<bool> CancelAppointment(int appointmentId);

        /// <summary>
        /// Deletes the work item for the given work item id.
        /// </summary>
        /// <param name="workItemId"></param>
        /// <returns></returns>
        Task<bool> DeleteWorkItem(int workItemId);

        /// <summary>
        /// Returns the available dates.
        /// </summary>
        /// <param name="workItems"></param>
        /// <returns></returns>
        AvailableDates DemoGetAvailableDateAndTime(ObservableCollection<WorkItem> workItems);
    }
}
