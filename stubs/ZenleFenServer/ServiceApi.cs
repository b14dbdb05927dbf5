// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: schedule-service GraphQL answers (work items, time slots, appointments, work requests, fuel receipts).
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    static partial class GeoApi
    {
        static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");

        // ---- work items ----

        static JsonObject WorkItem(JsonNode item, string locationNumber)
        {
            var copy = item.DeepClone().AsObject();
            copy.Remove("unitNumber");
            copy["locationNumber"] = locationNumber ?? Str(item["locationNumber"]);
            return copy;
        }

        /// <summary>What the vehicle is due: its PM items, its open defects and the customer's pending work requests.</summary>
        static JsonNode ScheduleServiceDetails(Store store, GraphQLRequest q)
        {
            var unit = q.Arg(0, "unitNumber", "vehicleNumber", "vehicle");
            var location = q.Arg(1, "locationNumber", "locationCode");
            var vehicle = store.Vehicle(unit);
            if (vehicle == null)
                return new JsonObject { ["workItems"] = new JsonArray() };
            var items = (vehicle["workItems"] as JsonArray ?? new JsonArray()).Select(i => WorkItem(i, location)).ToList();
            foreach (var d in OpenDefects(store, UnitNumber(vehicle)))
                items.Add(new JsonObject
                {
                    ["id"] = (int)Num(d["defectId"]),
                    ["isDefect"] = true,
                    ["createdByCustomer"] = false,
                    ["display"] = $"{Str(d["displayName"])}: {Str(d["description"])}",
                    ["estimateTimeOfCompletion"] = 1.0,
                    ["locationNumber"] = location,
                    ["sopTask"] = false,
                    ["skillId"] = 2,
                    ["type"] = "Required",
                    ["isRequired"] = true,
                });
            items.AddRange(store.Items("workRequests").Where(w => Same(Str(w["unitNumber"]), UnitNumber(vehicle))).Select(w => WorkItem(w, location)));
            return new JsonObject { ["workItems"] = new JsonArray(items.ToArray<JsonNode>()) };
        }

        static JsonNode RescheduleServiceDetails(Store store, GraphQLRequest q)
        {
            var appointment = Appointment(store, q.Arg(2, "appointmentId"));
            return new JsonObject { ["workItems"] = appointment?["workItems"]?.DeepClone() ?? new JsonArray() };
        }

        /// <summary>The same set as the first load: PM items, open defects and work requests.</summary>
        static JsonNode PendingWorkItems(Store store, GraphQLRequest q) =>
            ScheduleServiceDetails(store, q)["workItems"].DeepClone();

        static JsonNode AppointmentWorkItems(Store store, GraphQLRequest q) =>
            Appointment(store, q.Arg(0, "appointmentId", "id"))?["workItems"]?.DeepClone() ?? new JsonArray();

        static JsonNode AddWorkRequest(Store store, GraphQLRequest q)
        {
            var request = q.Variables["workRequest"];
            var unit = Str(request?["unitNumber"]);
            if (store.Vehicle(unit) == null)
                return false;
            string Name(string list, JsonNode id) => Str(AreaNodes(store).FirstOrDefault(n => Str(n["kind"]) == list && Str(n["id"]) == Str(id))?["name"]);
            var parts = new[] { Name("subArea", request["subAreaId"]), Name("position", request["positionId"]), Name("complaint", request["complaintId"]) }.Where(p => p != null);
            var comments = Str(request["comments"]);
            store.List("workRequests").Add(new JsonObject
            {
                ["id"] = store.NextId(),
                ["unitNumber"] = store.Vehicle(unit)["unitSummary"]["unitNumber"].DeepClone(),
                ["isDefect"] = false,
                ["createdByCustomer"] = true,
                ["display"] = string.Join(" - ", parts) + (string.IsNullOrWhiteSpace(comments) ? "" : $" ({comments})"),
                ["estimateTimeOfCompletion"] = 1.0,
                ["locationNumber"] = Str(request["locationCode"]),
                ["sopTask"] = false,
                ["skillId"] = 1,
                ["type"] = "NPMS",
                ["isRequired"] = false,
                ["requestedBy"] = q.Arg(0, "userName", "username") ?? Str(q.Customer["userName"]),
            });
            return true;
        }

        static JsonNode DeleteWorkItem(Store store, GraphQLRequest q)
        {
            var id = q.Arg(0, "workItemId", "id");
            var removed = false;
            foreach (var w in store.Items("workRequests").Where(w => Str(w["id"]) == id).ToList())
                removed = store.List("workRequests").Remove(w);
            foreach (var a in store.Items("appointments"))
                foreach (var w in a["workItems"].AsArray().Where(w => Str(w["id"]) == id).ToList())
                    removed = a["workItems"].AsArray().Remove(w);
            return removed;
        }

        /// <summary>Every area, sub-area, position and complaint, flattened with its kind and parent.</summary>
        static IEnumerable<JsonObject> AreaNodes(Store store)
        {
            foreach (var area in store.Items("areas"))
            {
                yield return new JsonObject { ["kind"] = "area", ["id"] = area["id"].DeepClone(), ["name"] = Str(area["name"]) };
                foreach (var sub in area["subAreas"].AsArray())
                {
                    yield return new JsonObject { ["kind"] = "subArea", ["id"] = sub["id"].DeepClone(), ["name"] = Str(sub["name"]), ["parent"] = area["id"].DeepClone() };
                    foreach (var kind in new[] { "position", "complaint" })
                        foreach (var n in sub[kind + "s"].AsArray())
                            yield return new JsonObject { ["kind"] = kind, ["id"] = n["id"].DeepClone(), ["name"] = Str(n["name"]), ["parent"] = sub["id"].DeepClone() };
                }
            }
        }

        static JsonNode Areas(Store store, GraphQLRequest q) => store.List("areas").DeepClone();

        /// <summary>The {id,name} list of one kind (Area, SubArea, Position, Complaint) under the given parent id.</summary>
        static JsonNode WorkRequestList(Store store, GraphQLRequest q)
        {
            var kind = q.Arg(1, "type", "workRequestType", "requestType") ?? "Area";
            var parent = q.Arg(0, "id", "parentId");
            return new JsonArray(AreaNodes(store)
                .Where(n => Same(Str(n["kind"]), kind) && (Same(kind, "Area") || Str(n["parent"]) == parent))
                .Select(n => (JsonNode)new JsonObject { ["id"] = n["id"].DeepClone(), ["name"] = Str(n["name"]) }).ToArray());
        }

        // ---- time slots and appointments ----

        /// <summary>Opening hours per weekday from the shop's "Monday: 07:00-18:00|Tuesday: ..." text.</summary>
        static Dictionary<DayOfWeek, (TimeSpan Open, TimeSpan Close)> Hours(JsonNode location)
        {
            var hours = new Dictionary<DayOfWeek, (TimeSpan, TimeSpan)>();
            foreach (var part in (Str(location?["Shop"]?["Hours"]) ?? "").Split('|'))
            {
                var m = Regex.Match(part, @"(\w+day)\s*:\s*(\d{1,2}:\d{2})\s*-\s*(\d{1,2}:\d{2})", RegexOptions.IgnoreCase);
                if (m.Success && Enum.TryParse<DayOfWeek>(m.Groups[1].Value, true, out var day))
                {
                    var open = TimeSpan.Parse(m.Groups[2].Value);
                    var close = TimeSpan.Parse(m.Groups[3].Value);
                    if (close > open)
                        hours[day] = (open, close);
                }
            }
            return hours;
        }

        static IEnumerable<(DateTime Start, DateTime End)> Booked(Store store, string locationNumber) =>
            store.Items("appointments").Where(a => Same(Str(a["locationNumber"]), locationNumber))
                .Select(a => (DateTime.Parse(Str(a["start"]), CultureInfo.InvariantCulture), DateTime.Parse(Str(a["end"]), CultureInfo.InvariantCulture)));

        /// <summary>Free slots of the given length on the next 14 days the location is open.</summary>
        static JsonArray Slots(Store store, string locationNumber, double hoursNeeded, bool wholeDay)
        {
            var location = store.Location(locationNumber);
            var hours = Hours(location);
            var booked = Booked(store, locationNumber).ToList();
            var length = TimeSpan.FromHours(Math.Max(1, Math.Ceiling(hoursNeeded)));
            var days = new JsonArray();
            for (var date = DateTime.Today.AddDays(1); date <= DateTime.Today.AddDays(14); date = date.AddDays(1))
            {
                if (!hours.TryGetValue(date.DayOfWeek, out var open))
                    continue;
                var slots = new JsonArray();
                if (wholeDay)
                    slots.Add(Slot(date + open.Open, date + open.Close, "h:mm tt"));
                else
                    for (var start = date + open.Open; start + length <= date + open.Close; start += TimeSpan.FromHours(1))
                        if (!booked.Any(b => start < b.End && b.Start < start + length))
                            slots.Add(Slot(start, start + length));
                if (slots.Count > 0)
                    days.Add(new JsonObject
                    {
                        ["date"] = date.ToString("yyyy-MM-ddT00:00:00"),
                        ["formattedDate"] = date.ToString("dddd, MMMM d", Us),
                        ["locationTimeZone"] = Str(location?["LocationSummary"]?["TimeZone"]),
                        ["timeSlots"] = slots,
                    });
            }
            return days;
        }

        // Working hours give times of day ("9:00 AM"), which the app joins with the picked date; service slots give date-times.
        static JsonObject Slot(DateTime start, DateTime end, string format = "yyyy-MM-ddTHH:mm:ss") => new JsonObject
        {
            ["start"] = start.ToString(format, Us),
            ["end"] = end.ToString(format, Us),
            ["formattedSlot"] = $"{start.ToString("hh:mm tt", Us)} - {end.ToString("hh:mm tt", Us)}",
        };

        static double Etc(JsonNode workItems) => (workItems as JsonArray ?? new JsonArray()).Sum(w => Num(w?["estimateTimeOfCompletion"]));

        static JsonNode AvailableTimeSlots(Store store, GraphQLRequest q) =>
            Slots(store, Str(q.Variables["tentative"]?["locationNumber"]), Etc(q.Variables["workItems"]), false);

        static JsonNode WorkingHours(Store store, GraphQLRequest q) =>
            Slots(store, q.Arg(0, "locationNumber", "locationCode") ?? Str(q.Variables["locationNumber"]), 0, true);

        static JsonNode BlockedTimes(Store store, GraphQLRequest q) =>
            new JsonArray(Booked(store, Str(q.Variables["tentative"]?["locationNumber"])).Select(b => (JsonNode)new JsonObject
            {
                ["start"] = b.Start.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["end"] = b.End.ToString("yyyy-MM-ddTHH:mm:ss"),
            }).ToArray());

        static JsonObject Appointment(Store store, string id) => store.Items("appointments").FirstOrDefault(a => Str(a["appointmentId"]) == id);

        /// <summary>The app sends DateTime.ToString() in the device's culture; try the usual ones.</summary>
        static DateTime? ParseDate(string text)
        {
            foreach (var culture in new[] { Us, CultureInfo.InvariantCulture, CultureInfo.GetCultureInfo("en-GB"), CultureInfo.GetCultureInfo("fr-CA"), CultureInfo.GetCultureInfo("es-MX") })
                if (DateTime.TryParse(text, culture, DateTimeStyles.None, out var d))
                    return d;
            return null;
        }

        /// <summary>Writes the appointment onto its vehicle's unitAppointment, as the fleet list reads it.</summary>
        static void ShowOnVehicle(Store store, JsonObject appointment)
        {
            var vehicle = store.Vehicle(Str(appointment["unitNumber"]));
            if (vehicle == null)
                return;
            var start = DateTime.Parse(Str(appointment["start"]), CultureInfo.InvariantCulture);
            var end = DateTime.Parse(Str(appointment["end"]), CultureInfo.InvariantCulture);
            vehicle["unitAppointment"] = new JsonObject
            {
                ["appointmentId"] = Str(appointment["appointmentId"]),
                ["appointmentDate"] = start.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                ["appointmentStatus"] = Str(appointment["status"]),
                ["appointmentStartTime"] = start.ToString("hh:mm tt", Us),
                ["appointmentEndTime"] = end.ToString("hh:mm tt", Us),
                ["appointmentType"] = "Service",
                ["appointmentLocation"] = Str(appointment["locationNumber"]),
                ["appointmentWorkItems"] = string.Join(", ", appointment["workItems"].AsArray().Select(w => Str(w["display"]))),
            };
            vehicle["status"] = "Service Scheduled";
        }

        static JsonNode CreateAppointment(Store store, GraphQLRequest q)
        {
            var data = q.Variables["appointment"];
            var start = ParseDate(Str(data?["startDate"]));
            var vehicle = store.Vehicle(Str(data?["unitNumber"]));
            if (start == null || vehicle == null || store.Location(Str(data["locationNumber"])) == null)
                return new JsonObject { ["appointmentCreated"] = false, ["appointmentId"] = 0 };
            var items = q.Variables["workItems"]?.DeepClone() ?? new JsonArray();
            var end = start.Value.AddHours(Math.Max(1, Math.Ceiling(Etc(items))));
            // One service bay per location: a booked time can't be taken twice.
            if (Booked(store, Str(data["locationNumber"])).Any(b => start < b.End && b.Start < end))
                return new JsonObject { ["appointmentCreated"] = false, ["appointmentId"] = 0 };
            var id = store.NextId();
            var appointment = new JsonObject
            {
                ["appointmentId"] = id,
                ["unitNumber"] = UnitNumber(vehicle),
                ["locationNumber"] = Str(data["locationNumber"]),
                ["start"] = start.Value.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["end"] = end.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["requestedPickupDate"] = q.Arg(0, "requestedPickupDate", "pickupDate", "pickUpDate"),
                ["status"] = "Scheduled",
                ["userName"] = Str(q.Customer["userName"]),
                ["workItems"] = items,
                ["vehicleStatus"] = Str(vehicle["status"]),
            };
            store.List("appointments").Add(appointment);
            // Work requests now booked leave the pending list.
            foreach (var w in store.Items("workRequests").Where(w => items.AsArray().Any(i => Str(i["id"]) == Str(w["id"]))).ToList())
                store.List("workRequests").Remove(w);
            ShowOnVehicle(store, appointment);
            return new JsonObject { ["appointmentCreated"] = true, ["appointmentId"] = id };
        }

        static JsonNode UpdateAppointment(Store store, GraphQLRequest q)
        {
            var data = q.Variables["appointment"];
            var appointment = Appointment(store, Str(data?["appointmentId"]));
            var start = ParseDate(Str(data?["startDate"]));
            if (appointment == null || start == null)
                return new JsonObject { ["appointmentUpdated"] = false };
            if (q.Variables["workItems"] is JsonArray items && items.Count > 0)
                appointment["workItems"] = items.DeepClone();
            var length = DateTime.Parse(Str(appointment["end"]), CultureInfo.InvariantCulture) - DateTime.Parse(Str(appointment["start"]), CultureInfo.InvariantCulture);
            var others = store.Items("appointments").Where(a => a != appointment && Same(Str(a["locationNumber"]), Str(appointment["locationNumber"])))
                .Select(a => (Start: DateTime.Parse(Str(a["start"]), CultureInfo.InvariantCulture), End: DateTime.Parse(Str(a["end"]), CultureInfo.InvariantCulture)));
            if (others.Any(b => start < b.End && b.Start < start + length))
                return new JsonObject { ["appointmentUpdated"] = false };
            appointment["start"] = start.Value.ToString("yyyy-MM-ddTHH:mm:ss");
            appointment["end"] = (start.Value + length).ToString("yyyy-MM-ddTHH:mm:ss");
            appointment["requestedPickupDate"] = q.Arg(0, "requestedPickupDate", "pickupDate", "pickUpDate");
            appointment["status"] = "Rescheduled";
            ShowOnVehicle(store, appointment);
            return new JsonObject { ["appointmentUpdated"] = true };
        }

        static JsonNode CancelAppointment(Store store, GraphQLRequest q)
        {
            var appointment = Appointment(store, q.Arg(0, "appointmentId", "id"));
            if (appointment == null)
                return false;
            store.List("appointments").Remove(appointment);
            var vehicle = store.Vehicle(Str(appointment["unitNumber"]));
            if (vehicle != null && Str(vehicle["unitAppointment"]?["appointmentId"]) == Str(appointment["appointmentId"]))
            {
                vehicle.Remove("unitAppointment");
                vehicle["status"] = Str(appointment["vehicleStatus"]) ?? "Vehicle Up-to-Date";
            }
            return true;
        }

        // ---- fuel receipts ----

        static string ReceiptOwner(GraphQLRequest q) => (Str(q.Customer["ssoid"]) ?? "").Replace("-", "").ToUpperInvariant();

        static JsonObject Receipt(Store store, string id) => store.Items("fuelReceipts").FirstOrDefault(r => Str(r["receiptID"]) == id);

        static JsonNode SubmitFuelReceipt(Store store, GraphQLRequest q)
        {
            var receipt = q.Variables["fuelReceipt"] as JsonObject;
            if (receipt == null)
                return null;
            var stored = receipt.DeepClone().AsObject();
            var vehicle = store.Vehicle(Str(receipt["vehicleNumber"])) ?? store.Vehicle(Str(receipt["vehicleVIN"]));
            stored["receiptID"] = store.NextId();
            stored["owner"] = ReceiptOwner(q);
            stored["userName"] = Str(q.Customer["userName"]);
            stored["vehicleMake"] = Str(vehicle?["unitSummary"]["vehicleMake"]);
            stored["vehicleModel"] = Str(vehicle?["unitSummary"]["chassisModel"]);
            stored["vehicleYear"] = Str(vehicle?["unitSummary"]["vehicleYear"]);
            var shareWith = q.Arg(0, "shareWith", "emails", "email") ?? "";
            stored["sharedWith"] = shareWith;
            store.List("fuelReceipts").Add(stored);
            return new JsonObject { ["receiptID"] = stored["receiptID"].DeepClone(), ["shareWith"] = shareWith };
        }

        static JsonObject FuelReceipts(Store store, GraphQLRequest q, JsonObject account)
        {
            var owner = ReceiptOwner(q);
            var page = Str(q.Customer["receiptsPage"]) ?? "";
            var rows = store.Items("fuelReceipts")
                .Where(r => (owner.Length > 0 && Str(r["owner"]) == owner) || (account != null && Same(Str(r["userName"]), Email(account))))
                .Where(r => Matches(page, Str(r["vehicleNumber"]), Str(r["vehicleVIN"]), Str(r["state"])) && InDateRange(page, ParseDate(Str(r["date"]))))
                .OrderByDescending(r => ParseDate(Str(r["date"])) ?? DateTime.MinValue)
                .Select(r =>
                {
                    var row = r.DeepClone().AsObject();
                    row.Remove("image");
                    row.Remove("owner");
                    return (JsonNode)row;
                }).ToList();
            return Page(rows, page);
        }

        /// <summary>Is the date within the page string's two Convert.ToDateTime('MM/dd/yy') bounds (if it has them).</summary>
        static bool InDateRange(string page, DateTime? date)
        {
            var bounds = Regex.Matches(page, @"Convert\.ToDateTime\('([^']*)'\)").Select(m => ParseDate(m.Groups[1].Value)).ToList();
            return bounds.Count < 2 || date?.Date >= bounds[0]?.Date && date?.Date <= bounds[1]?.Date;
        }

        static JsonNode FuelReceipt(Store store, GraphQLRequest q)
        {
            var receipt = Receipt(store, q.Arg(0, "receiptID", "receiptId", "id"));
            if (receipt == null)
                return null;
            var copy = receipt.DeepClone().AsObject();
            copy.Remove("owner");
            return copy;
        }

        static JsonNode ShareFuelReceipt(Store store, GraphQLRequest q)
        {
            var receipt = Receipt(store, q.Arg(0, "receiptID", "receiptId", "id"));
            var emails = q.Arg(1, "emails", "shareWith", "email");
            if (receipt == null || string.IsNullOrWhiteSpace(emails))
                return null;
            receipt["sharedWith"] = string.Join(",", new[] { Str(receipt["sharedWith"]), emails }.Where(s => !string.IsNullOrEmpty(s)));
            Console.WriteLine($"receipt {Str(receipt["receiptID"])} shared with {emails} (not mailed: stand-in)");
            return $"Receipt {Str(receipt["receiptID"])} shared with {emails}";
        }
    }
}
