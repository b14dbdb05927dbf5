// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: location REST and the two GraphQL endpoints (schedule service and eDVIR), dispatched on the operation name.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    static partial class GeoApi
    {
        /// <summary>ResourceFile template key (= first operation's name) → the data field it answers.</summary>
        static readonly Dictionary<string, string> Operations = new Dictionary<string, string>
        {
            ["GraphqlLocationbyCodeAPI"] = "location",
            ["GraphqlSchduleServiceAPI"] = "driver",
            ["FuelReceiptQuery"] = "driver",
            ["CreateGroupQuery"] = "createGroup",
            ["UpdateGroupQuery"] = "updateGroup",
            ["RenameGroupQuery"] = "renameGroup",
            ["DeleteGroupQuery"] = "deleteGroup",
            ["GetAllGroupsQuery"] = "groups",
            ["GetAllGroupHistoryQuery"] = "groups",
            ["ShareGroupQuery"] = "shareGroup",
            ["EndShareQuery"] = "endSharedGroup",
            ["SubmitDriverDetailsQuery"] = "createRoadsideCase",
            ["GetPendingWorkItemsQuery"] = "pendingWorkItems",
            ["GetWorkItemsQuery"] = "workItems",
            ["GetWorkRequestListQuery"] = "workRequest",
            ["ScheduleServiceQuery"] = "scheduleServiceDetails",
            ["RescheduleServiceQuery"] = "rescheduleServiceDetails",
            ["GetAvailableTimeSlotsQuery"] = "availableTimeSlots",
            ["GetBlockedTimeQuery"] = "confirmedBlockedTimes",
            ["CreateAppointmentQuery"] = "createNewAppointment",
            ["UpdateAppointmentMutation"] = "updateAppointment",
            ["CancelAppointmentQuery"] = "CancelAppointment",
            ["DeleteWorkItemQuery"] = "DeleteWorkItem",
            ["AddWorkRequestQuery"] = "AddWorkRequest",
            ["ValidateVehicleNumberQuery"] = "validateVehicle",
            ["ValidateVinNumberQuery"] = "validateVehicle",
            ["SubmitFuelReceiptQuery"] = "submitFuelReceipt",
            ["ReceiptQuery_OneReceipt"] = "fuelReceipt",
            ["ShareFuelReceiptQuery"] = "shareFuelReceipt",
            ["WorkingHoursByLocationQuery"] = "workingHoursByLocation",
            ["ValidateVehicleNumberAndGetInspection"] = "initVehicleInspection",
            ["ValidateVinNumberAndGetInspection"] = "initVehicleInspection",
            ["GetInspectionItems"] = "initVehicleInspection",
            ["SubmitInspectionQuery"] = "createInspection",
            ["GetInspectionHistory"] = "inspectionHistory",
            ["GetInspectionDetails"] = "inspection",
            ["GetAllOpenDefects"] = "defects",
            ["ShareEdvirPDFQuery"] = "shareEdvirPDF",
            ["InspectionPDFUrlQuery"] = "inspectionPDFUrl",
            ["UpdateDefectsQuery"] = "updateDefects",
            ["UpdateEldDefectsQuery"] = "deferEldDefects",
            ["DefectStatusReasonsQuery"] = "defer",
            ["GetAreasListQuery"] = "areas",
            ["GetLocationsQuery"] = "driver",
            ["GetScannedVehiclesQuery"] = "driver",
            ["ScanVehiclesQuery"] = "driver",
            ["GetCheckInLocationQuery"] = "availableCheckIn",
        };

        delegate JsonNode Handler(Store store, GraphQLRequest q);

        static Dictionary<string, Handler> handlers;

        public static void Map(WebApplication app, Store store)
        {
            handlers = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase)
            {
                ["driver"] = Driver,
                ["location"] = LocationByCode,
                ["availableCheckIn"] = AvailableCheckIn,
                ["validateVehicle"] = ValidateVehicle,
                ["createGroup"] = CreateGroup,
                ["updateGroup"] = UpdateGroup,
                ["renameGroup"] = UpdateGroup,
                ["deleteGroup"] = DeleteGroup,
                ["groups"] = Groups,
                ["shareGroup"] = ShareGroup,
                ["endSharedGroup"] = EndShare,
                ["createRoadsideCase"] = RoadsideCase,
                ["pendingWorkItems"] = PendingWorkItems,
                ["workItems"] = AppointmentWorkItems,
                ["workRequest"] = WorkRequestList,
                ["scheduleServiceDetails"] = ScheduleServiceDetails,
                ["rescheduleServiceDetails"] = RescheduleServiceDetails,
                ["availableTimeSlots"] = AvailableTimeSlots,
                ["confirmedBlockedTimes"] = BlockedTimes,
                ["createNewAppointment"] = CreateAppointment,
                ["updateAppointment"] = UpdateAppointment,
                ["CancelAppointment"] = CancelAppointment,
                ["DeleteWorkItem"] = DeleteWorkItem,
                ["AddWorkRequest"] = AddWorkRequest,
                ["submitFuelReceipt"] = SubmitFuelReceipt,
                ["fuelReceipt"] = FuelReceipt,
                ["shareFuelReceipt"] = ShareFuelReceipt,
                ["workingHoursByLocation"] = WorkingHours,
                ["initVehicleInspection"] = InitInspection,
                ["createInspection"] = CreateInspection,
                ["inspectionHistory"] = InspectionHistory,
                ["inspection"] = InspectionDetails,
                ["defects"] = Defects,
                ["shareEdvirPDF"] = ShareInspection,
                ["inspectionPDFUrl"] = InspectionPdfUrl,
                ["updateDefects"] = UpdateDefects,
                ["deferEldDefects"] = DeferEldDefect,
                ["defer"] = DeferredReasons,
                ["areas"] = Areas,
            };

            app.MapGet("/geo/locations/latitude/{lat}/longitude/{lng}/radius/{radius}", (string lat, string lng, string radius) =>
            {
                var found = store.LocationsNear(Num(lat), Num(lng), Num(radius, 50));
                return Http.Json(new JsonArray(found.Select(l => (JsonNode)new JsonObject
                {
                    ["LocationSummary"] = l["LocationSummary"].DeepClone(),
                    ["Rental"] = l["Rental"]?.DeepClone(),
                    ["Shop"] = l["Shop"]?.DeepClone(),
                    ["UsedVehicleSales"] = l["UsedVehicleSales"]?.DeepClone(),
                    ["OnDemand"] = Str(l["LocationSummary"]["OnDemand"]),
                }).ToArray()));
            });

            app.MapPost("/geo/CustomerGraphQL/api/graphql", (HttpRequest request) => Answer(store, request));
            app.MapPost("/geo/EdvirGraphQL/api/graphql", (HttpRequest request) => Answer(store, request));
            app.MapGet("/geo/EdvirGraphQL/reports/{id}.pdf", (string id) =>
            {
                var inspection = FindInspection(store, id);
                return inspection == null ? Results.NotFound() : Results.File(Pdf.Write(InspectionReport(inspection)), "application/pdf", $"inspection-{id}.pdf");
            });
        }

        static async Task<IResult> Answer(Store store, HttpRequest request)
        {
            var q = GraphQLRequest.Parse(await Http.Body(request));
            var field = q.Operation != null && Operations.TryGetValue(q.Operation, out var known) ? known : q.RootField;
            Console.WriteLine($"  graphql {q.Operation ?? "(anonymous)"} -> {field}");
            if (field == null || !handlers.TryGetValue(field, out var handler))
                return Http.Json(new JsonObject
                {
                    ["data"] = null,
                    ["errors"] = new JsonArray(new JsonObject { ["message"] = $"Unknown operation {q.Operation ?? q.RootField}" }),
                });
            var answer = handler(store, q);
            // Mutations the app judges by "data != null" fail the GraphQL way: no data, an error.
            if (answer == null && (field == "renameGroup" || field == "deleteGroup" || field == "shareGroup"))
                return Http.Json(new JsonObject
                {
                    ["data"] = null,
                    ["errors"] = new JsonArray(new JsonObject { ["message"] = $"{field}: group not found or not allowed", ["path"] = new JsonArray(field) }),
                });
            // A GraphQL server keys each answer by the field's alias, if the query gives one, and
            // returns only the fields the query selects; this stub keys it by the looked-up field
            // name and returns whatever object the handler built, whatever the selection.
            return Http.Json(new JsonObject { ["data"] = new JsonObject { [field] = answer } });
        }

        // ---- who is asking ----

        static JsonObject User(Store store, GraphQLRequest q) => store.AccountBySession(Str(q.Customer["id"]));

        static string Email(JsonObject account) => Str(account?["UserProfile"]?["mail"]);

        static IEnumerable<string> AccountNumbers(JsonObject account) =>
            new[] { "lessee", "Lessee_NR", "FIS_Rental", "RG_FIS_Account" }
                .SelectMany(k => account?["entitlements"]?[k] as JsonArray ?? new JsonArray())
                .Select(n => new string((Str(n) ?? "").Where(char.IsDigit).ToArray()).TrimStart('0'))
                .Where(n => n.Length > 0).Distinct();

        static string UnitNumber(JsonNode vehicle) => Str(vehicle["unitSummary"]["unitNumber"]);

        static string AccountOf(JsonNode vehicle) => Str(vehicle["unitDetail"]?["accountNumber"]);

        /// <summary>Groups the user owns or that are shared with the user (and not ended).</summary>
        static IEnumerable<JsonObject> GroupsOf(Store store, JsonObject account) =>
            account == null ? Enumerable.Empty<JsonObject>() : store.Items("groups").Where(g =>
                Same(Str(g["owner"]), Email(account)) ||
                (g["history"] as JsonArray ?? new JsonArray()).Any(h => Same(Str(h["userName"]), Email(account)) && Str(h["status"]) != "Deleted"));

        static bool InGroup(JsonObject group, string unitNumber) =>
            (group["vehicles"] as JsonArray ?? new JsonArray()).Any(v => Same(Str(v["number"]) ?? Str(v["vehicleNumber"]), unitNumber));

        /// <summary>The vehicles of the user's accounts plus those shared with the user through groups.</summary>
        static List<(JsonObject Vehicle, bool Shared)> VisibleVehicles(Store store, JsonObject account)
        {
            var accounts = AccountNumbers(account).ToList();
            var groups = GroupsOf(store, account).ToList();
            var result = new List<(JsonObject, bool)>();
            foreach (var v in store.Items("vehicles"))
            {
                // A driver's scanned (linked) vehicles are his own too.
                var own = accounts.Contains((AccountOf(v) ?? "").TrimStart('0')) || Scanned(account).Contains(UnitNumber(v));
                if (own || groups.Any(g => InGroup(g, UnitNumber(v))))
                    result.Add((v, !own));
            }
            return result;
        }

        // ---- driver: vehicles, fuel receipts, locations, scanned vehicles ----

        static JsonNode Driver(Store store, GraphQLRequest q)
        {
            var account = User(store, q);
            var customer = q.Customer;
            var driver = new JsonObject
            {
                ["id"] = Str(customer["id"]),
                ["name"] = account != null ? $"{Str(account["UserProfile"]["givenName"])} {Str(account["UserProfile"]["sn"])}" : null,
                ["authenticated"] = account != null,
                ["accounts"] = new JsonArray(AccountNumbers(account).Select(n => (JsonNode)n).ToArray()),
                ["roadAssistancePhoneNumber"] = Str(store.Db["roadAssistancePhoneNumber"]),
                ["latitude"] = Num(customer["latitude"]),
                ["longitude"] = Num(customer["longitude"]),
            };
            var visible = VisibleVehicles(store, account);
            driver["sharedVehicles"] = new JsonArray(visible.Where(v => v.Shared).Select(v => (JsonNode)UnitNumber(v.Vehicle)).ToArray());
            driver["sharedAccounts"] = new JsonArray(visible.Where(v => v.Shared).Select(v => AccountOf(v.Vehicle)).Distinct().Select(n => (JsonNode)n).ToArray());
            if (q.Asks("units"))
                driver["units"] = Units(store, q, account, visible);
            if (q.Asks("fuelReceipts"))
                driver["fuelReceipts"] = FuelReceipts(store, q, account);
            if (q.Asks("contract"))
            {
                var radius = Num(q.Arg(-1, "radius") ?? Str(customer["radius"]), 100);
                var locations = customer["latitude"] == null ? new List<JsonObject>() :
                    store.LocationsNear(Num(customer["latitude"]), Num(customer["longitude"]), radius);
                driver["contract"] = new JsonObject
                {
                    ["isMatchingRates"] = account == null || AccountNumbers(account).Any(),
                    ["locations"] = new JsonArray(locations.ToArray<JsonNode>()),
                };
            }
            if (q.Asks("scannedVehicles"))
            {
                // Scanned vehicles stay linked to the signed-in driver; the vehicles ScanVehiclesQuery posts replace them.
                var linked = account == null ? new JsonArray() : (JsonArray)(account["scannedVehicles"] ??= new JsonArray());
                if (q.Variables["drivingVehicles"] is JsonArray driving)
                {
                    linked = new JsonArray(driving.Select(Str).Where(n => store.Vehicle(n) != null).Distinct().Select(n => (JsonNode)n).ToArray());
                    if (account != null)
                        account["scannedVehicles"] = linked;
                }
                driver["scannedVehicles"] = new JsonArray(linked.Select(n => store.Vehicle(Str(n))).Where(v => v != null).Select(v => (JsonNode)new JsonObject
                {
                    ["vehicle"] = new JsonObject
                    {
                        ["accountNumber"] = AccountOf(v),
                        ["vehicleNumber"] = UnitNumber(v),
                        ["number"] = UnitNumber(v),
                        ["vin"] = Str(v["unitSummary"]["vehicleVin"]),
                        ["vehicleTypeName"] = Str(v["unitDetail"]["unitType"]),
                    },
                }).ToArray());
            }
            return driver;
        }

        static JsonObject Units(Store store, GraphQLRequest q, JsonObject account, List<(JsonObject Vehicle, bool Shared)> visible)
        {
            var customer = q.Customer;
            var page = Str(customer["unitsPage"]) ?? "";
            var one = Str(customer["accessingOneVehicleNumber"]);
            if (!string.IsNullOrEmpty(one))
            {
                // Deep link (createappointment/<vehicle>/<token>): the token opens that one vehicle.
                var linked = store.Vehicle(one);
                visible = visible.Where(v => Same(UnitNumber(v.Vehicle), one)).ToList();
                if (visible.Count == 0 && linked != null && Str(customer["token"]) != null && Str(customer["token"]) == Str(linked["pmToken"]))
                    visible.Add((linked, true));
            }
            var groupId = Regex.Match(page, @"x\s*=>\s*x\.Id\s*==\s*(\d+)");
            var groups = GroupsOf(store, account).ToList();
            var rows = visible
                .Where(v => !groupId.Success || groups.Any(g => Str(g["id"]) == groupId.Groups[1].Value && InGroup(g, UnitNumber(v.Vehicle))))
                .Where(v => Matches(page, UnitNumber(v.Vehicle), Str(v.Vehicle["unitSummary"]["vehicleVin"]), Str(v.Vehicle["unitSummary"]["customerUnitNumber"]), Str(v.Vehicle["unitSummary"]["locationName"])))
                .OrderBy(v => UnitNumber(v.Vehicle))
                .Select(v => UnitRow(store, v.Vehicle, v.Shared, groups, Scanned(account).Contains(UnitNumber(v.Vehicle)) && !AccountNumbers(account).Contains((AccountOf(v.Vehicle) ?? "").TrimStart('0'))))
                .ToList();
            return Page(rows, page);
        }

        static List<string> Scanned(JsonObject account) => (account?["scannedVehicles"] as JsonArray ?? new JsonArray()).Select(Str).ToList();

        static JsonNode UnitRow(Store store, JsonObject vehicle, bool shared, List<JsonObject> groups, bool scanned)
        {
            var row = vehicle.DeepClone().AsObject();
            row.Remove("workItems");
            row.Remove("pmToken");
            var unit = UnitNumber(vehicle);
            var open = OpenDefects(store, unit).ToList();
            row["hasOpenDefects"] = open.Count > 0;
            row["openDefectDate"] = open.Count > 0 ? Str(open.Min(d => Str(d["date"]))) : null;
            row["hasAppointment"] = vehicle["unitAppointment"] != null;
            row["hasPendingTasks"] = (vehicle["workItems"] as JsonArray)?.Count > 0 || store.Items("workRequests").Any(w => Same(Str(w["unitNumber"]), unit));
            row["groups"] = new JsonArray(groups.Where(g => InGroup(g, unit)).Select(g => (JsonNode)new JsonObject { ["id"] = (int)Num(g["id"]), ["name"] = Str(g["name"]) }).ToArray());
            row["unitDetail"]["isShared"] = shared;
            row["unitDetail"]["isScanned"] = scanned;
            return row;
        }

        /// <summary>Does the page string's Contains('text') filter (if any) match one of the values.</summary>
        static bool Matches(string page, params string[] values)
        {
            var texts = Regex.Matches(page ?? "", @"Contains\('([^']*)'").Select(m => m.Groups[1].Value).Where(t => t.Length > 0).ToList();
            return texts.Count == 0 || texts.Any(t => values.Any(v => v != null && v.Contains(t, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>A {count,next,previous,results} page; the page string's maximumRows/startPageIndex choose the slice.</summary>
        static JsonObject Page(List<JsonNode> rows, string page)
        {
            var size = Regex.Match(page ?? "", @"maximumRows=(\d+)");
            var index = Regex.Match(page ?? "", @"startPageIndex=(\d+)");
            var result = new JsonObject { ["count"] = rows.Count };
            if (!size.Success || int.Parse(size.Groups[1].Value) == 0)
            {
                result["results"] = new JsonArray(rows.ToArray());
                return result;
            }
            var take = int.Parse(size.Groups[1].Value);
            var pageNo = index.Success ? Math.Max(1, int.Parse(index.Groups[1].Value)) : 1;
            result["results"] = new JsonArray(rows.Skip((pageNo - 1) * take).Take(take).ToArray());
            string At(int n) => index.Success ? Regex.Replace(page, @"startPageIndex=\d+", "startPageIndex=" + n) : page + "&startPageIndex=" + n;
            result["next"] = pageNo * take < rows.Count ? At(pageNo + 1) : null;
            result["previous"] = pageNo > 1 ? At(pageNo - 1) : null;
            return result;
        }

        // ---- locations ----

        static JsonNode LocationByCode(Store store, GraphQLRequest q) =>
            store.Location(q.Arg(0, "locationCode", "code", "locationNumber", "number"))?.DeepClone();

        /// <summary>The nearest check-in shop within half a mile of the customer, if any.</summary>
        static JsonNode AvailableCheckIn(Store store, GraphQLRequest q)
        {
            var lat = q.Customer["latitude"] ?? JsonValue.Create(q.Arg(-1, "latitude"));
            var lng = q.Customer["longitude"] ?? JsonValue.Create(q.Arg(-1, "longitude"));
            if (lat == null || lng == null)
                return null;
            return store.LocationsNear(Num(lat), Num(lng), 0.5).FirstOrDefault(l => l["checkIn"]?.GetValue<bool>() == true);
        }

        // ---- vehicles ----

        static JsonObject VehicleInfo(JsonObject v) => new JsonObject
        {
            ["vehicleNumber"] = UnitNumber(v),
            ["number"] = UnitNumber(v),
            ["vehicleVIN"] = Str(v["unitSummary"]["vehicleVin"]),
            ["vehicleTypeName"] = Str(v["unitDetail"]["unitType"]),
            ["type"] = Str(v["unitDetail"]["unitType"]),
            ["year"] = Str(v["unitSummary"]["vehicleYear"]),
            ["make"] = Str(v["unitSummary"]["vehicleMake"]),
            ["model"] = Str(v["unitSummary"]["chassisModel"]),
            ["accountNumber"] = AccountOf(v),
        };

        static JsonNode ValidateVehicle(Store store, GraphQLRequest q)
        {
            var v = store.Vehicle(q.Arg(0, "vehicleNumber", "vin", "vehicleVIN", "unitNumber", "number"));
            return v == null ? null : VehicleInfo(v);
        }

        // ---- groups ----

        static JsonObject Group(Store store, string id) => store.Items("groups").FirstOrDefault(g => Str(g["id"]) == id);

        static JsonNode CreateGroup(Store store, GraphQLRequest q)
        {
            var account = User(store, q);
            var name = Str(q.Variables["group"]?["name"]) ?? q.Arg(-1, "name");
            if (account == null || string.IsNullOrWhiteSpace(name))
                return null;
            var group = new JsonObject
            {
                ["id"] = store.NextId(),
                ["name"] = name,
                ["owner"] = Email(account),
                ["vehicles"] = new JsonArray((q.Variables["vehicles"] as JsonArray ?? new JsonArray()).Select(v => (JsonNode)new JsonObject
                {
                    ["accountNumber"] = Str(v["accountNumber"]),
                    ["number"] = Str(v["number"]) ?? Str(v["vehicleNumber"]),
                }).ToArray()),
                ["history"] = new JsonArray(),
            };
            store.List("groups").Add(group);
            return new JsonObject { ["id"] = group["id"].DeepClone(), ["name"] = name };
        }

        static JsonNode UpdateGroup(Store store, GraphQLRequest q)
        {
            var group = Group(store, Str(q.Variables["group"]?["id"]) ?? q.Arg(0, "groupId", "id"));
            if (group == null || User(store, q) == null)
                return null;
            var name = Str(q.Variables["group"]?["name"]);
            if (!string.IsNullOrWhiteSpace(name))
                group["name"] = name;
            var vehicles = group["vehicles"].AsArray();
            foreach (var d in q.Variables["deleteVehicles"] as JsonArray ?? new JsonArray())
                foreach (var v in vehicles.Where(v => Same(Str(v["number"]), Str(d["number"]))).ToList())
                    vehicles.Remove(v);
            foreach (var a in q.Variables["addVehicles"] as JsonArray ?? new JsonArray())
                if (!InGroup(group, Str(a["number"])))
                    vehicles.Add(new JsonObject { ["accountNumber"] = Str(a["accountNumber"]), ["number"] = Str(a["number"]) });
            return new JsonObject
            {
                ["id"] = group["id"].DeepClone(),
                ["name"] = Str(group["name"]),
                ["vehicles"] = new JsonArray(vehicles.Select(v => store.Vehicle(Str(v["number"]))).Where(v => v != null)
                    .Select(v => (JsonNode)new JsonObject { ["unitSummary"] = v["unitSummary"].DeepClone() }).ToArray()),
            };
        }

        static JsonNode DeleteGroup(Store store, GraphQLRequest q)
        {
            var account = User(store, q);
            var group = Group(store, q.Arg(0, "groupId", "id"));
            if (group == null || !Same(Str(group["owner"]), Email(account)))
                return null;
            store.List("groups").Remove(group);
            return true;
        }

        static JsonNode Groups(Store store, GraphQLRequest q)
        {
            var account = User(store, q);
            var id = q.Arg(0, "groupId", "id");
            var groups = GroupsOf(store, account).Where(g => id == null || Str(g["id"]) == id).ToList();
            return new JsonObject
            {
                ["count"] = groups.Count,
                ["results"] = new JsonArray(groups.Select(g => (JsonNode)new JsonObject
                {
                    ["id"] = g["id"].DeepClone(),
                    ["name"] = Str(g["name"]),
                    ["vehicles"] = g["vehicles"].DeepClone(),
                    ["history"] = g["history"].DeepClone(),
                }).ToArray()),
            };
        }

        static JsonNode ShareGroup(Store store, GraphQLRequest q)
        {
            var group = Group(store, q.Arg(0, "groupId", "id"));
            var email = q.Arg(1, "email", "shareWith", "userName");
            if (group == null || User(store, q) == null || string.IsNullOrWhiteSpace(email))
                return null;
            var history = group["history"].AsArray();
            var entry = history.OfType<JsonObject>().FirstOrDefault(h => Same(Str(h["userName"]), email));
            if (entry == null)
                history.Add(entry = new JsonObject { ["userName"] = email.Trim() });
            entry["userSSOId"] = Str(store.Account(email)?["UserProfile"]["guid"]) ?? "";
            entry["status"] = "Active";
            entry["role"] = q.Arg(2, "role") ?? Str(entry["role"]);
            return true;
        }

        static JsonNode EndShare(Store store, GraphQLRequest q)
        {
            var group = Group(store, q.Arg(0, "groupId", "id"));
            var userName = q.Arg(1, "userName", "email", "shareWith");
            var entry = (group?["history"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(h => Same(Str(h["userName"]), userName));
            if (entry == null || User(store, q) == null)
                return false;
            entry["status"] = "Deleted";
            return true;
        }

        // ---- roadside ----

        static JsonNode RoadsideCase(Store store, GraphQLRequest q)
        {
            var customer = q.Customer;
            var numbers = new JsonArray();
            foreach (var unit in q.Variables["faultyUnits"] as JsonArray ?? new JsonArray())
            {
                var number = "RSA" + store.NextId();
                store.List("roadsideCases").Add(new JsonObject
                {
                    ["caseNumber"] = number,
                    ["vehicleNumber"] = Str(unit["vehicleNumber"]),
                    ["failure"] = Str(unit["failure"]),
                    ["nonFaultyUnits"] = q.Variables["nonFaultyUnits"]?.DeepClone(),
                    ["latitude"] = Num(customer["latitude"]),
                    ["longitude"] = Num(customer["longitude"]),
                    ["name"] = Str(customer["name"]),
                    ["phoneNumber"] = Str(customer["phoneNumber"]),
                    ["email"] = Str(customer["email"]),
                    ["created"] = DateTime.UtcNow.ToString("o"),
                });
                numbers.Add(number);
            }
            return new JsonObject { ["caseNumbers"] = numbers };
        }
    }
}
