/*
 * Builds and serves local scheduling data (vehicles, appointments, domicile locations,
 * work-request pick lists and pending work items) from the SQLite connection held in
 * ViewModelLocator.sqliteconnection. The Load methods empty a table and insert fixed rows, most of
 * them JSON text from DemoData, and the Delete methods empty tables again. Read methods find a row
 * by key, deserialize its JSON Data column with Json.NET into GraphqlResponse-shaped objects and
 * either return them or project them into view-ready collections. CreateAppointment,
 * CancelAppointment, AddWorkItem and DeletePendingWorkItem read the JSON, change the object graph
 * in memory, serialize the whole graph again and write it back under the same key. The matching
 * Load method has to run first, because on an empty table the reads return empty objects and most
 * writes report false.
 */
using Newtonsoft.Json;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.ViewModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static LogHelper.Logging;

namespace ZenleFen.MockServices
{
    /// <summary>
    /// Every query goes through the static ViewModelLocator.sqliteconnection, so all instances of
    /// this class read and write one shared database.
    /// </summary>
    public class DemoScheduleMaintenanceDatabaseMethods: IDemoScheduleMaintenanceDatabaseMethods
    {
        
        /// <summary>
        /// Holds the graph from the last GetVehiclesList call. Each call replaces it before
        /// reading, so it never carries data from one call into the next.
        /// </summary>
        private GraphqlResponse scheduleServiceResponse;
        /// <summary>
        /// Set to an empty response at the start of each GetDomicileLocationByCode call, and
        /// returned when no row matches or reading fails.
        /// </summary>
        private DomicileLocationResponse domicileLocation;
        /// <summary>
        /// Replaced by each GetPendingWorkItems call, so a caller keeps its own earlier result
        /// object.
        /// </summary>
        private PendingWorkItemsAndAvailableDates getPendingWorkItemsResult;
        /// <summary>
        /// Shared by the four Get*Nodes methods. Each call assigns a new collection, so collections
        /// returned earlier are not cleared or refilled.
        /// </summary>
        private ObservableCollection<WorkRequest> workRequestNodes;
        /// <summary>
        /// Only AddWorkItem uses this field. The other methods declare a local of the same name
        /// that hides it.
        /// </summary>
        private bool resultStatus;
        #region Vehicle
        /// <summary>
        /// Rebuilds the vehicle table with two users. Each insert is followed by an
        /// appointment-date update for one unit of that user.
        /// </summary>
        public void LoadVehicleData()
        {
            try
            {

                // Delete the previous data of Vehicle
                ViewModelLocator.sqliteconnection.Query<UserVehicles>("delete from UserVehicles", new object[0]);

                // UpdateVehiceData reads this row back by UserId, so the insert has to happen
                // before that call.
                ViewModelLocator.sqliteconnection.Insert(new UserVehicles()
                {
                    UserId = 1,
                    Data = DemoData.VehicleList1
                    
                });
                // Moves the appointment of unit "395711" of user 1 to three days after today. If
                // today is day D, the stored date becomes D+3 in MM/dd/yyyy form every time the
                // data is loaded.
                UpdateVehiceData(1, "395711");
                ViewModelLocator.sqliteconnection.Insert(new UserVehicles()
                {
                    UserId = 2,
                    Data = DemoData.VehicleList2
                });
                UpdateVehiceData(2, "395704");

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. A failure partway through keeps whatever
                // rows were written before it.
                WriteException(ex);
            }
        }
        /// <summary>
        /// Has no try/catch, so exceptions reach the caller. LoadVehicleData catches them.
        /// </summary>
        public void UpdateVehiceData(int userId, string unitNumber)
        {
            UserVehicles userUnitNumber = ViewModelLocator.sqliteconnection.Table<UserVehicles>().Where(vehicle => vehicle.UserId == userId).FirstOrDefault();
            // A new entity that carries only UserId and Data is what gets written. It replaces the
            // stored row through Update.
            UserVehicles userVehicle = new UserVehicles();
            // GetVehiclesList returns an empty GraphqlResponse when there is no row. In that case
            // Result is not null, the ?. chain yields a null unit and nothing is written.
            GraphqlResponse Result = GetVehiclesList(userId);
            if (Result != null)
            {
                //get the Unit By unitNumber
                var unitResult = Result?.data?.driver?.units?.results?.Where(result => result.unitSummary.unitNumber.Trim() == unitNumber.Trim()).FirstOrDefault();
                // Only appointmentDate changes. The other fields are copied from the unit's
                // current appointment, so that appointment must already exist or the copy throws.
                if (unitResult != null)
                {
                    // unitResult is inside Result, so changing it changes the graph that is
                    // serialized below.
                    unitResult.unitAppointment = new UnitAppointment
                    {
                        appointmentId = unitResult.unitAppointment.appointmentId,
                        appointmentDate = DateTime.Now.AddDays(3).Date.ToString("MM/dd/yyyy"),
                        appointmentStatus = unitResult.unitAppointment.appointmentStatus,
                        appointmentStartTime = unitResult.unitAppointment.appointmentStartTime,
                        appointmentLocation = unitResult.unitAppointment.appointmentLocation,
                        appointmentWorkItems = unitResult.unitAppointment.appointmentWorkItems
                    };
                    userVehicle.UserId = userId;
                    // The whole response is serialized, so the row keeps every unit of the user,
                    // not just the changed one.
                    userVehicle.Data = JsonConvert.SerializeObject(Result);
                    userUnitNumber = userVehicle;
                    ViewModelLocator.sqliteconnection.Update(userUnitNumber);
                }
            }
        }
        /// <summary>
        /// Removes the vehicle rows of all users at once. Vehicle reads then return empty responses
        /// until LoadVehicleData runs again.
        /// </summary>
        public void DeleteVehicleData()
        {
            try
            {
                // Deleting all the UserVehicles data
                ViewModelLocator.sqliteconnection.Query<UserVehicles>("delete from UserVehicles", new object[0]);

            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
        }       
        /// <summary>
        /// Returns the stored graph for userId. It returns an empty GraphqlResponse when there is
        /// no row or reading fails, and null only if the stored JSON deserializes to null.
        /// </summary>
        public GraphqlResponse GetVehiclesList(int userId)
        {
            scheduleServiceResponse = new GraphqlResponse();
            ObservableCollection<VehicleInformation> VehicleInformation = new ObservableCollection<VehicleInformation>();
            try
            {
                // get the vehicle
                var vehicle = ViewModelLocator.sqliteconnection.Table<UserVehicles>().Where(user => user.UserId == userId).FirstOrDefault();
                if (vehicle != null)
                    scheduleServiceResponse = JsonConvert.DeserializeObject<GraphqlResponse>(vehicle.Data);
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }

            // The field and the caller hold the same object, so callers that change it (such as
            // CreateAppointment) are changing the object kept here.
            return scheduleServiceResponse;
        }

        /// <summary>
        /// userId arrives as a string and goes through Convert.ToInt32. A non-numeric value throws
        /// FormatException, which the catch turns into false. A null string converts to 0, which
        /// matches no seeded user.
        /// </summary>
        public bool CreateAppointment(DateTime startDate, string locationNumber, string unitNumber, string userId, string locationName)
        {
            bool resultStatus = false;
            try
            {
                int uid = Convert.ToInt32(userId);
                UserVehicles userUnitNumber = ViewModelLocator.sqliteconnection.Table<UserVehicles>().Where(vehicle => vehicle.UserId == uid).FirstOrDefault();
                UserVehicles userVehicle = new UserVehicles();
                GraphqlResponse Result = GetVehiclesList(Convert.ToInt32(userId));
                if (Result != null)
                {
                    //get the Unit By unitNumber
                    var unitResult = Result?.data?.driver?.units?.results?.Where(result => result.unitSummary.unitNumber.Trim() == unitNumber.Trim()).FirstOrDefault();
                    if (unitResult != null)
                    {
                        // Marks the unit as booked and clears its pending-task flag. The unit is
                        // also moved to the chosen location, so later reads show the new location
                        // number and name.
                        unitResult.hasAppointment = true;
                        unitResult.hasPendingTasks = false;
                        unitResult.unitSummary.locationNumber = locationNumber;
                        unitResult.unitSummary.locationName = locationName;
                        // The id is built by appending "2" to the raw, untrimmed unitNumber, so
                        // "395704" gives "3957042". CancelAppointment must later get exactly this
                        // string.
                        unitResult.unitAppointment = new UnitAppointment
                        {
                            appointmentId = unitNumber + "2",
                            appointmentDate = startDate.Date.ToString("MM/dd/yyyy"),
                            appointmentStatus = ResourceFile.Confirmed,
                            appointmentStartTime = startDate.ToString("hh:mm tt").TrimStart(new Char[] { '0' }),
                            appointmentLocation = locationNumber,
                            appointmentWorkItems = "TOTAL VEHICLE, 5 th Wheel"
                        };
                        userVehicle.UserId = Convert.ToInt32(userId);
                        userVehicle.Data = JsonConvert.SerializeObject(Result);
                        userUnitNumber = userVehicle;
                        ViewModelLocator.sqliteconnection.Update(userUnitNumber);
                        // True only when the unit was found and Update did not throw. The
                        // affected-row count from Update is not checked.
                        resultStatus = true;
                    }
                }
                
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return resultStatus;

        }
        /// <summary>
        /// Finds the unit by appointment id among the signed-in user's units and removes its
        /// appointment. It returns false when there is no user, no row or no match.
        /// </summary>
        public bool CancelAppointment(string appointmentId)
        {
            bool resultStatus = false;
            try
            {
                // The signed-in demo user's transactionId is its UserId, as CreateAppointment is given.
                int userid = Convert.ToInt32(ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo()?.transactionId);
                UserVehicles userUnitNumber = ViewModelLocator.sqliteconnection.Table<UserVehicles>().Where(vehicle => vehicle.UserId == userid).FirstOrDefault();
                UserVehicles userVehicle = new UserVehicles();
                GraphqlResponse Result = GetVehiclesList(userid);
                if (Result != null)
                {
                    //get the Unit By unitNumber
                    var unitResult = Result?.data?.driver?.units?.results?.Where(result => result.hasAppointment == true && result.unitAppointment != null && result.unitAppointment.appointmentId == appointmentId).FirstOrDefault();
                    if (unitResult != null)
                    {
                        unitResult.hasAppointment = false;
                        // The appointment is set to null rather than emptied. CreateAppointment
                        // builds a new UnitAppointment, so the unit can be booked again.
                        unitResult.unitAppointment = null;
                        userVehicle.UserId = userid;
                        userVehicle.Data = JsonConvert.SerializeObject(Result);
                        userUnitNumber = userVehicle;
                        // The serialized graph replaces the user's whole row, like the other
                        // vehicle writes.
                        ViewModelLocator.sqliteconnection.Update(userUnitNumber);
                        resultStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return resultStatus;
        }
        #endregion
        #region DomicileLocation
        /// <summary>
        /// Rebuilds the location table with two rows keyed 281 and 440. Their Data is JSON that
        /// GetDomicileLocationByCode deserializes as GetLocationByCodeResponse.
        /// </summary>
        public void LoadDomicileLocationData()
        {
            try
            {

                // Delete the previous data of DomicileLocation
                ViewModelLocator.sqliteconnection.Query<DomicileLocation>("delete from DomicileLocation", new object[0]);

                ViewModelLocator.sqliteconnection.Insert(new DomicileLocation()
                {
                    LocationNumber = 281,
                    Data = DemoData.LocationDetails_LocationCode281
                });
                ViewModelLocator.sqliteconnection.Insert(new DomicileLocation()
                {
                    LocationNumber = 440,
                    Data = DemoData.LocationDetails_LocationCode440
                });

            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
        }
        /// <summary>
        /// Has three outcomes. A matching row returns its nested data.location, which is null if
        /// the JSON lacks it. A missing row or an exception returns an empty
        /// DomicileLocationResponse.
        /// </summary>
        public DomicileLocationResponse GetDomicileLocationByCode(int locationNumber)
        {
            domicileLocation = new DomicileLocationResponse();
            try
            {
                var getLocation = ViewModelLocator.sqliteconnection.Table<DomicileLocation>().Where(location => location.LocationNumber == locationNumber).FirstOrDefault();
                if (getLocation != null)
                {
                    var result = JsonConvert.DeserializeObject<GetLocationByCodeResponse>(getLocation.Data);
                    // Returns straight from the deserialized graph and bypasses the
                    // domicileLocation field, so that field only ever holds the empty fallback.
                    return result?.data?.location;
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return domicileLocation;
        }
        #endregion

        #region WorkItemFunction
        /// <summary>
        /// Load Demo Pending work Items
        /// </summary>
        public void LoadPendingWorkItems()
        {
            // Rebuilds the pending-work table with twelve rows keyed by vehicle-number strings.
            // The keys "395704" and "395711" are the same strings LoadVehicleData uses as unit
            // numbers.
            try
            {

                // Delete the previous data of PendingWorkItems
                ViewModelLocator.sqliteconnection.Query<PendingWorkItems>("delete from PendingWorkItems", new object[0]);

                // Lookups compare VehicleNumber exactly with no trimming. Callers must pass these
                // keys in exactly this form.
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "101022",
                    Data = DemoData.PendingWorkItems_101022
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "101023",
                    Data = DemoData.Pending_Workitems_101023
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "101032",
                    Data = DemoData.Pending_Workitems_101032
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "101044",
                    Data = DemoData.Pending_Workitems_101044
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "101055",
                    Data = DemoData.Pending_Workitems_101055
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "395818",
                    Data = DemoData.Pending_Workitems_395818
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "395820",
                    Data = DemoData.Pending_Workitems_395820
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "395822",
                    Data = DemoData.Pending_Workitems_395822
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "451054",
                    Data = DemoData.Pending_Workitems_451054
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "623909",
                    Data = DemoData.Pending_Workitems_623909
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "395704",
                    Data = DemoData.PendingWorkItems_395704
                });
                ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                {
                    VehicleNumber = "395711",
                    Data = DemoData.PendingWorkItems_395711
                });
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
        }
        /// <summary>
        /// Load Area Nodes
        /// </summary>
        public void LoadAreaNodes()
        {
            // Fills four pick-list tables in order: areas, sub-areas, positions, complaints. Each
            // table is cleared just before its own inserts, so an exception stops the tables after
            // it from being reloaded.
            try
            {
                /// Load AreaNodes
                ViewModelLocator.sqliteconnection.Query<AreaNodes>("delete from AreaNodes", new object[0]);
                // Three areas with ids 1–3. Their AreaId values are the parent keys that the
                // sub-area rows below point to.
                ViewModelLocator.sqliteconnection.Insert(new AreaNodes()
                {
                    AreaId = 1,
                    AreaName = "5th Wheel"
                });
                ViewModelLocator.sqliteconnection.Insert(new AreaNodes()
                {
                    AreaId = 2,
                    AreaName = "Body"
                });
                ViewModelLocator.sqliteconnection.Insert(new AreaNodes()
                {
                    AreaId = 3,
                    AreaName = "Brakes"
                });

                /// Load SubAreaNodes
                ViewModelLocator.sqliteconnection.Query<SubAreaNodes>("delete from SubAreaNodes", new object[0]);
                // AreaId links each sub-area to its parent. Area 1 has sub-areas 1–3, area 2 has
                // 4–5 and area 3 has 6–7, and GetSubAreaNodes filters on this link.
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 1,
                    AreaId = 1,
                    SubAreaName = "Plates needs grease"
                });
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 2,
                    AreaId = 1,
                    SubAreaName = "Will not lock"
                });
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 3,
                    AreaId = 1,
                    SubAreaName = "will not release"
                });
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 4,
                    AreaId = 2,
                    SubAreaName = "Floor"
                });
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 5,
                    AreaId = 2,
                    SubAreaName = "Interior"
                });
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 6,
                    AreaId = 3,
                    SubAreaName = "Parking Brakes"
                });
                ViewModelLocator.sqliteconnection.Insert(new SubAreaNodes()
                {
                    SubAreaId = 7,
                    AreaId = 3,
                    SubAreaName = "Services Brakes"
                });

                //Load PositionNodes
                ViewModelLocator.sqliteconnection.Query<PositionNodes>("delete from PositionNodes", new object[0]);
                // Position id 1 is the NAText entry. GetPositionNodes returns either only this row
                // or only the Left/Right rows, never a mix.
                ViewModelLocator.sqliteconnection.Insert(new PositionNodes()
                {
                    PositionNodesId = 1,
                    PositionNodesName = ResourceFile.NAText
                });
                ViewModelLocator.sqliteconnection.Insert(new PositionNodes()
                {
                    PositionNodesId = 2,
                    PositionNodesName = "Left"
                });
                ViewModelLocator.sqliteconnection.Insert(new PositionNodes()
                {
                    PositionNodesId = 3,
                    PositionNodesName = "Right"
                });

                //Load ComplaintNodes
                ViewModelLocator.sqliteconnection.Query<ComplaintNodes>("delete from ComplaintNodes", new object[0]);
                // Complaints are not tied to any area. GetComplaintNodes returns both rows
                // whatever has been chosen.
                ViewModelLocator.sqliteconnection.Insert(new ComplaintNodes()
                {
                    Id = 1,
                    Name = "Damaged"
                });
                ViewModelLocator.sqliteconnection.Insert(new ComplaintNodes()
                {
                    Id = 2,
                    Name = "Brakes"
                });
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
        }
        /// <summary>
        /// Delete Area Nodes
        /// </summary>
        public void DeleteAreaNodes()
        {
            // Empties all four pick-list tables. The Get*Nodes methods then return empty
            // collections until LoadAreaNodes runs again.
            try
            {
                ViewModelLocator.sqliteconnection.Query<AreaNodes>("delete from AreaNodes", new object[0]);
                ViewModelLocator.sqliteconnection.Query<SubAreaNodes>("delete from SubAreaNodes", new object[0]);
                ViewModelLocator.sqliteconnection.Query<PositionNodes>("delete from PositionNodes", new object[0]);
                ViewModelLocator.sqliteconnection.Query<ComplaintNodes>("delete from ComplaintNodes", new object[0]);

            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
        }
        /// <summary>
        /// Turns each area row into a WorkRequest with id and name. No ordering is given, so the
        /// order is whatever the table query returns. An empty table gives an empty collection.
        /// </summary>
        public ObservableCollection<WorkRequest> GetAreaNodes()
        {
            workRequestNodes = new ObservableCollection<WorkRequest>();
            try
            {
                var areaNodes = ViewModelLocator.sqliteconnection.Table<AreaNodes>();
                foreach (var areaNode in areaNodes)
                {
                    workRequestNodes.Add(new WorkRequest
                    {
                        id = areaNode.AreaId,
                        name = areaNode.AreaName
                    });
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return workRequestNodes;
        }
        /// <summary>
        /// sqlite-net turns the Where into SQL, so only this area's sub-areas are read. An unknown
        /// areaId gives an empty collection.
        /// </summary>
        public ObservableCollection<WorkRequest> GetSubAreaNodes(int areaId)
        {
            workRequestNodes = new ObservableCollection<WorkRequest>();
            try
            {
                var subAreaNodes = ViewModelLocator.sqliteconnection.Table<SubAreaNodes>()
                    .Where(areaNodes => areaNodes.AreaId == areaId);
                foreach (var subAreaNode in subAreaNodes)
                {
                    workRequestNodes.Add(new WorkRequest
                    {
                        id = subAreaNode.SubAreaId,
                        name = subAreaNode.SubAreaName
                    });
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return workRequestNodes;
        }
        public ObservableCollection<WorkRequest> GetPositionNodes(int areaId, int subareaId)
        {
            workRequestNodes = new ObservableCollection<WorkRequest>();
            try
            {
                TableQuery<PositionNodes> positionNodes;
                // subareaId matters only when areaId is 1. For example, (1,1) gives Left and
                // Right, (1,2) gives only the NA row, and (2,4) gives Left and Right.
                if (areaId == 1 && subareaId != 1)
                    positionNodes = ViewModelLocator.sqliteconnection.Table<PositionNodes>()
                      .Where(positionNodes => positionNodes.PositionNodesId == 1);
                else
                    positionNodes = ViewModelLocator.sqliteconnection.Table<PositionNodes>()
                      .Where(positionNodes => positionNodes.PositionNodesId != 1);


                foreach (var position in positionNodes)
                {
                    workRequestNodes.Add(new WorkRequest
                    {
                        id = position.PositionNodesId,
                        name = position.PositionNodesName
                    });
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return workRequestNodes;
        }
        /// <summary>
        /// Unlike the other Get*Nodes methods, this one has no try/catch, so a database error
        /// reaches the caller.
        /// </summary>
        public ObservableCollection<WorkRequest> GetComplaintNodes()
        {
            workRequestNodes = new ObservableCollection<WorkRequest>();
                var complaintNodes = ViewModelLocator.sqliteconnection.Table<ComplaintNodes>();
                foreach (var complaint in complaintNodes)
                {
                    workRequestNodes.Add(new WorkRequest
                    {
                        id = complaint.Id,
                        name = complaint.Name
                    });
                }
            return workRequestNodes;
        }

        /// <summary>
        /// Add Work Item
        /// </summary>
        /// <param name="vehicleNumber"></param>
        /// <param name="areaNode"></param>
        /// <param name="subAreaNode"></param>
        /// <param name="positionNode"></param>
        /// <param name="complaintNodes"></param>
        public bool AddWorkItem(string vehicleNumber, WorkRequest areaNode, WorkRequest subAreaNode, WorkRequest positionNode, WorkRequest complaintNodes)
        {
            // Starts false so that any early throw leaves false in the field and in the returned
            // value.
            resultStatus = false;
            try
            {
                // Returns an empty GraphqlResponse with null data when the vehicle has no row, so
                // the next check builds an empty data object to add to.
                var pendingWorkItems = GetPendingWorkItemsToAddworkItems(vehicleNumber);
                if (pendingWorkItems == null || pendingWorkItems?.data == null)
                {
                    pendingWorkItems = new GraphqlResponse();
                    pendingWorkItems.data = new Models.Data();
                }
                WorkItem workitem = new WorkItem();
                workitem.createdByCustomer = true;
                // With area "Brakes", sub-area "Parking Brakes", complaint "Damaged" and position
                // "Left", the text is "Brakes : Parking Brakes (Damaged ,Left)". A null node
                // throws here, and the catch returns false.
                workitem.display = string.Format("{0} : {1} ({2} ,{3})", areaNode.name, subAreaNode.name, complaintNodes.name, positionNode.name);
                // Each request counts as one hour, so it adds 1 to the TotalEtc that
                // GetPendingWorkItems sums.
                workitem.estimateTimeOfCompletion = 1;
                // The id is the vehicle number as an int, so a non-numeric vehicle number throws
                // and the method returns false. Every request added for one vehicle gets the same
                // id and type, and DeletePendingWorkItem with that id and type removes the first
                // one in list order.
                workitem.id = Convert.ToInt32(vehicleNumber);
                workitem.type = "Work Request";
                workitem.sopTask = false;
                // Creates the list when the stored JSON has none. After that, GetPendingWorkItems
                // takes the pendingWorkItems branch for this vehicle and no longer reads its
                // workItems list.
                if (pendingWorkItems?.data?.pendingWorkItems == null) pendingWorkItems.data.pendingWorkItems = new List<WorkItem>();
                pendingWorkItems?.data?.pendingWorkItems.Add(workitem);
                var data = JsonConvert.SerializeObject(pendingWorkItems);
                // Checks whether a row exists, to choose between updating the stored row and
                // inserting a new one keyed by vehicleNumber.
                var getPendingWorkItems = ViewModelLocator.sqliteconnection.Table<PendingWorkItems>().Where(pendingworkitem => pendingworkitem.VehicleNumber == vehicleNumber);
                if (getPendingWorkItems != null && getPendingWorkItems.Count() > 0)
                {
                    // A fresh entity with the same VehicleNumber replaces the stored Data with the
                    // whole updated graph.
                    ViewModelLocator.sqliteconnection.Update(new PendingWorkItems()
                    {
                        VehicleNumber = vehicleNumber,
                        Data = data
                    });
                }
                else
                {
                    ViewModelLocator.sqliteconnection.Insert(new PendingWorkItems()
                    {
                        VehicleNumber = vehicleNumber,
                        Data = data
                    });
                }

                resultStatus = true;
            }
            catch (Exception ex)
            {
                resultStatus = false;
                WriteException(ex);
            }
            return resultStatus;
        }

        /// <summary>
        /// Empties the pending-work table for every vehicle. On failure it returns false without
        /// logging, unlike the other methods.
        /// </summary>
        public bool DeletePendingWorkItems()
        {
            bool resultStatus = false;
            try
            {
                ViewModelLocator.sqliteconnection.Query<PendingWorkItems>("delete from PendingWorkItems", new object[0]);
                resultStatus = true;
            }
            catch (Exception)
            {
                resultStatus = false;
                return resultStatus;
            }
            return resultStatus;
        }
        /// <summary>
        /// Removes one pending item that matches both id and type from one vehicle's stored list
        /// and writes the list back. It returns true only when an item was removed and saved.
        /// </summary>
        public bool DeletePendingWorkItem(int workItemId, string type, string vehicleNumber)
        {
            bool resultStatus = false;
            try
            {
                PendingWorkItems workItemDetails = ViewModelLocator.sqliteconnection.Table<PendingWorkItems>().Where(vehicle => vehicle.VehicleNumber == vehicleNumber).FirstOrDefault();
                if (workItemDetails != null)
                {
                    //Deserialize the Data
                    GraphqlResponse Result = JsonConvert.DeserializeObject<GraphqlResponse>(workItemDetails.Data);
                    // If the stored JSON has no pendingWorkItems list, this throws, and the catch
                    // returns false.
                    var workItem = Result.data.pendingWorkItems.Where(item => item.id == workItemId && item.type == type).FirstOrDefault();

                    //To delete the Pending Work Items
                    if (workItem != null)
                    {
                        // FindIndex matches on id and type, so it finds the first item with that id
                        // and type in list order.
                        var index = Result.data.pendingWorkItems.FindIndex(l => l.id == workItem.id && l.type == workItem.type);

                        if (index != -1)
                        {
                            // Only the first matching item is removed. Other items with the same
                            // id and type, such as several work requests on one vehicle, stay in
                            // the list.
                            Result.data.pendingWorkItems.RemoveAt(index);
                            workItemDetails.Data = JsonConvert.SerializeObject(Result);
                            // The row loaded above is updated in place with the new JSON, so its
                            // key does not change.
                            ViewModelLocator.sqliteconnection.Update(workItemDetails);
                            resultStatus = true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return resultStatus;
        }
        /// <summary>
        /// Get the Pending Work Items
        /// </summary>
        /// <param name="vehicleNumber"></param>
        /// <returns></returns>
        public PendingWorkItemsAndAvailableDates GetPendingWorkItems(string vehicleNumber, bool isAppointment)
        {
            // Starts each call with an empty result. If there is no row, no list or an exception,
            // the caller gets this object with its default values.
            getPendingWorkItemsResult = new PendingWorkItemsAndAvailableDates();
            try
            {
                var pendingWorkItems = ViewModelLocator.sqliteconnection.Table<PendingWorkItems>().Where(workitem => workitem.VehicleNumber == vehicleNumber).FirstOrDefault();
                if (pendingWorkItems != null)
                {
                    //Deserialize the Data
                    GraphqlResponse response = JsonConvert.DeserializeObject<GraphqlResponse>(pendingWorkItems.Data);
                    // pendingWorkItems is used when present and workItems otherwise. isAppointment
                    // affects only the pendingWorkItems projection.
                    if (response?.data?.pendingWorkItems != null)
                    {
                        // TotalEtc is the sum of the items' hours. For example, items of 1, 2 and
                        // 1 hours give 4.
                        getPendingWorkItemsResult.TotalEtc = response.data.pendingWorkItems.Sum(e => e.estimateTimeOfCompletion);
                        getPendingWorkItemsResult.GetPendingWorkItemsResult = GetAllPendingWorkItemsResult(new ObservableCollection<WorkItem>(response.data.pendingWorkItems), isAppointment);
                    }
                    else if (response?.data?.workItems != null)
                    {
                        getPendingWorkItemsResult.TotalEtc = response.data.workItems.Sum(e => e.estimateTimeOfCompletion);
                        getPendingWorkItemsResult.GetPendingWorkItemsResult = GetAllScheduleAppointmentWorkItemsResult(new ObservableCollection<WorkItem>(response.data.workItems));
                    }
                }
               
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return getPendingWorkItemsResult;
        }

        /// <summary>
        /// Returns the raw stored graph, not the projection that GetPendingWorkItems builds, so
        /// AddWorkItem can append to it and save it again. It returns an empty GraphqlResponse when
        /// there is no row.
        /// </summary>
        public GraphqlResponse GetPendingWorkItemsToAddworkItems(string vehicleNumber)
        {
            GraphqlResponse Result = new GraphqlResponse();
            try
            {
                var pendingWorkItems = ViewModelLocator.sqliteconnection.Table<PendingWorkItems>().Where(workitem => workitem.VehicleNumber == vehicleNumber).FirstOrDefault();
                if (pendingWorkItems != null)
                {
                    //Deserialize the Data
                    Result = JsonConvert.DeserializeObject<GraphqlResponse>(pendingWorkItems.Data);
                }
            }
            catch (Exception ex)
            {
                WriteException(ex);
            }
            return Result;
        }

        /// <summary>
        /// Delete the DomicileLocation details
        /// </summary>
        public void DeleteDomicileLocationData()
        {
            // Deleting all the DomicileLocation
            ViewModelLocator.sqliteconnection.Query<DomicileLocation>("delete from DomicileLocation", new object[0]);
        }




        /// <summary>
        /// Maps each WorkItem to a view row, inside a Logging scope that wraps the whole call.
        /// IsWarningIconVisible is simply the opposite of isAppointment.
        /// </summary>
        public ObservableCollection<GetPendingWorkItemsResult> GetAllPendingWorkItemsResult(ObservableCollection<WorkItem> pendingWorkItems, bool isAppointment)
        {
            // HasRequiredService is true when the type is WorkRequestNPMS, or when isAppointment
            // is false and the type is RequiredServiceText. So a RequiredServiceText item shows
            // true outside an appointment and false inside one.
            using (new LogHelper.Logging(this, "GetAllPendingWorkItemsResult"))
            {
                ObservableCollection<GetPendingWorkItemsResult> getPendingWorkItemsResult = new ObservableCollection<GetPendingWorkItemsResult>();
                try
                {
                    if (pendingWorkItems != null)
                    {
                        //To get the Pending Work Items
                        var workitemListResult = pendingWorkItems.Select(workitemList => new GetPendingWorkItemsResult
                        {
                            createdByCustomer = workitemList.createdByCustomer,
                            display = workitemList.display,
                            eTC = workitemList.estimateTimeOfCompletion,
                            id = workitemList.id,
                            locationNumber = workitemList.locationNumber,
                            sOPTask = workitemList.sopTask,
                            skillId = workitemList.skillId,
                            type = workitemList.type,
                            IsWarningIconVisible = isAppointment ? false : true,
                            HasRequiredService = (isAppointment || workitemList.type != ResourceFile.RequiredServiceText) && workitemList.type != ResourceFile.WorkRequestNPMS ? false : true,
                            estimatedTime = string.Format("{0} {1}", workitemList.estimateTimeOfCompletion, workitemList.estimateTimeOfCompletion != 1 ? ResourceFile.Hours : ResourceFile.Hour)
                        });

                        // The projection is lazy. It runs when the list is copied into the
                        // collection below, so exceptions from the mapping are raised there,
                        // inside the try.
                        if (workitemListResult != null)
                        {
                            // estimatedTime uses Hour only for exactly 1. So 1 gives "1 " followed
                            // by Hour, while 0 and 2 use Hours.
                            getPendingWorkItemsResult = new ObservableCollection<GetPendingWorkItemsResult>(workitemListResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteException(ex);
                    WriteException(ex);
                }
                return getPendingWorkItemsResult;
            }
        }

        /// <summary>
        /// Maps work items for an existing appointment. Only display and the hours fields are
        /// filled, both flags are false, and id, type and the other fields keep their default
        /// values.
        /// </summary>
        public ObservableCollection<GetPendingWorkItemsResult> GetAllScheduleAppointmentWorkItemsResult(ObservableCollection<WorkItem> pendingWorkItems)
        {
            using (new LogHelper.Logging(this, "GetAllScheduleAppointmentWorkItemsResult"))
            {
                ObservableCollection<GetPendingWorkItemsResult> getPendingWorkItemsResult = new ObservableCollection<GetPendingWorkItemsResult>();
                try
                {
                    if (pendingWorkItems != null)
                    {
                        //To get the Pending Work Items
                        var workitemListResult = pendingWorkItems.Select(workitemList => new GetPendingWorkItemsResult
                        {
                            display = workitemList.display,
                            eTC = workitemList.estimateTimeOfCompletion,
                            HasRequiredService = false,
                            IsWarningIconVisible = false,
                            estimatedTime = string.Format("{0} {1}", workitemList.estimateTimeOfCompletion, workitemList.estimateTimeOfCompletion != 1 ? ResourceFile.Hours : ResourceFile.Hour)
                        });

                        // As in GetAllPendingWorkItemsResult, the lazy Select runs when it is
                        // copied into the collection, so mapping errors are caught by this try.
                        if (workitemListResult != null)
                        {
                            getPendingWorkItemsResult = new ObservableCollection<GetPendingWorkItemsResult>(workitemListResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteException(ex);
                    WriteException(ex);
                }
                return getPendingWorkItemsResult;
            }
        }
        #endregion
    }

}
