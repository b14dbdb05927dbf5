// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: eDVIR GraphQL answers (inspection items, inspections, defects, reports).
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    static partial class GeoApi
    {
        /// <summary>Defect status codes the app filters by (1 Open, 2 Scheduled, 3 In Progress, 4 Repaired, 6 Deferred).</summary>
        static readonly Dictionary<string, string> DefectStatus = new Dictionary<string, string>
        {
            ["1"] = "Open", ["2"] = "Scheduled", ["3"] = "In Progress", ["4"] = "Repaired", ["6"] = "Deferred",
        };

        static IEnumerable<JsonObject> OpenDefects(Store store, string unit) =>
            store.Items("defects").Where(d => Same(Str(d["vehicleNumber"]), unit) && (Str(d["status"]) == "Open" || Str(d["status"]) == "In Progress"));

        static JsonObject FindInspection(Store store, string id) => store.Items("inspections").FirstOrDefault(i => Str(i["id"]) == id);

        static JsonNode InitInspection(Store store, GraphQLRequest q)
        {
            var itemsQuery = q.Operation == "GetInspectionItems";
            var vehicle = store.Vehicle(q.Arg(0, "vehicleNumber", "tractorNumber", "vin", "vehicleVIN", "number"));
            if (vehicle == null)
                return null;
            var trailer = itemsQuery ? store.Vehicle(q.Arg(1, "trailerNumber")) : null;
            var unit = UnitNumber(vehicle);
            var trailerOnly = trailer == null && Same(Str(vehicle["unitDetail"]["unitType"]), "TRAILER");
            var withTrailer = trailer != null || trailerOnly;
            var last = store.Items("inspections").Where(i => Same(Str(i["vehicleNumber"]), unit)).OrderByDescending(i => (int)Num(i["id"])).FirstOrDefault();
            var pmDue = vehicle["unitSummary"]["pMNextDate"] is JsonNode next && DateTime.TryParse(Str(next), CultureInfo.InvariantCulture, DateTimeStyles.None, out var due) && due <= DateTime.Today.AddDays(14);
            return new JsonObject
            {
                ["vehicle"] = VehicleInfo(vehicle),
                ["trailer"] = trailer != null ? VehicleInfo(trailer) : null,
                ["inspectionItems"] = new JsonArray(store.Items("inspectionItems").Where(i => Str(i["type"]) == "Trailer" ? withTrailer : !trailerOnly).Select(i => i.DeepClone()).ToArray()),
                ["lastInspection"] = last?.DeepClone(),
                ["lastInspectionDefects"] = new JsonArray(OpenDefects(store, unit).Select(d => d.DeepClone()).ToArray()),
                ["eldDefects"] = new JsonArray(store.Items("eldDefects").Where(d => Same(Str(d["vehicleNumber"]), unit) && d["deferred"] == null).Select(d => d.DeepClone()).ToArray()),
                ["hasPreviousInspections"] = last != null,
                ["appointment"] = vehicle["unitAppointment"]?.DeepClone(),
                ["vehiclePMTasks"] = pmDue
                    ? new JsonArray((vehicle["workItems"] as JsonArray ?? new JsonArray()).Where(w => Str(w["type"]) == "Required")
                        .Select(w => (JsonNode)new JsonObject { ["taskId"] = w["id"].DeepClone(), ["description"] = Str(w["display"]) }).ToArray())
                    : new JsonArray(),
            };
        }

        static JsonNode CreateInspection(Store store, GraphQLRequest q)
        {
            var input = q.Variables["inspection"] as JsonObject;
            var vehicle = store.Vehicle(Str(input?["vehicleNumber"]));
            if (input == null || vehicle == null)
                return null;
            var customer = q.Customer;
            var account = User(store, q);
            var location = store.Location(Str(input["locationCode"]));
            var id = store.NextId();
            var inspection = input.DeepClone().AsObject();
            inspection["id"] = id;
            inspection["vehicleNumber"] = UnitNumber(vehicle);
            inspection["date"] = Str(input["date"]) ?? DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);
            inspection["vehicle"] = VehicleInfo(vehicle);
            var trailer = store.Vehicle(Str(input["trailerNumber"]));
            inspection["trailer"] = trailer != null ? VehicleInfo(trailer) : null;
            inspection["submittedBy"] = new JsonObject
            {
                ["firstName"] = Str(customer["firstName"]) ?? Str(account?["UserProfile"]["givenName"]),
                ["lastName"] = Str(customer["lastName"]) ?? Str(account?["UserProfile"]["sn"]),
                ["email"] = Str(customer["email"]) ?? Email(account),
                ["phone"] = Str(customer["phoneNumber"]),
                ["company"] = Str(account?["UserProfile"]["Company_entered_byUser"]),
            };
            inspection["location"] = location == null ? null : new JsonObject
            {
                ["code"] = Str(location["LocationSummary"]["LocationCode"]),
                ["name"] = Str(location["LocationSummary"]["LocationName"]),
                ["street"] = $"{Str(location["LocationSummary"]["Street1"])}, {Str(location["LocationSummary"]["City"])}, {Str(location["LocationSummary"]["State"])}",
            };
            var defects = new JsonArray();
            foreach (var d in input["defects"] as JsonArray ?? new JsonArray())
            {
                // A defect carried over (its id, or an open defect on the same item of this vehicle) stays the same defect.
                var carriedId = Str(d["defectId"] ?? d["id"]);
                var existing = store.Items("defects").FirstOrDefault(x => carriedId != null && carriedId != "0" && Str(x["defectId"]) == carriedId)
                    ?? OpenDefects(store, Str(inspection["vehicleNumber"])).FirstOrDefault(x => Str(x["inspectionItemId"]) == Str(d["inspectionItemId"]));
                if (existing != null)
                {
                    defects.Add(existing.DeepClone());
                    continue;
                }
                var defectId = store.NextId();
                var defect = d.DeepClone().AsObject();
                defect["id"] = defectId;
                defect["defectId"] = defectId;
                defect["vehicleNumber"] = Str(trailer != null && Same(Str(d["vehicleNumber"]), Str(input["trailerNumber"])) ? input["trailerNumber"] : inspection["vehicleNumber"]);
                defect["inspectionId"] = id;
                defect["status"] = "Open";
                defect["date"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                defect["description"] = Str(d["description"]) ?? Str(d["complaint"]?["displayName"]);
                defect["IsDeferAllowed"] = true;
                store.List("defects").Add(defect);
                defects.Add(defect.DeepClone());
            }
            inspection["defects"] = defects;
            store.List("inspections").Add(inspection);
            if (input["mileage"] != null)
                vehicle["unitSummary"]["odometer"] = Str(input["mileage"]);
            return new JsonObject { ["id"] = id, ["inspectionId"] = id };
        }

        static JsonNode InspectionHistory(Store store, GraphQLRequest q)
        {
            var unit = q.Arg(0, "vehicleNumber", "number");
            var list = store.Items("inspections").Where(i => Same(Str(i["vehicleNumber"]), unit)).OrderByDescending(i => (int)Num(i["id"])).ToList();
            return new JsonObject
            {
                ["inspections"] = new JsonObject
                {
                    ["count"] = list.Count,
                    ["results"] = new JsonArray(list.Select(i => i.DeepClone()).ToArray()),
                },
            };
        }

        static JsonNode InspectionDetails(Store store, GraphQLRequest q) => FindInspection(store, q.Arg(0, "inspectionId", "id"))?.DeepClone();

        static JsonNode Defects(Store store, GraphQLRequest q)
        {
            var unit = q.Arg(0, "vehicleNumber", "number");
            var codes = (q.Arg(1, "status", "statuses", "statusIds") ?? "1,3").Trim('[', ']').Split(',').Select(s => s.Trim());
            var names = codes.Select(c => DefectStatus.TryGetValue(c, out var n) ? n : c).ToList();
            var page = Str(q.Variables["filter"]?["defectsPage"]) ?? "";
            var rows = store.Items("defects")
                .Where(d => Same(Str(d["vehicleNumber"]), unit) && names.Contains(Str(d["status"])))
                .Where(d => Matches(page, Str(d["displayName"]), Str(d["description"]), Str(d["comments"])))
                .OrderByDescending(d => Str(d["date"]))
                .Select(d => d.DeepClone()).ToList();
            return Page(rows, page);
        }

        static JsonNode ShareInspection(Store store, GraphQLRequest q)
        {
            var inspection = FindInspection(store, q.Arg(0, "inspectionId", "id"));
            var emails = q.Arg(1, "emails", "email", "shareWith");
            if (inspection == null || string.IsNullOrWhiteSpace(emails))
                return null;
            Console.WriteLine($"inspection {Str(inspection["id"])} report for {emails} (not mailed: stand-in)");
            return $"Inspection {Str(inspection["id"])} report sent to {emails}";
        }

        static JsonNode InspectionPdfUrl(Store store, GraphQLRequest q)
        {
            var inspection = FindInspection(store, q.Arg(0, "inspectionId", "id"));
            return inspection == null ? null : $"http://127.0.0.1:5080/geo/EdvirGraphQL/reports/{Str(inspection["id"])}.pdf";
        }

        static List<string> InspectionReport(JsonObject i)
        {
            var lines = new List<string>
            {
                $"Vehicle inspection report {Str(i["id"])}",
                $"Type: {Str(i["type"])}   Date: {Str(i["date"])}",
                $"Vehicle: {Str(i["vehicleNumber"])} {Str(i["vehicle"]?["year"])} {Str(i["vehicle"]?["make"])} {Str(i["vehicle"]?["model"])}",
                $"Trailer: {Str(i["trailerNumber"])}",
                $"Mileage: {Str(i["mileage"])}",
                $"Location: {Str(i["location"]?["name"])} {Str(i["location"]?["street"])}",
                $"Submitted by: {Str(i["submittedBy"]?["firstName"])} {Str(i["submittedBy"]?["lastName"])} {Str(i["submittedBy"]?["email"])}",
                $"Comments: {Str(i["comments"])}",
                "Defects:",
            };
            foreach (var d in i["defects"] as JsonArray ?? new JsonArray())
                lines.Add($" - {Str(d["displayName"])}: {Str(d["description"])} {Str(d["comments"])} [{Str(d["status"])}]");
            if ((i["defects"] as JsonArray)?.Count is null or 0)
                lines.Add(" none");
            return lines;
        }

        static JsonNode UpdateDefects(Store store, GraphQLRequest q)
        {
            var updatedBy = q.Arg(0, "updatedBy", "userName");
            var updated = new JsonArray();
            foreach (var change in q.Variables["defectsToUpdate"]?["defects"] as JsonArray ?? new JsonArray())
            {
                var defect = store.Items("defects").FirstOrDefault(d => Str(d["defectId"]) == Str(change["defectId"]));
                if (defect == null)
                    continue;
                var status = Str(change["newStatus"]);
                defect["status"] = status != null && DefectStatus.TryGetValue(status, out var name) ? name : status ?? "Deferred";
                defect["deferredReason"] = Str(change["deferredReason"]);
                defect["updatedBy"] = updatedBy;
                updated.Add(new JsonObject { ["defectId"] = defect["defectId"].DeepClone(), ["status"] = Str(defect["status"]) });
            }
            return updated;
        }

        static JsonNode DeferEldDefect(Store store, GraphQLRequest q)
        {
            var change = q.Variables["defect"];
            var defect = store.Items("eldDefects").FirstOrDefault(d => Str(d["defectId"]) == Str(change?["eldDefectId"]));
            if (defect == null)
                return false;
            defect["deferred"] = Str(change["deferredReason"]) ?? "";
            defect["updatedBy"] = Str(change["updatedBy"]);
            return true;
        }

        static JsonNode DeferredReasons(Store store, GraphQLRequest q) =>
            new JsonObject { ["deferredReasons"] = store.List("deferredReasons").DeepClone() };
    }

    /// <summary>A one-page PDF of text lines (Helvetica), enough for the app's print of an inspection report.</summary>
    static class Pdf
    {
        public static byte[] Write(List<string> lines)
        {
            var text = new StringBuilder("BT /F1 11 Tf 50 780 Td 14 TL\n");
            foreach (var line in lines)
                text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            text.Append("ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {Encoding.ASCII.GetByteCount(text.ToString())} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets)
                pdf.Append($"{o:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(new string(pdf.ToString().Select(c => c < 128 ? c : '?').ToArray()));
        }
    }
}
