/*
 * Declares the maintenance scheduling service. It reads a unit's pending work items at a location,
 * fetches blocked times and available slots for a set of work items, and creates, updates or
 * cancels an appointment. Work requests are added by sub-area, position and complaint IDs.
 * GetWorkRequestList reads the request tree one WorkRequestType level at a time.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;

using ZenleFen.Models;

using ZalvoLix;

namespace ZenleFen.ZalvoLix
{
    public interface ICWPService
    {
        Task<ObservableCollection<WorkItem>> GetPendingWorkItems(string unitNumber, string locationNumber);

        Task<ObservableCollection<WorkItem>> GetScheduleAppointmentWorkItems(int appointmentId);

        /// <summary>
        /// Blocked times depend on the chosen work items as well as the location, unit and date
        /// range.
        /// </summary>
        Task<ObservableCollection<ConfirmedBlockedTimes>> GetBlockedTime(string locationNumber, string unitNumber, System.DateTime startDate, System.DateTime endDate, ObservableCollection<WorkItem> workItems);

        /// <summary>
        /// The start is a DateTime, but the requested pickup date is passed as a string. The result
        /// is a success flag.
        /// </summary>
        Task<bool> CreateAppointment(System.DateTime startDate, string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems, string requestedPickupDate);

        /// <summary>
        /// Moves an existing appointment by its int ID and carries no work item list.
        /// </summary>
        Task<bool> UpdateAppointment(System.DateTime startDate, string locationNumber, string unitNumber, int appointmentId, string requestedPickupDate);

        Task<List<WorkItem>> GetRescheduleWorkItems(string vehicle, string locationNumber, string appointmentId);

        /// <summary>
        /// Overload without an appointment ID. The other overload takes that ID as a string, even
        /// though CancelAppointment takes an int.
        /// </summary>
        Task<List<WorkItem>> GetRescheduleWorkItems(string vehicle, string locationNumber);

        /// <summary>
        /// Adds a request by sub-area, position and complaint IDs, with no area ID. It also takes
        /// free-text comments, the username and a location code.
        /// </summary>
        Task<bool> AddWorkRequest(string unitNumber, int subAreaId, int positionId, int complaintId, string comments, string username, string locationCode);

        Task<ObservableCollection<WorkRequest>> GetWorkRequestList(WorkRequestType workRequestType, int id, string unitNumber);

        Task<bool> CancelAppointment(int appointmentId);

        Task<bool> DeleteWorkItem(int workItemId);

        Task<ObservableCollection<AvailableTimeSlot>> GetAvailableTimeSlots(string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems);

        Task<List<Area>> GetAreas();

    }
}
