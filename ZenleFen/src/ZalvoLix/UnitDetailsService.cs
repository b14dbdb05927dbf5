/*
 * Turns a driver's vehicle, group and roadside-case requests into GraphQL calls and turns the
 * replies into app models. Each async method builds a request body with
 * APISettings.Instance.CreateGraphQLRequest from a ResourceFile query template and sends it
 * through ApiVehicleInfoService.Instance. For the vehicle and group list reads, CheckEnvironment
 * can instead send the read to the demo database. Exceptions raised inside each request's try
 * block are logged through Logging.WriteException and become an empty or default result, false, or
 * null. Vehicle replies pass through GetAllUnitDetails, which builds display-ready
 * VehicleInformation items with dates shaped by FormatedDate. String values substituted into
 * templates with Replace are escaped by ToGraphQLStringContent first.
 */
using LogHelper;
using Newtonsoft.Json;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// The class holds no fields, so every call depends only on its arguments and on the shared
    /// singletons APISettings.Instance, ApiVehicleInfoService.Instance and
    /// ViewModelLocator.Locator.
    /// </summary>
    public class UnitDetailsService : IUnitDetailsService
    {
        /// <summary>
        /// Methos used to get vehicle informations list for driver
        /// </summary>
        public async Task<UnitInformation> GetScheduleService(string UserName, string transactionid, string nextpage, string groupId = "", string accessingVehicleNumber = "")
        {
            // Each request method runs inside a Logging instance created with this service and
            // disposed when the using block is left, including through a return.
            using (new Logging(this))
            {
                // The filter text is built on every call but only appended when groupId is
                // non-empty. With groupId 12 and nextpage "X", the paging argument becomes "X AND
                // Groups != null AND Groups.Any(x => x.Id == 12)".
                string groupFilter = "AND Groups != null AND Groups.Any(x => x.Id == " + groupId + ")";
                if (!string.IsNullOrEmpty(groupId))
                {
                    nextpage = nextpage + " " + groupFilter;
                }
                UnitInformation vehicleInfos = new UnitInformation();
                // The page text, possibly extended with the group filter, is trimmed and passed as
                // the paging argument, and accessingVehicleNumber is passed by name.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Vehicles, ResourceFile.GraphqlSchduleServiceAPI, Convert.ToString(nextpage).Trim(), accessingVehicleNumber: accessingVehicleNumber);

                // Only the fetch and the mapping are guarded. Any exception here, including a
                // non-numeric transactionid in Convert.ToInt32, is logged, and vehicleInfos is
                // returned with whatever was set before the throw.
                try
                {
                    //Getting all units in list from API
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GraphqlResponse scheduleServiceResponse;

                        // When CheckEnvironment selects the demo environment, the reply comes from
                        // the demo database keyed by transactionid, and the JsonData built above
                        // is not sent.
                        if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                            scheduleServiceResponse = ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.GetVehiclesList(Convert.ToInt32(transactionid));
                        else
                            scheduleServiceResponse = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        // authenticated is copied before the units check. It is therefore set even
                        // when the reply has no units, while the list, count and page links keep
                        // their defaults.
                        vehicleInfos.authenticated = scheduleServiceResponse?.data?.driver?.authenticated;
                        if (scheduleServiceResponse?.data?.driver?.units != null)
                        {
                            // The mapped list and the paging cursors come from the same units
                            // object. nextpage and previouspage hold the API's next and previous
                            // values for a following call.
                            vehicleInfos.vehicleinfo = GetAllUnitDetails(scheduleServiceResponse);
                            vehicleInfos.count = scheduleServiceResponse.data.driver.units.count;
                            vehicleInfos.nextpage = scheduleServiceResponse.data.driver.units.next;
                            vehicleInfos.previouspage = scheduleServiceResponse.data.driver.units.previous;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                }


                //Return the vehicle List
                return vehicleInfos;

            }
        }

        /// <summary>
        /// Same fetch-and-map flow as GetScheduleService, but the request is built from the
        /// template alone, with no paging cursor, group filter or vehicle number.
        /// </summary>
        public async Task<UnitInformation> GetScannedAndSharedVehicles(string UserName, string transactionid)
        {
            using (new Logging(this))
            {
                UnitInformation vehicleInfos = new UnitInformation();
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Vehicles, ResourceFile.GraphqlSchduleServiceAPI);

                try
                {
                    //Getting all units in list from API
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GraphqlResponse scheduleServiceResponse;

                        // In the demo environment this read uses the same GetVehiclesList source
                        // as GetScheduleService, keyed by transactionid.
                        if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                            scheduleServiceResponse = ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.GetVehiclesList(Convert.ToInt32(transactionid));
                        else
                            scheduleServiceResponse = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        vehicleInfos.authenticated = scheduleServiceResponse?.data?.driver?.authenticated;
                        if (scheduleServiceResponse?.data?.driver?.units != null)
                        {
                            vehicleInfos.vehicleinfo = GetAllUnitDetails(scheduleServiceResponse);
                            vehicleInfos.count = scheduleServiceResponse.data.driver.units.count;
                            vehicleInfos.nextpage = scheduleServiceResponse.data.driver.units.next;
                            vehicleInfos.previouspage = scheduleServiceResponse.data.driver.units.previous;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                }


                //Return the vehicle List
                return vehicleInfos;

            }
        }

        /// <summary>
        /// Methos used for creating group
        /// </summary>
        /// <param name="groupname">group name</param>
        /// <param name="vehicles">group vehicles</param>
        public async Task<Group> CreateGroup(string groupname, List<Vehicle> vehicles)
        {
            // groupInfo starts as an empty Group. Callers get it back when the request body is
            // empty, the reply lacks createGroup, or the call throws.
            Group groupInfo = new Group();
            using (new Logging(this))
            {
                // Group requests take the id, name, vehicle list and add and delete lists by
                // position. Creation passes id 0 and the chosen vehicles, with no add or delete
                // lists.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Groups, ResourceFile.CreateGroupQuery,
                       0, groupname, vehicles, null, null);
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        ServiceModels.Data createResponse = await ApiVehicleInfoService.Instance.CreateGroupUsingPostAsync(JsonData);

                        if (createResponse?.createGroup != null)
                        {
                            // The returned Group carries only the id and name echoed in the server
                            // reply, not the vehicles that were sent.
                            return groupInfo = new Group()
                            {
                                id = createResponse.createGroup.id,
                                name = createResponse?.createGroup?.name
                            };
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                }

                return groupInfo;
            }
        }

        /// <summary>
        /// Methos used to delete the group
        /// </summary>
        /// <param name="groupId">group id</param>
        public async Task<bool> DeleteGroup(string groupId)
        {
            using (new Logging(this))
            {
                // groupId is a string here, so it is escaped with ToGraphQLStringContent before it
                // replaces {0} in the delete template.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.DeleteGroupQuery.Replace("{0}", ToGraphQLStringContent(groupId)));
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GraphqlResponse response = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        // Success is judged only by a non-null data object in the reply, and no
                        // field inside it is checked. An empty request body, missing data or an
                        // exception all give false.
                        if (response?.data != null)
                            return true;
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Methos used to get vehicle group lists
        /// </summary>
        public async Task<ObservableCollection<GroupInfo>> GetAllGroups(string UserName, string transactionid, string nextpage)
        {
            using (new Logging(this))
            {
                ObservableCollection<GroupInfo> groupList = new ObservableCollection<GroupInfo>();
                try
                {
                    // Both UserName and transactionid must be non-empty. Otherwise no request is
                    // made and an empty collection is returned.
                    if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(transactionid))
                    {
                        string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.GetAllGroupsQuery);
                        GraphqlResponse scheduleServiceResponse;

                        // The demo branch reuses GetVehiclesList, so in that environment the
                        // groups are read from the same demo response as the vehicle lists.
                        if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                            scheduleServiceResponse = ViewModelLocator.Locator?.DemoScheduleMaintenanceDatabaseMethods?.GetVehiclesList(Convert.ToInt32(transactionid));
                        else
                            scheduleServiceResponse = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        // GetGroupsInfoList turns a null or empty results list into an empty
                        // collection. An exception anywhere in this chain is caught below and also
                        // yields an empty collection.
                        groupList = GetGroupsInfoList(scheduleServiceResponse?.data?.groups.results);
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                }
                return groupList;

            }
        }

        /// <summary>
        /// Methos used for updating group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="groupName">group name</param>
        public async Task<UpdateGroupResponse> EditGroup(int groupId, string groupName, List<AddVehicles> addedNumbers, List<DeleteVehicles> deletedNumbers)
        {
            // updateGroupResponse starts as a new instance, so an empty request body or a thrown
            // call returns an empty response. Otherwise the service's result is returned as is.
            UpdateGroupResponse updateGroupResponse = new UpdateGroupResponse();
            using (new Logging(this))
            {
                // Editing passes the group id and new name with the added and deleted vehicle
                // lists, and no full vehicle list.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Groups, ResourceFile.UpdateGroupQuery,
                        groupId, groupName, null, addedNumbers, deletedNumbers);
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        updateGroupResponse = await ApiVehicleInfoService.Instance.UpdateGroupUsingPostAsync(JsonData);
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                    return updateGroupResponse;
                }

                return updateGroupResponse;
            }
        }

        /// <summary>
        /// Methos used to get vehicle group history
        /// </summary>
        /// <param name="groupId">group id</param>
        public async Task<ObservableCollection<History>> GetGroupHistory(int groupId, string UserName, string transactionid, string nextpage)
        {
            using (new Logging(this))
            {
                ObservableCollection<History> groupHistoryList = new ObservableCollection<History>();
                // The integer groupId replaces {0} without escaping, since its text holds only
                // digits and an optional minus sign. A null template gives null to
                // CreateGraphQLRequest through the null-conditional Replace.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.GetAllGroupHistoryQuery?.Replace("{0}", groupId.ToString()));
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GroupHistoryResponse GroupHistoryResponse = await ApiVehicleInfoService.Instance.GroupHistoryResponsePostAsync(JsonData);
                        // Histories from every returned group are merged into one collection, in
                        // the order the groups and their entries arrive.
                        groupHistoryList = GetGroupsHistoryInfoList(GroupHistoryResponse?.data?.groups?.results);
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                }
                return groupHistoryList;

            }
        }


        /// <summary>
        /// Methos used for End share group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="shareWith">user the group is shared with</param>
        public async Task<EndShareResponse> EndShareGroup(int groupId, string shareWith)
        {
            // On an empty request body or an exception, this fresh EndShareResponse is returned.
            // Otherwise the method returns whatever RetriveEndShareResponsePostAsync returned.
            EndShareResponse endShareResponse = new EndShareResponse();
            using (new Logging(this))
            {
                // {0} gets the numeric group id and {1} the escaped shareWith text, so a quote or
                // backslash in shareWith is written as an escape sequence inside the GraphQL
                // string.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.EndShareQuery.Replace("{0}", groupId.ToString()).Replace("{1}", ToGraphQLStringContent(shareWith)));
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        endShareResponse = await ApiVehicleInfoService.Instance.RetriveEndShareResponsePostAsync(JsonData);
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                    return endShareResponse;
                }
                return endShareResponse;

            }
        }



        /// <summary>
        /// Get all the the units for driver.
        /// </summary>
        /// <returns>List of all units.</returns>
        public ObservableCollection<VehicleInformation> GetAllUnitDetails(GraphqlResponse scheduleServiceResponse)
        {
            // Each unit result becomes at most one VehicleInformation, and a null units object
            // gives an empty collection.
            ObservableCollection<VehicleInformation> AllUnitInfo = new ObservableCollection<VehicleInformation>();

            if (scheduleServiceResponse.data.driver.units != null)
            {
                // Each result is mapped inside its own try. A result that throws while mapping,
                // such as one with a null unitSummary or a non-numeric appointmentId, is left out,
                // and the loop goes on with the next one.
                foreach (UnitResults result in scheduleServiceResponse.data.driver.units.results)
                {
                    try
                    {
                        // A unit counts as having an appointment when hasAppointment is true and
                        // its status is anything other than exactly "Vehicle Up-to-Date", a null
                        // or blank status included. The flag also picks the view text or the
                        // schedule text for AppointmentText.
                        bool IsAppointment = (result.hasAppointment && (string.IsNullOrWhiteSpace(result.status) || result.status != "Vehicle Up-to-Date"));
                        VehicleInformation vehicleInformation = new VehicleInformation()
                        {
                            VehicleNumber = result.unitSummary.unitNumber,
                            VehicleName = result.unitSummary.customerUnitNumber,
                            VIN = result.unitSummary.vehicleVin,
                            VehicleMake = result.unitSummary.vehicleMake,
                            VehicleYear = result.unitSummary.vehicleYear
                        };
                        vehicleInformation.VehicleTag = result.unitDetail?.vehicleLicenseTag;
                        vehicleInformation.LocationName = result.unitSummary.locationName;
                        vehicleInformation.LocationNumber = result.unitSummary.locationNumber;
                        vehicleInformation.AppointmentLocation = result.unitAppointment?.appointmentLocation;
                        vehicleInformation.VehicleModel = result.unitSummary.chassisModel;
                        vehicleInformation.Vehicle = result.unitSummary.unitNumber;
                        // NextPM is empty when the summary has no next PM date or its date part
                        // equals DateTime.MinValue's. Otherwise FormatedDate writes it in m/d/yy
                        // form.
                        vehicleInformation.NextPM = (result.unitSummary.nextPM == null || result.unitSummary.nextPM?.Date == DateTime.MinValue.Date) ? string.Empty : FormatedDate(result.unitSummary.nextPM?.Date ?? DateTime.MinValue);
                        vehicleInformation.HasPendingtasks = result.hasPendingTasks;
                        vehicleInformation.Workflows = result.workflows;
                        vehicleInformation.ActiveStatusStep = result.activeStatusStep;
                        vehicleInformation.AppointmentStartTime = result.unitAppointment?.appointmentStartTime;
                        vehicleInformation.AppointmentEndTime = result.unitAppointment?.appointmentEndTime;
                        vehicleInformation.AppointmentStatus = result.unitAppointment?.appointmentStatus;
                        // An empty or missing appointmentId maps to 0. A non-numeric one makes
                        // Convert.ToInt32 throw, which drops the whole result through the outer
                        // catch.
                        vehicleInformation.AppointmentId = !string.IsNullOrEmpty(result.unitAppointment?.appointmentId) ? Convert.ToInt32(result.unitAppointment?.appointmentId) : 0;
                        vehicleInformation.IsAppointment = IsAppointment;
                        vehicleInformation.AppointmentText = IsAppointment ? ResourceFile.ViewAppointmentText : ResourceFile.ScheduleServicetext;
                        vehicleInformation.HasDefects = result.hasOpenDefects;
                        // Date parsing has its own try, so a malformed appointmentDate only leaves
                        // AppointmentDate unset and is logged, and the unit is still added.
                        try
                        {
                            vehicleInformation.AppointmentDate = !string.IsNullOrEmpty(result.unitAppointment?.appointmentDate) ?
                                FormatedDate(DateTime.Parse(result.unitAppointment?.appointmentDate)) : string.Empty;
                        }
                        catch (Exception exception)
                        {
                            Logging.WriteException(exception);
                        }

                        // Removing "Vehicle" must leave exactly "Up-to-Date". That holds for
                        // "Up-to-Date" but not for "Vehicle Up-to-Date", which keeps a leading
                        // space; that status goes to the else branch and is cleared by the
                        // exact-match check further down.
                        if (result.status?.Replace("Vehicle", string.Empty) == "Up-to-Date")
                        {
                            vehicleInformation.currentStatus = "";
                            vehicleInformation.Date = "";
                        }
                        else
                        {
                            // Date first takes a parseable appointmentDate, then a parseable
                            // activeStatusStep.dateTimeFormatted, and otherwise stays empty. A
                            // parsed value at DateTime.MinValue also gives empty, and
                            // ToShortDateString follows the current culture, unlike FormatedDate.
                            if (!string.IsNullOrWhiteSpace(result.unitAppointment?.appointmentDate) && DateTime.TryParse(result.unitAppointment?.appointmentDate, out DateTime date))
                            {
                                vehicleInformation.Date = date <= DateTime.MinValue ? "" : date.ToShortDateString();
                            }
                            else if (!string.IsNullOrWhiteSpace(result.activeStatusStep?.dateTimeFormatted) && DateTime.TryParse(result.activeStatusStep?.dateTimeFormatted, out DateTime dtFormatted))
                            {
                                vehicleInformation.Date = dtFormatted <= DateTime.MinValue ? "" : dtFormatted.ToShortDateString();
                            }
                            else
                            {
                                vehicleInformation.Date = string.Empty;
                            }
                            // An exact "Vehicle Up-to-Date" status clears both the status and any
                            // date set just above.
                            if (result.status == "Vehicle Up-to-Date")
                            {
                                vehicleInformation.currentStatus = string.Empty;
                                vehicleInformation.Date = string.Empty;
                            }
                            else
                            {
                                // Other statuses lose the word Vehicle and the spaces around it,
                                // so "Vehicle Overdue" is shown as "Overdue". A null status stays
                                // null.
                                vehicleInformation.currentStatus = result.status?.Replace("Vehicle", string.Empty).Trim();
                            }
                        }
                        vehicleInformation.openDefectDate = result.openDefectDate;
                        vehicleInformation.VehicleType = result.unitDetail?.tTTUnitType;
                        // Shared, scanned, account and unit-type values are only copied when
                        // unitDetail exists. Otherwise they keep the defaults of the new
                        // VehicleInformation.
                        if (result.unitDetail != null)
                        {
                            vehicleInformation.IsShared = result.unitDetail.isShared;
                            vehicleInformation.IsScanned = result.unitDetail.isScanned;
                            vehicleInformation.AccountNumber = result.unitDetail.accountNumber;
                            vehicleInformation.UnitType = result.unitDetail.unitType;
                        }
                        vehicleInformation.CurrentMileage = result.unitSummary.odometer;
                        vehicleInformation.CustomerUnitNumber = result.unitSummary.customerUnitNumber;

                        // PrepareVehiclesData reads unitDetail without a null check, so a result
                        // with no unit detail gets only the service dates from the summary.
                        vehicleInformation.vehicleDetailsData = result.unitDetail != null ? PrepareVehiclesData(result) :
                            new VehicleDetailsData { LastServiceDate = result.unitSummary.pMLastDate, NextServiceDate = result.unitSummary.pMNextDate };


                        // YearMakeModel is " - " only when both year and make are empty. Otherwise
                        // it is the year, a space, then the make, so year "2019" with no make
                        // gives "2019 " with a trailing space.
                        vehicleInformation.YearMakeModel = string.IsNullOrEmpty(result.unitSummary.vehicleYear) && string.IsNullOrEmpty(result.unitSummary.vehicleMake) ? " - " :
                            $"{(!string.IsNullOrEmpty(result.unitSummary.vehicleYear) ? result.unitSummary.vehicleYear : string.Empty)} {(!string.IsNullOrEmpty(result.unitSummary.vehicleMake) ? result.unitSummary.vehicleMake : string.Empty)}";
                        AllUnitInfo.Add(vehicleInformation);

                    }
                    catch (Exception)
                    {

                    }

                }

            }

            return AllUnitInfo;
        }

        /// <summary>
        /// Copies service dates from unitSummary, and tag, lease, engine, suspension, transmission,
        /// tire, axle and weight values from unitDetail, one to one with no formatting. unitSummary
        /// is also read without a null check.
        /// </summary>
        VehicleDetailsData PrepareVehiclesData(UnitResults result)
        {
            VehicleDetailsData vehicleDetailsData = new VehicleDetailsData
            {
                LastServiceDate = result.unitSummary.pMLastDate,
                NextServiceDate = result.unitSummary.pMNextDate,
                Tag = result.unitDetail.vehicleLicenseTag,
                TagExpiration = result.unitDetail.vehicleLicenseDate,
                AccountManager = result.unitDetail.accountMgrNational,
                LeaseTerm = result.unitDetail.leaseTermMonths,
                LeaseExpirationDate = result.unitDetail.leaseExpirationDate,
                EngineMake = result.unitDetail.engineMake,
                EngineModel = result.unitDetail.engineModel,
                EstimatedEngineLife = result.unitDetail.engineEstLife,
                EngineHP = result.unitDetail.engineHP,
                Cylinders = result.unitDetail.engineNumCylinders,
                SuspensionMake = result.unitDetail.suspensionMake,
                SuspensionModel = result.unitDetail.SuspensionModel,
                SuspensionType = result.unitDetail.suspensionType,
                TransmissionMake = result.unitDetail.transMake,
                TransmissionModel = result.unitDetail.transModel,
                TransmissionSpeed = result.unitDetail.transNoSpeeds,
                GearRatio = result.unitDetail.chassisGearRatio,
                FrontTireSize = result.unitDetail.tireSizeFront,
                RearTireSize = result.unitDetail.tireSizeRear,
                AxleCount = result.unitDetail.chassisAxleCount,
                Gvw = result.unitDetail.vehicleGVWQty
            };

            return vehicleDetailsData;
        }

        /// <summary>
        /// Method to get appointment date based on vehicle number.
        /// </summary>
        /// <param name="unitNumber">unit number.</param>
        /// <returns>appointment date based on vehicle.</returns>
        public string GetAppointmentDate(string unitNumber, ObservableCollection<Appointment> getAppointmentStatus)
        {
            string ScheduleDate = string.Empty;
            // A null appointment collection or an empty unitNumber returns an empty string without
            // searching.
            if (getAppointmentStatus != null && !string.IsNullOrEmpty(unitNumber))
            {
                // Only the first appointment with a matching UnitNumber is used. With no match,
                // FirstOrDefault yields the default DateTime, whose year 1 equals
                // DateTime.MinValue.Year, so the result stays empty.
                DateTime dateTime = getAppointmentStatus.Where(unit => unit.UnitNumber == unitNumber).Select(s => s.StartDate.Date).FirstOrDefault();
                if (dateTime.Year != DateTime.MinValue.Year)
                {
                    ScheduleDate = FormatedDate(dateTime);
                }
            }
            return ScheduleDate;
        }

        /// <summary>
        /// Method to return formated string date.
        /// </summary>
        /// <param name="dateTime">date time to formate.</param>
        /// <returns>returns formated string in m/d/yy format.</returns>
        public string FormatedDate(DateTime dateTime)
        {
            string formatedDate = string.Empty;
            string yr = dateTime.Year.ToString();

            // Only four-digit years, 1000 to 9999, are formatted, and any other year returns an
            // empty string. With year 2031, month 3 and day 7 the result is "3/7/31": month and
            // day have no leading zero, and only the year's last two digits are kept.
            if (yr.Length == 4)
            {
                string year = dateTime.Year.ToString();
                string month = dateTime.Month.ToString();
                month = month.TrimStart(new char[] { '0' });
                string parsedYear = year.Substring(2);
                formatedDate = $"{month}/{dateTime.Day}/{parsedYear}";
            }

            return formatedDate;
        }


        /// <summary>
        /// Sorting the vehicle based on the selection in the picker from settings
        /// </summary>
        /// <param name="vehicleList">vehicleList</param>
        /// <param name="selectedVehicleType">default : Number</param>
        public List<VehicleInformation> SortFleetManagerVehiclesBasedOnSelection(List<VehicleInformation> vehicleList, string selectedVehicleType)
        {

            // The selection text is matched against ResourceFile labels. An unmatched value
            // returns the same list object unsorted, while a match returns a new sorted list.
            if (selectedVehicleType == ResourceFile.VehicleNumberText)
            {
                // OrderBy is stable and uses the default string comparer, so equal keys keep their
                // input order and null keys sort first.
                vehicleList = vehicleList.OrderBy(order => order.VehicleNumber).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VINText)
            {
                vehicleList = vehicleList.OrderBy(order => order.VIN).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText)
            {
                // Vehicles without a name sort by their number instead, so named and unnamed
                // vehicles mix in one ordering.
                vehicleList = vehicleList.OrderBy(order => !string.IsNullOrEmpty(order.VehicleName) ? order.VehicleName : order.VehicleNumber).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleTagText)
            {
                vehicleList = vehicleList.OrderBy(order => order.VehicleTag).ToList();
            }
            return vehicleList;
        }

        /// <summary>
        /// Escapes a value for use inside a GraphQL string literal.
        /// </summary>
        private static string ToGraphQLStringContent(string value)
        {
            // A null value becomes an empty string, so its placeholder is replaced with nothing.
            if (value == null)
                return string.Empty;
            // JsonConvert.ToString returns the value as a quoted JSON string with quotes,
            // backslashes and control characters escaped. Cutting off the first and last
            // characters removes the surrounding quotes, so a"b becomes a\"b.
            string quoted = JsonConvert.ToString(value);
            return quoted.Substring(1, quoted.Length - 2);
        }

        ObservableCollection<GroupInfo> GetGroupsInfoList(List<GroupsResult> groups)
        {
            ObservableCollection<GroupInfo> vehicleInfo = new ObservableCollection<GroupInfo>();
            // A null or empty list yields an empty collection, and each group keeps only its id
            // and name.
            if (groups != null && groups.Count > 0)
            {
                foreach (GroupsResult result in groups)
                {
                    vehicleInfo.Add(new GroupInfo
                    {
                        id = result.id,
                        name = result.name
                    });
                }
            }
            return vehicleInfo;
        }

        ObservableCollection<History> GetGroupsHistoryInfoList(List<GroupsResult> groupsData)
        {
            // Histories are gathered in a List and wrapped in an ObservableCollection once at the
            // end. Groups that are null or have a null history are skipped.
            List<History> vehicleInfo = new List<History>();
            if (groupsData != null && groupsData.Count > 0)
            {
                foreach (GroupsResult result in groupsData)
                {
                    if (result?.history != null)
                        vehicleInfo.AddRange(result?.history);
                }
            }
            return new ObservableCollection<History>(vehicleInfo);
        }

        /// <summary>
        /// Methos used to rename the group
        /// </summary>
        /// <param name="groupInfo">group id and new group name</param>
        public async Task<bool> ReNameGroup(Group groupInfo)
        {
            using (new Logging(this))
            {
                // Renaming uses the group request shape with the existing id and the new name, and
                // no vehicle lists.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Groups, ResourceFile.RenameGroupQuery,
                        groupInfo.id, groupInfo.name, null, null, null);
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GraphqlResponse scheduleServiceResponse = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        // As in DeleteGroup, any non-null data in the reply counts as success, and
                        // every other outcome returns false.
                        if (scheduleServiceResponse?.data != null)
                            return true;
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Methos used to share the group
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="email">email of the user to share with</param>
        /// <param name="role">role given to the user</param>
        public async Task<bool> ShareGroup(int groupId, string email, string role)
        {
            using (new Logging(this))
            {
                // {0} takes the numeric group id, and {1} and {2} take the escaped email and role,
                // so neither value can end its string literal.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.ShareGroupQuery.Replace("{0}", groupId.ToString()).Replace("{1}", ToGraphQLStringContent(email)).Replace("{2}", ToGraphQLStringContent(role)));
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GraphqlResponse response = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        if (response?.data != null)
                            return true;
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Methos used to submit driver details for a roadside case
        /// </summary>
        /// <param name="coordinates">driver location</param>
        /// <param name="faultyUnits">faulty units</param>
        /// <param name="nonFaultyUnits">non faulty units</param>
        public async Task<CreateRoadsideCase> SubmitDriverDetails(string[] coordinates, List<FaultyUnit> faultyUnits, List<NonFaultyUnit> nonFaultyUnits)
        {
            using (new Logging(this))
            {
                // The roadside request carries the coordinates array and the faulty and non-faulty
                // unit lists. The other positional slots are null and the boolean argument is
                // false.
                string JsonData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.RoadsideCase, ResourceFile.SubmitDriverDetailsQuery,
                        null, coordinates, null, null, false, faultyUnits, nonFaultyUnits);
                try
                {
                    if (!string.IsNullOrEmpty(JsonData))
                    {
                        GraphqlResponse response = await ApiVehicleInfoService.Instance.RetriveGraphqlScheduleServiceUsingPostAsync(JsonData);

                        // The created case is returned only when the reply contains
                        // createRoadsideCase. An empty request body, a missing case or an
                        // exception all give null.
                        if (response?.data?.createRoadsideCase != null)
                            return response.data.createRoadsideCase;
                    }
                }
                catch (Exception exception)
                {
                    Logging.WriteException(exception);
                    return null;
                }
                return null;
            }
        }

    }
}
