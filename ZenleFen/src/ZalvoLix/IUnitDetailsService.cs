using ZenleFen.Models;
using ZenleFen.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Interface for the service methods related to the unit details.
    /// </summary>
    public interface IUnitDetailsService
    {
        /// <summary>
        /// returns the schedule service
        /// </summary>
        /// <param name="userid">user name</param>
        /// <param name="transactionid">transaction id for digital validation</param>
        /// <param name="nextpage">flag made true of false to implement infinite scrolling</param>
        /// <param name="groupId">can be null/0 or contain groupid for emulate/share</param>
        /// <param name="accessingVehicleNumber"></param>
        /// <returns></returns>
        Task<UnitInformation> GetScheduleService(string userid, string transactionid, string nextpage, string groupId = "", string accessingVehicleNumber = "");

        /// <summary>
        /// returns the list of vehicles for driver login
        /// </summary>
        /// <param name="scheduleServiceResponse">Graph QL Response which returns all the vehicles and appointment for the selected VIN/Unit Number for the driver login</param>
        /// <returns>returns list of vehicles for driver login</returns>
        ObservableCollection<VehicleInformation> GetAllUnitDetails(GraphqlResponse scheduleServiceResponse);

        /// <summary>
        /// Sorts the vehicles for Fleet Manager based on Fixed/OverDue/No Issue
        /// </summary>
        /// <param name="vehicleList">Unsorted List of Vehicles</param>
        /// <param name="selectedVehicleType">Selected Vehicle Type Dropdown</param>
        /// <returns></returns>
        List<VehicleInformation> SortFleetManagerVehiclesBasedOnSelection(List<VehicleInformation> vehicleList, string selectedVehicleType);

        /// <summary>
        /// Returns the appointment date and time.
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <param name="getAppointmentStatus"></param>
        /// <returns></returns>
        string GetAppointmentDate(string unitNumber, ObservableCollection<Appointment> getAppointmentStatus);

        /// <summary>
        /// Returns the date in specific format.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        string FormatedDate(System.DateTime dateTime);

        /// <summary>
        /// Creates group
        /// </summary>
        /// <param name="groupname">Name of the group to be created</param>
        /// <param name="vehicles">Unit Numbers' to be added into a group</param>
        /// <returns></returns>
        Task<Group> CreateGroup(string groupname, List<Vehicle> vehicles);

        /// <summary>
        /// Deletes the group
        /// </summary>
        /// <param name="groupId">Group which has to be deleted</param>
        /// <returns></returns>        
        Task<bool> DeleteGroup(string groupId);

        /// <summary>
        /// Edits the groupname
        /// </summary>
        /// <param name="groupInfo">Information to rename a group</param>
        /// <returns></returns>
        Task<bool> ReNameGroup(Group groupInfo);

        /// <summary>
        /// Shares the email id with the group
        /// </summary>
        /// <param name="groupInfo">Id of the group to be shared</param>
        /// <param name="email">Email id the group is shared with</param>
        /// <param name="role"></param>
        /// <returns></returns>
        Task<bool> ShareGroup(int groupInfo, string email, string role);

        /// <summary>
        /// Gets all the availabe grouop for the particular login 
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="transactionid"></param>
        /// <param name="nextpage"></param>
        /// <returns></returns>
        Task<ObservableCollection<GroupInfo>> GetAllGroups(string userName, string transactionid, string nextpage);

        /// <summary>
        /// Edits the group(Adds/Removes the unit numbers and rename the group)
        /// </summary>
        /// <param name="groupId">Selected Group Id</param>
        /// <param name="groupName">Group Name</param>
        /// <param name="addedNumbers">Numbers user requests to add into the group</param>
        /// <param name="deletedNumbers">Number user requests to delete them from the group</param>
        /// <returns></returns>
        Task<UpdateGroupResponse> EditGroup(int groupId, string groupName, List<AddVehicles> addedNumbers, List<DeleteVehicles> deletedNumbers);

        /// <summary>
        /// Gets the shared and scanned vehicles
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="transactionid"></param>
        /// <returns></returns>
        Task<UnitInformation> GetScannedAndSharedVehicles(string UserName, string transactionid);

        /// <summary>
        /// Gets the group history.
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="userName"></param>
        /// <param name="transactionid"></param>
        /// <param name="nextpage"></param>
        /// <returns></returns>
        Task<ObservableCollection<History>> GetGroupHistory(int groupId, string userName, string transactionid, string nextpage = null);

        /// <summary>
        /// To end the shared group.
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="shareWith"></param>
        /// <returns></returns>
        Task<EndShareResponse> EndShareGroup(int groupId, string shareWith);

        /// <summary>
        /// Submits the driver details for accepting Roadside Assistance
        /// </summary>
        /// <param name="coordinates"></param>
        /// <param name="faultyUnits"></param>
        /// <param name="nonFaultyUnits"></param>
        /// <returns></returns>
        Task<CreateRoadsideCase> SubmitDriverDetails(string[] coordinates, List<FaultyUnit> faultyUnits, List<NonFaultyUnit> nonFaultyUnits);
    }
}
