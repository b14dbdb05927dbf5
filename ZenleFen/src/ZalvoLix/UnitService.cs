/*
 * Builds the data a vehicle-service booking screen needs. It looks up a location, and it turns
 * pending or rescheduled work items into display rows plus a total estimated completion time
 * (ETC). It also produces available days and time slots, blocked time ranges and ETC labels, and
 * it passes create, update and cancel requests for appointments and work requests to the injected
 * service. Remote calls go through cwpService, except the location lookup, which uses either a
 * demo database or the vehicle info API depending on CheckEnvironment. Most remote-calling methods
 * log exceptions and return an empty object, an empty list or false instead of throwing.
 * GetAvailableDateAndTime is the exception: it lets failures propagate. GetTimeIntervals depends
 * on RoundETC, and GetTotalTime depends on RoundTotalETC.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LogHelper;
using MvvmCross.ViewModels;
using ZenleFen.ApiServiceModel;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.ZalvoLix
{
    public class UnitService : IUnitService
    {
        /// <summary>
        /// Date window written only by DemoGetAvailableDateAndTime on each call; it is kept on the
        /// instance, so a later demo call overwrites it.
        /// </summary>
        private DateTime StartDate;
        private DateTime EndDate;

        public bool appointmentBooked;
        /// <summary>
        /// Last location response received; it starts as null, so the DomicileLocation built at the
        /// start of the first GetLocationByCode call is constructed from null.
        /// </summary>
        private DomicileLocationResponse responseStr = null;
        /// <summary>
        /// Holds the most recent location result; both GetLocationByCode and GetDomicileLocations
        /// overwrite it.
        /// </summary>
        private DomicileLocation domicileLocation;

        private ICWPService cwpService;

        [ExcludeFromCodeCoverage]
        public UnitService()
        {
            // The locator must already hold a CWPService when this instance is created, because
            // every scheduling call below goes through this field.
            cwpService = ViewModelLocator.Locator.CWPService;
        }

        /// <summary>
        /// This method call retrieveLocationCodeUsingGET api to get location details
        /// </summary>
        /// <returns></returns>
        public async Task<DomicileLocation> GetLocationByCode(string locationcode)
        {
            using (new Logging(this, nameof(GetLocationByCode)))
            {
                // Rebuilds the cached location from whatever response the previous call left in
                // responseStr, before the new lookup runs.
                domicileLocation = new DomicileLocation(responseStr);

                try
                {
                    // A null code skips the lookup entirely and falls through to the empty
                    // DomicileLocation returned at the end.
                    if (locationcode != null)
                    {
                        // In the demo environment the code is parsed with Convert.ToInt32, so a
                        // non-numeric code throws a FormatException; it is caught below and an
                        // empty location is returned. The null-conditional operators yield a null
                        // response if the locator or the demo database is missing.
                        var locationsResponse = ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment() ? ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.GetDomicileLocationByCode(Convert.ToInt32(locationcode)) :
                                                                                               await ApiVehicleInfoService.Instance.RetriveLocationByCodeUsingGetAsync(locationcode);

                        responseStr = locationsResponse;
                        domicileLocation = new DomicileLocation(responseStr);

                        // A non-null response goes through GetDomicileLocations, which also
                        // refreshes the domicileLocation field. A null response still produces a
                        // DomicileLocation built from null, not the parameterless one.
                        if (responseStr != null)
                        {
                            domicileLocation = GetDomicileLocations(responseStr);
                        }
                        else
                        {
                            domicileLocation = new DomicileLocation(responseStr);
                        }

                        return domicileLocation;
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                // Reached when the code is null or when the lookup threw.
                return new DomicileLocation();
            }
        }

        public DomicileLocation GetDomicileLocations(DomicileLocationResponse locationsResponse)
        {
            domicileLocation = new DomicileLocation(locationsResponse);
            return domicileLocation;
        }

        /// <summary>
        /// This method trims and concatenates Year and Make only.
        /// </summary>
        /// <param name="vehicleInformation"></param>
        /// <returns></returns>
        public string VehicleInformation(VehicleInformation vehicleInformation)
        {
            using (new Logging(this, nameof(VehicleInformation)))
            {
                string vehicleInfo = string.Empty;

                try
                {
                    // The format string starts with a space, so year "2019 " and make " Ford" give
                    // " 2019 Ford". If both are empty, the result is two spaces. A null
                    // vehicleInformation throws inside the try, and string.Empty is returned.
                    vehicleInfo = string.Format(" {0} {1}", !string.IsNullOrEmpty(vehicleInformation.VehicleYear) ? vehicleInformation.VehicleYear.Trim() : string.Empty,
                                                          !string.IsNullOrEmpty(vehicleInformation.VehicleMake) ? vehicleInformation.VehicleMake.Trim() : string.Empty);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    Logging.WriteException(ex);
                }

                return vehicleInfo;
            }
        }

        /// <summary>
        /// This method retrieves Work Item list and returns pending WorkItemsList
        /// </summary>
        /// <returns></returns>
        public async Task<PendingWorkItemsAndAvailableDates> GetPendingWorkItems(string unitNumber, string locationNumber)
        {
            using (new Logging(this, nameof(GetPendingWorkItems)))
            {
                PendingWorkItemsAndAvailableDates pendingWorkItemsAndAvailableDates = new PendingWorkItemsAndAvailableDates();

                try
                {
                    // Both identifiers are required; if either is missing, the caller gets a
                    // default object with no items and no ETC.
                    if (!string.IsNullOrEmpty(unitNumber) && !string.IsNullOrEmpty(locationNumber))
                    {
                        ObservableCollection<WorkItem> pendingWorkItems = await cwpService.GetPendingWorkItems(unitNumber, locationNumber);

                        // A null or empty list leaves TotalEtc and GetPendingWorkItemsResult at
                        // their defaults rather than setting zero or an empty collection.
                        if (pendingWorkItems != null && pendingWorkItems.Count > 0)
                        {
                            // The total is the plain decimal sum of each item's
                            // estimateTimeOfCompletion; for example, 1.5 and 2 give 3.5.
                            pendingWorkItemsAndAvailableDates.TotalEtc = GetTotalETC(pendingWorkItems);
                            pendingWorkItemsAndAvailableDates.GetPendingWorkItemsResult = GetAllPendingWorkItemsResult(pendingWorkItems);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return pendingWorkItemsAndAvailableDates;
            }
        }

        /// <summary>
        /// This method invokes codeblock to retrieve available dates object
        /// </summary>
        /// <param name="workItems"></param>
        /// <returns></returns>
        public async Task<AvailableDates> GetAvailableDateAndTime(string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems)
        {
            // There is no try/catch here, so exceptions from the service call or from GetTotalETC
            // reach the caller.
            AvailableDates availableDates = new AvailableDates();

            List<ServiceDay> listOfServiceDays = new List<ServiceDay>();

            if (!string.IsNullOrEmpty(unitNumber) && !string.IsNullOrEmpty(locationNumber))
            {
                // The ETC is computed before the remote call; with both identifiers present, a
                // null workItems makes Enumerable.Sum throw an ArgumentNullException.
                availableDates.ETC = GetTotalETC(workItems);

                //CPW retrieveListOfAvailableTimeSlotsForUnitAndLocation api call
                ObservableCollection<AvailableTimeSlot> availableTimeList = await cwpService.GetAvailableTimeSlots(locationNumber, unitNumber, workItems);

                // A null slot list leaves AvailableDateAndTimings unset instead of assigning an
                // empty list.
                if (availableTimeList != null)
                {
                    foreach (var availableTime in availableTimeList)
                    {
                        // One ServiceDay is built per returned date, keeping the service's date
                        // order and copying each slot's preformatted label in the order received.
                        ServiceDay serviceDay = new ServiceDay()
                        {
                            Date = availableTime.date,

                            ServiceSlots = new List<string>()
                        };

                        foreach (var timeSlots in availableTime.timeSlots)
                        {
                            serviceDay.ServiceSlots.Add(timeSlots.formattedSlot);
                        }

                        listOfServiceDays.Add(serviceDay);
                    }

                    availableDates.AvailableDateAndTimings = listOfServiceDays;
                }
            }

            return availableDates;
        }

        /// <summary>
        /// This method retrieves available date and time for demo mode
        /// </summary>
        /// <returns></returns>
        public AvailableDates DemoGetAvailableDateAndTime(ObservableCollection<WorkItem> workItems)
        {
            using (new Logging(this, nameof(DemoGetAvailableDateAndTime)))
            {
                AvailableDates availableDates = new AvailableDates();

                List<ServiceDay> listOfServiceDays = new List<ServiceDay>();

                try
                {
                    if (workItems != null && workItems.Count > 0)
                    {
                        // The first offered day is the calendar date 36 hours from now. At Monday
                        // 10:00 that is Tuesday 22:00, so Tuesday; at Monday 13:00 it is Wednesday
                        // 01:00, so Wednesday. The window ends on the date 21 days ahead,
                        // inclusive.
                        StartDate = DateTime.Now.AddHours(36).Date;
                        EndDate = DateTime.Now.AddDays(21).Date;

                        availableDates.ETC = workItems.Sum(e => e.estimateTimeOfCompletion);

                        // Three fixed offsets from today (3, 11 and 17 days) are removed from the
                        // demo calendar, in addition to every Saturday and Sunday.
                        var firstDayToBeBlocked = DateTime.Now.AddDays(3).Date;
                        var secondDayToBeBlocked = DateTime.Now.AddDays(11).Date;
                        var thirdDayToBeBlocked = DateTime.Now.AddDays(17).Date;

                        for (var date = StartDate; date <= EndDate; date = date.AddDays(1))
                        {
                            // Matching days are skipped by the empty branch; all other days in the
                            // window are added with an empty slot list.
                            if (firstDayToBeBlocked == date || secondDayToBeBlocked == date || thirdDayToBeBlocked == date ||
                                date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                            {
                            }
                            else
                            {
                                ServiceDay serviceDay = new ServiceDay
                                {
                                    Date = date,

                                    ServiceSlots = new List<string>()
                                };

                                listOfServiceDays.Add(serviceDay);
                            }
                        }

                        availableDates.AvailableDateAndTimings = listOfServiceDays;
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return availableDates;
            }
        }

        /// <summary>
        /// This method retrieves confirmed blocked time
        /// </summary>
        /// <returns></returns>
        public async Task<List<BlockedServiceSlots>> GetBlockedTime(string locationNumber, string unitNumber, DateTime startDate, DateTime endDate, ObservableCollection<WorkItem> workItems)
        {
            using (new Logging(this, nameof(GetBlockedTime)))
            {
                List<BlockedServiceSlots> serviceSlotsList = new List<BlockedServiceSlots>();

                try
                {
                    // The identifiers and dates are passed through without checks; a null result
                    // from the service gives an empty list, not null.
                    ObservableCollection<ConfirmedBlockedTimes> blockedTimingList = await cwpService.GetBlockedTime(locationNumber, unitNumber, startDate, endDate, workItems);

                    if (blockedTimingList != null)

                        serviceSlotsList = blockedTimingList.Select(slots => new BlockedServiceSlots
                        {
                            StartDate = slots.start,

                            EndDate = slots.end

                        }).ToList();
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return serviceSlotsList;
            }
        }

        /// <summary>
        /// This method convert WorkItems to GetPendingWorkItemsResult 
        /// </summary>
        /// <param name="pendingWorkItems"></param>
        /// <returns></returns>
        public ObservableCollection<GetPendingWorkItemsResult> GetAllPendingWorkItemsResult(ObservableCollection<WorkItem> pendingWorkItems)
        {
            using (new Logging(this, nameof(GetAllPendingWorkItemsResult)))
            {
                ObservableCollection<GetPendingWorkItemsResult> getPendingWorkItemsResults = new ObservableCollection<GetPendingWorkItemsResult>();

                try
                {
                    if (pendingWorkItems != null)
                    {
                        // Select is lazy: the projection runs when the ObservableCollection below
                        // enumerates it, so a null item or a failing resource lookup throws inside
                        // the try and yields an empty collection.
                        IEnumerable<GetPendingWorkItemsResult> getAllPendingWorkItemsResult = pendingWorkItems.Select(workitemList => new GetPendingWorkItemsResult
                        {
                            createdByCustomer = workitemList.createdByCustomer,

                            display = workitemList.display,

                            eTC = workitemList.estimateTimeOfCompletion,

                            id = workitemList.id,

                            locationNumber = workitemList.locationNumber,

                            sOPTask = workitemList.sopTask,

                            skillId = workitemList.skillId,

                            type = workitemList.type,

                            isdefect = workitemList.isDefect,

                            // Validate required service using the type property
                            HasRequiredService = (workitemList.type == ResourceFile.RequiredServiceText || workitemList.type == ResourceFile.WorkRequestNPMS),
                            estimatedTime = string.Format("{0} {1}", workitemList.estimateTimeOfCompletion, (workitemList.estimateTimeOfCompletion != 1 ? "hours" : "hour"))

                        });

                        if (getAllPendingWorkItemsResult != null)
                        {
                            getPendingWorkItemsResults = new ObservableCollection<GetPendingWorkItemsResult>(getAllPendingWorkItemsResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return getPendingWorkItemsResults;
            }
        }

        /// <summary>
        /// This method convert ScheduleAppointmentWorkItems to GetPendingWorkItemsResult 
        /// </summary>
        /// <param name="pendingWorkItems"></param>
        /// <returns></returns>
        public ObservableCollection<GetPendingWorkItemsResult> GetAllScheduleAppointmentWorkItemsResult(ObservableCollection<WorkItem> pendingWorkItems)
        {
            using (new Logging(this, nameof(GetAllScheduleAppointmentWorkItemsResult)))
            {
                ObservableCollection<GetPendingWorkItemsResult> getPendingWorkItemsResults = new ObservableCollection<GetPendingWorkItemsResult>();

                try
                {
                    if (pendingWorkItems != null)
                    {
                        // For appointment work items only the display text and ETC are copied;
                        // both flags are forced to false and the unit words come from the resource
                        // file.
                        IEnumerable<GetPendingWorkItemsResult> getAllPendingWorkItemsResult = pendingWorkItems.Select(workitemList => new GetPendingWorkItemsResult
                        {
                            display = workitemList.display,

                            eTC = workitemList.estimateTimeOfCompletion,
                            HasRequiredService = false,
                            IsWarningIconVisible = false,
                            estimatedTime = string.Format("{0} {1}", workitemList.estimateTimeOfCompletion, ((workitemList.estimateTimeOfCompletion != 1) ? ResourceFile.Hours : ResourceFile.Hour))
                        });

                        if (getAllPendingWorkItemsResult != null)
                        {
                            getPendingWorkItemsResults = new ObservableCollection<GetPendingWorkItemsResult>(getAllPendingWorkItemsResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return getPendingWorkItemsResults;
            }
        }

        /// <summary>
        /// This method filters for available dates between start and end absed on the Work Items
        /// </summary>
        /// <param name="availableDates"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public List<ServiceDay> GetListOfDatesInBetween(List<ServiceDay> availableDates, DateTime startDate, DateTime endDate)
        {
            // Both bounds are inclusive and compare full DateTime values, including time. A day
            // dated 10:00 on the end date is dropped if endDate is midnight. A null list throws,
            // because there is no try/catch.
            availableDates = availableDates.Where(date => date.Date >= startDate && date.Date <= endDate).ToList();

            return availableDates;
        }

        /// <summary>
        /// This method invokes methods to generate time interval
        /// </summary>
        /// <param name="etc"></param>
        /// <returns></returns>
        public List<ServiceSlots> GetTimeIntervals(double etc)
        {
            // Rounding to two decimals happens before both the availability test and RoundETC, so
            // 2.254 is treated as 2.25.
            etc = Math.Round(etc, 2, MidpointRounding.AwayFromZero);

            bool isTimeIntervalAvailable = false;

            List<ServiceSlots> timeIntervals = new List<ServiceSlots>();

            DateTime start = DateTime.Today;

            DateTime end = DateTime.Today.AddDays(1);

            var roundOffETC = RoundETC(etc);

            // This produces 48 half-hour starts from midnight today up to 23:30. A slot is
            // available when start plus the exact ETC ends by midnight tomorrow. With ETC 2.25,
            // 21:30 ends at 23:45 and is available, while 22:00 ends at 00:15 and is not.
            for (var timeInterval = start; timeInterval < end; timeInterval = timeInterval.AddMinutes(30))
            {
                if (timeInterval.AddHours(etc) <= end) isTimeIntervalAvailable = true;
                else isTimeIntervalAvailable = false;

                timeIntervals.Add(new ServiceSlots()
                {
                    StartTime = string.Format("{0} - {1}", timeInterval.ToString("hh:mm tt").ToUpper(), timeInterval.AddHours(roundOffETC).ToString("hh:mm tt").ToUpper()), IsAvailable = isTimeIntervalAvailable
                });
            }

            return timeIntervals;
        }

        /// <summary>
        /// Used by every work-item path to fill the total; an empty collection sums to 0, and a
        /// null one throws an ArgumentNullException.
        /// </summary>
        public decimal GetTotalETC(ObservableCollection<WorkItem> pendingWorkItems)
        {
            var sum = pendingWorkItems.Sum(e => e.estimateTimeOfCompletion);

            return sum;
        }

        /// <summary>
        /// This method applies rounding logic for time range interval 
        /// </summary>
        /// <param name="ETC"></param>
        /// <returns></returns>
        public double RoundETC(double ETC)
        {
            var result = ETC;

            // This converts the minutes past the whole hour into tenths of an hour, from 0 up to
            // just under 10. For example, 2.25 gives 135 % 60 = 15 minutes, and 15 / 6 = 2.5
            // tenths.
            var fractionalHours = ((ETC * 60) % 60) / 6;

            // Any nonzero fraction up to half an hour rounds to the half hour: 2.25 and 2.5 both
            // become 2.5.
            if (fractionalHours != 0 && fractionalHours <= 5d)
            {
                result = (Math.Floor(ETC) + 0.5);
            }
            else if (fractionalHours > 5d)
            {
                result = (Math.Floor(ETC) + 1);
            }

            return result;
        }

        /// <summary>
        /// This method creates an appointment and returns whether it was booked
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="locationNumber"></param>
        /// <param name="unitNumber"></param>
        /// <param name="requestedPickupDate"></param>
        /// <param name="workItems"></param>
        /// <returns></returns>
        public async Task<bool> CreateAppointment(DateTime startDate, string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems, string requestedPickupDate)
        {
            using (new Logging(this, nameof(CreateAppointment)))
            {
                try
                {
                    //CPW create api call
                    bool appointmentBooked = await cwpService.CreateAppointment(startDate, locationNumber, unitNumber, workItems, requestedPickupDate);

                    return appointmentBooked;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);

                    return false;
                }
            }
        }

        /// <summary>
        /// This method updates an appointment and returns whether it was booked
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="locationNumber"></param>
        /// <param name="unitNumber"></param>
        /// <param name="appointmentId"></param>
        /// <param name="requestedPickupDate"></param>
        /// <returns></returns>
        public async Task<bool> UpdateAppointment(DateTime startDate, string locationNumber, string unitNumber, int appointmentId, string requestedPickupDate)
        {
            // Unlike the sibling methods, this call runs without a Logging scope; only an
            // exception is logged, and it turns into false.
            try
            {
                //CPW update api call
                bool appointmentBooked = await cwpService.UpdateAppointment(startDate, locationNumber, unitNumber, appointmentId, requestedPickupDate);

                return appointmentBooked;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);

                return false;
            }
        }

        /// <summary>
        /// This method cancels appointment and returns whether it was cancelled
        /// </summary>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        public async Task<bool> CancelAppointment(int appointmentId)
        {
            using (new Logging(this, nameof(CancelAppointment)))
            {
                try
                {
                    //CPW delete api call
                    bool appointmentDeleted = await cwpService.CancelAppointment(appointmentId);

                    return appointmentDeleted;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);

                    return false;
                }
            }
        }

        /// <summary>
        /// This method deletes scheduled work request
        /// </summary>
        /// <param name="workItemId"></param>
        /// <returns></returns>
        public async Task<bool> DeleteWorkItem(int workItemId)
        {
            using (new Logging(this, nameof(DeleteWorkItem)))
            {
                try
                {
                    //CPW delete api call
                    bool workItemDeleted = await cwpService.DeleteWorkItem(workItemId);

                    return workItemDeleted;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);

                    return false;
                }
            }
        }

        /// <summary>
        /// This method retrieves work request list for the api call from CPW
        /// </summary>
        /// <returns></returns>
        public async Task<List<Area>> GetWorkRequestList()
        {
            using (new Logging(this, nameof(GetWorkRequestList)))
            {
                try
                {
                    //CPW areas api call
                    List<Area> areas = await cwpService.GetAreas();

                    return areas;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);

                    return new List<Area>();
                }
            }
        }

        /// <summary>
        /// This method adds work request
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <param name="subAreaId"></param>
        /// <param name="positionId"></param>
        /// <param name="complaintId"></param>
        /// <param name="comments"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public async Task<bool> AddWorkRequest(string unitNumber, int subAreaId, int positionId, int complaintId, string comments, string username, string locationCode)
        {
            using (new Logging(this, nameof(AddWorkRequest)))
            {
                try
                {
                    // All arguments go to the service unvalidated; the boolean result is passed
                    // through, and an exception becomes false.
                    bool workRequestAdded = await cwpService.AddWorkRequest(unitNumber, subAreaId, positionId, complaintId, comments, username, locationCode);

                    return workRequestAdded;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);

                    return false;
                }
            }
        }

        /// <summary>
        /// This method gets total time of completion and converts decimal hours into hours and minutes
        /// </summary>
        /// <param name="totalTime"></param>
        /// <returns></returns>
        public string GetTotalTime(string totalTime)
        {
            if (!string.IsNullOrEmpty(totalTime))
            {
                // Only the text is parsed, so totalTime must look like a number with an optional
                // '.' part; anything non-numeric throws a FormatException here, because there is
                // no try/catch.
                string[] time = totalTime.Split('.');

                int totalHours = Convert.ToInt32(time[0]);

                // Only the first fractional digit is kept, as tenths of an hour. "2.75" keeps "7",
                // which times 6 gives 42 minutes before rounding.
                string fractionalHours = totalTime.Contains(".") ? (time[1].Length > 1 ? time[1].Remove(1) : time[1]) : string.Empty;

                int minutes = !string.IsNullOrEmpty(fractionalHours) ? Convert.ToInt32(fractionalHours) * 6 : 0;

                // Rounding moves the minutes up to a quarter hour. "2.75" becomes 2 hours 45
                // minutes, and "0.9" gives 54 minutes, which rounds to 60 and rolls over to 1 hour
                // 0 minutes.
                RoundTotalETC(ref totalHours, ref minutes);

                // Zero parts are left out of the text. If both hours and minutes are zero (input
                // "0"), no branch matches and the original string is returned unchanged.
                if (totalHours != 0 && minutes != 0)
                {
                    totalTime = string.Format("{0} {1} {2} {3}", totalHours, totalHours != 1 ? ResourceFile.Hours : ResourceFile.Hour, minutes, minutes != 1 ? ResourceFile.Minutes : ResourceFile.Minute);
                }
                else if (minutes != 0)
                {
                    totalTime = string.Format("{0} {1}", minutes, minutes != 1 ? ResourceFile.Minutes : ResourceFile.Minute);
                }
                else if (totalHours != 0)
                {
                    totalTime = string.Format("{0} {1}", totalHours, totalHours != 1 ? ResourceFile.Hours : ResourceFile.Hour);
                }
            }

            return totalTime;
        }

        /// <summary>
        /// This method gets final total time of completion
        /// </summary>
        public void RoundTotalETC(ref int hours, ref int minutes)
        {
            // This rounds minutes up to the next multiple of 15. Because hours * 60 is always a
            // multiple of 15, only the minutes affect the remainder: 42 gives 42 + (15 - 12) = 45.
            minutes = (minutes % 15 == 0) ? minutes : minutes = minutes + (15 - (hours * 60 + minutes) % 15);

            // Reaching exactly 60 minutes carries one hour, so 0 hours 54 minutes ends as 1 hour 0
            // minutes.
            if (minutes == 60)
            {
                hours = hours + 1;

                minutes = 0;
            }
        }

        /// <summary>
        /// This method retrieves pending work items for reschedule
        /// </summary>
        /// <returns></returns>
        public async Task<PendingWorkItemsAndAvailableDates> GetScheduleAppointmentWorkItems(int appointmentId)
        {
            using (new Logging(this, nameof(GetScheduleAppointmentWorkItems)))
            {
                PendingWorkItemsAndAvailableDates pendingWorkItemsAndAvailableDates = new PendingWorkItemsAndAvailableDates();

                try
                {
                    // An id of 0 is treated as no appointment and returns the default object
                    // without calling the service.
                    if (appointmentId != 0)
                    {
                        ObservableCollection<WorkItem> workItems = await cwpService.GetScheduleAppointmentWorkItems(appointmentId);

                        if (workItems != null && workItems.Count > 0)
                        {
                            pendingWorkItemsAndAvailableDates.TotalEtc = GetTotalETC(workItems);
                            // These rows use the stripped-down projection, so required-service and
                            // warning flags are always false for an existing appointment's items.
                            pendingWorkItemsAndAvailableDates.GetPendingWorkItemsResult = GetAllScheduleAppointmentWorkItemsResult(workItems);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                return pendingWorkItemsAndAvailableDates;
            }
        }

        /// <summary>
        /// This method retrieves reschedule work items 
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="locationNumber"></param>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        public async Task<PendingWorkItemsAndAvailableDates> GetRescheduleWorkItems(string vehicle, string locationNumber, string appointmentId)
        {
            PendingWorkItemsAndAvailableDates pendingWorkItemsAndAvailableDates = new PendingWorkItemsAndAvailableDates();

            try
            {
                // The appointment id is passed as text here. The call runs without a Logging
                // scope; only exceptions are logged.
                List<WorkItem> list = await cwpService.GetRescheduleWorkItems(vehicle, locationNumber, appointmentId);

                // A null list from the service makes this constructor throw an
                // ArgumentNullException, which the catch turns into the default result.
                ObservableCollection<WorkItem> workItems = new ObservableCollection<WorkItem>(list);

                if (workItems != null && workItems.Count > 0)
                {
                    pendingWorkItemsAndAvailableDates.TotalEtc = GetTotalETC(workItems);

                    pendingWorkItemsAndAvailableDates.GetPendingWorkItemsResult = GetAllPendingWorkItemsResult(workItems);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }

            return pendingWorkItemsAndAvailableDates;
        }

        /// <summary>
        /// This method retrieves reschedule work items 
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="locationNumber"></param>
        /// <returns></returns>
        public async Task<PendingWorkItemsAndAvailableDates> GetRescheduleWorkItems(string vehicle, string locationNumber)
        {
            PendingWorkItemsAndAvailableDates pendingWorkItemsAndAvailableDates = new PendingWorkItemsAndAvailableDates();

            try
            {
                // Same flow as the overload above, without an appointment id; a null list also
                // ends in the default result after logging.
                List<WorkItem> list = await cwpService.GetRescheduleWorkItems(vehicle, locationNumber);

                ObservableCollection<WorkItem> workItems = new ObservableCollection<WorkItem>(list);

                if (workItems != null && workItems.Count > 0)
                {
                    pendingWorkItemsAndAvailableDates.TotalEtc = GetTotalETC(workItems);

                    // Reschedule items use the full projection, so the required-service flag is
                    // derived from each item's type, unlike the appointment-id path in
                    // GetScheduleAppointmentWorkItems.
                    pendingWorkItemsAndAvailableDates.GetPendingWorkItemsResult = GetAllPendingWorkItemsResult(workItems);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }

            return pendingWorkItemsAndAvailableDates;
        }
    }
}
