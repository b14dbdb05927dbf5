// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: the data, seeded from seed.json and kept in memory.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ZenleFenServer
{
    class Store
    {
        /// <summary>Everything the server knows: the seed's lists, plus what the app creates.</summary>
        public JsonObject Db;
        /// <summary>transactionId → e-mail of the signed-in account.</summary>
        public Dictionary<string, string> Sessions = new Dictionary<string, string>();
        int sequence = 5000;

        public static Store Load(string path)
        {
            // Dates in the seed are written relative to today: "{today+5}T09:00:00", "{today-3:MM/dd/yyyy}".
            var text = Regex.Replace(File.ReadAllText(path), @"\{today([+-]\d+)?(?::([^}]+))?\}", m =>
                DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0)
                    .ToString(m.Groups[2].Success ? m.Groups[2].Value : "yyyy-MM-dd", CultureInfo.InvariantCulture));
            var store = new Store { Db = JsonNode.Parse(text).AsObject() };
            Console.WriteLine($"seed: {store.List("accounts").Count} accounts, {store.List("vehicles").Count} vehicles, {store.List("locations").Count} locations");
            return store;
        }

        public int NextId() => ++sequence;

        public JsonArray List(string name)
        {
            if (Db[name] is JsonArray list)
                return list;
            list = new JsonArray();
            Db[name] = list;
            return list;
        }

        public IEnumerable<JsonObject> Items(string name) => List(name).OfType<JsonObject>();

        public JsonObject Account(string email) =>
            email == null ? null : Items("accounts").FirstOrDefault(a => Same(Str(a["UserProfile"]?["mail"]), email.Trim()));

        public JsonObject AccountBySession(string transactionId) =>
            transactionId != null && Sessions.TryGetValue(transactionId, out var email) ? Account(email) : null;

        public string NewSession(string email)
        {
            var id = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Sessions[id] = email;
            return id;
        }

        public JsonObject Vehicle(string numberOrVin) =>
            string.IsNullOrWhiteSpace(numberOrVin) ? null : Items("vehicles").FirstOrDefault(v =>
                Same(Str(v["unitSummary"]?["unitNumber"]), numberOrVin.Trim()) || Same(Str(v["unitSummary"]?["vehicleVin"]), numberOrVin.Trim()));

        public JsonObject Location(string code) =>
            string.IsNullOrWhiteSpace(code) ? null : Items("locations").FirstOrDefault(l => Same(Str(l["LocationSummary"]?["LocationCode"]), code.Trim()));

        /// <summary>Locations within radius miles of the point, nearest first, with their distances filled in.</summary>
        public List<JsonObject> LocationsNear(double lat, double lng, double radius)
        {
            var found = new List<(double, JsonObject)>();
            foreach (var l in Items("locations"))
            {
                var s = l["LocationSummary"];
                var miles = Miles(lat, lng, (double)s["Latitude"], (double)s["Longitude"]);
                if (miles > radius)
                    continue;
                var copy = l.DeepClone().AsObject();
                copy["LocationSummary"]["ProximityDistance"] = Math.Round(miles, 2);
                copy["LocationSummary"]["DrivingDistance"] = Math.Round(miles * 1.2, 2);
                // The used trucks for sale at the location, counted per type, as the map's location query returns them.
                if (copy["UsedVehicleSales"] is JsonObject sales)
                    sales["VehicleTypes"] = new JsonArray(Items("usedTrucks").Where(t => Str(t["Location"]) == Str(sales["Alias"])).GroupBy(t => Str(t["ProductTypeName"]))
                        .Select(g => (JsonNode)new JsonObject { ["Type"] = g.Key, ["Count"] = g.Count() }).ToArray());
                found.Add((miles, copy));
            }
            return found.OrderBy(f => f.Item1).Select(f => f.Item2).ToList();
        }

        public static double Miles(double lat1, double lng1, double lat2, double lng2)
        {
            double rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) +
                    Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lng2 - lng1) / 2), 2);
            return 3958.8 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        public static string Str(JsonNode node)
        {
            if (node == null)
                return null;
            if (node is JsonValue v)
                return v.TryGetValue<string>(out var s) ? s : node.ToJsonString();
            return node.ToJsonString();
        }

        public static double Num(JsonNode node, double fallback = 0)
        {
            var s = Str(node);
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : fallback;
        }

        public static bool Same(string a, string b) => a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static JsonArray Array(IEnumerable<JsonNode> items) => new JsonArray(items.Select(i => i?.DeepClone()).ToArray());
    }
}
