// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: Google-shaped geocoding from the server's place list, Vision-shaped text recognition by Debian's tesseract, and the receipt-parsing cloud function.
using System.Diagnostics;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    /// <summary>
    /// Serves three HTTP endpoints backed by a shared Store. The first geocodes from the store's
    /// "places" items. The second writes each base64 image to a temp file and runs the tesseract
    /// command line on it. The third uses regular expressions to pull a date, state, gallons, price
    /// and total out of posted text lines. Geocode picks a place entry and Place shapes it into a
    /// Google-style result, while Recognize wraps tesseract's output or failure in Vision's
    /// response shape. ParseReceipt fills in whichever of total, gallons or price is missing from
    /// the other two.
    /// </summary>
    static class GoogleApi
    {
        public static void Map(WebApplication app, Store store)
        {
            // Reverse geocoding returns only the single nearest place-list entry within 150 miles,
            // and address lookup returns only one match, so results never hold more than one item,
            // unlike the Google Geocoding API, which can return several; the key parameter is
            // never read.
            app.MapGet("/google/maps/api/geocode/json", (HttpRequest request) =>
            {
                string latlng = request.Query["latlng"], address = request.Query["address"];
                var results = new JsonArray();
                if (!string.IsNullOrEmpty(latlng))
                {
                    // The app writes the numbers in the device's culture: "25,868,-80,385" where a comma is the decimal mark.
                    var parts = latlng.Split(',');
                    if (parts.Length == 4)
                        parts = new[] { parts[0] + "." + parts[1], parts[2] + "." + parts[3] };
                    if (parts.Length == 2)
                    {
                        var lat = Num(parts[0]);
                        var lng = Num(parts[1]);
                        var nearest = store.Items("places").OrderBy(p => Miles(lat, lng, Num(p["lat"]), Num(p["lng"]))).FirstOrDefault();
                        if (nearest != null && Miles(lat, lng, Num(nearest["lat"]), Num(nearest["lng"])) <= 150)
                            results.Add(Place(nearest, "locality"));
                    }
                }
                else if (!string.IsNullOrWhiteSpace(address))
                {
                    var found = Geocode(store, address.Trim());
                    if (found.Place != null)
                        results.Add(Place(found.Place, found.Type));
                }
                return Http.Json(new JsonObject { ["results"] = results, ["status"] = results.Count > 0 ? "OK" : "ZERO_RESULTS" });
            });

            // Each request's features list is ignored and text detection always runs, unlike
            // Vision, which runs only the feature types requested.
            app.MapPost("/google/v1/images:annotate", async (HttpRequest request) =>
            {
                var responses = new JsonArray();
                foreach (var r in (await Http.Body(request))?["requests"] as JsonArray ?? new JsonArray())
                    responses.Add(await Recognize(Str(r?["image"]?["content"])));
                return Http.Json(new JsonObject { ["responses"] = responses });
            });

            app.MapPost("/cloud/parseReceipt", async (HttpRequest request) =>
            {
                var lines = ((await Http.Body(request))?["request"] as JsonArray ?? new JsonArray()).Select(Str).Where(l => l != null).ToList();
                return Http.Json(ParseReceipt(lines));
            });
        }

        /// <summary>A zip code, city, "City, ST" or state name/code from the place list.</summary>
        static (JsonObject Place, string Type) Geocode(Store store, string text)
        {
            var places = store.Items("places").ToList();
            var zip = Regex.Match(text, @"\b\d{5}\b");
            if (zip.Success)
            {
                var byZip = places.FirstOrDefault(p => (p["zips"] as JsonArray ?? new JsonArray()).Any(z => Str(z) == zip.Value));
                if (byZip != null)
                    return (byZip, "postal_code");
            }
            var words = text.Split(',').Select(w => w.Trim()).Where(w => w.Length > 0).ToList();
            var byCity = places.FirstOrDefault(p => words.Any(w => Same(Str(p["city"]), w)) &&
                (words.Count == 1 || words.Skip(1).Any(w => Same(Str(p["stateCode"]), w) || Same(Str(p["state"]), w) || Same(Str(p["country"]), w))));
            if (byCity != null)
                return (byCity, "locality");
            var byState = places.FirstOrDefault(p => words.Any(w => Same(Str(p["stateCode"]), w) || Same(Str(p["state"]), w)));
            if (byState != null)
                return (byState, "administrative_area_level_1");
            return (null, null);
        }

        static JsonObject Place(JsonObject p, string type)
        {
            JsonObject Component(string longName, string shortName, string kind) => new JsonObject
            {
                ["long_name"] = longName,
                ["short_name"] = shortName,
                ["types"] = new JsonArray(kind, "political"),
            };
            var components = new JsonArray();
            if (type != "administrative_area_level_1")
            {
                components.Add(Component(Str(p["city"]), Str(p["city"]), "locality"));
                components.Add(Component(Str(p["county"]), Str(p["county"]), "administrative_area_level_2"));
            }
            components.Add(Component(Str(p["state"]), Str(p["stateCode"]), "administrative_area_level_1"));
            components.Add(Component(Str(p["country"]), Str(p["countryCode"]), "country"));
            var zip = Str((p["zips"] as JsonArray)?.FirstOrDefault());
            if (zip != null && type != "administrative_area_level_1")
                components.Add(new JsonObject { ["long_name"] = zip, ["short_name"] = zip, ["types"] = new JsonArray("postal_code") });
            var formatted = type == "administrative_area_level_1"
                ? $"{Str(p["state"])}, {Str(p["country"])}"
                : $"{Str(p["city"])}, {Str(p["stateCode"])}{(type == "postal_code" ? " " + zip : "")}, {Str(p["country"])}";
            return new JsonObject
            {
                ["address_components"] = components,
                ["formatted_address"] = formatted,
                ["geometry"] = new JsonObject { ["location"] = new JsonObject { ["lat"] = Num(p["lat"]), ["lng"] = Num(p["lng"]) } },
                ["place_id"] = $"place-{Str(p["city"])}-{Str(p["stateCode"])}".Replace(' ', '-'),
                ["types"] = type == "postal_code" ? new JsonArray("postal_code") : new JsonArray(type, "political"),
            };
        }

        /// <summary>Hands the picture to tesseract and answers in the Vision response shape.</summary>
        static async Task<JsonObject> Recognize(string base64)
        {
            byte[] picture;
            try
            {
                picture = Convert.FromBase64String(base64 ?? "");
            }
            catch (FormatException)
            {
                return new JsonObject { ["error"] = new JsonObject { ["code"] = 3, ["message"] = "Bad image data." } };
            }
            var file = Path.GetTempFileName();
            try
            {
                await File.WriteAllBytesAsync(file, picture);
                var start = new ProcessStartInfo("tesseract") { RedirectStandardOutput = true, RedirectStandardError = true };
                start.ArgumentList.Add(file);
                start.ArgumentList.Add("stdout");
                using var process = Process.Start(start);
                var text = await process.StandardOutput.ReadToEndAsync();
                var errors = await process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                if (process.ExitCode != 0)
                    return new JsonObject { ["error"] = new JsonObject { ["code"] = 3, ["message"] = errors.Trim() } };
                text = string.Join("\n", text.Split('\n').Select(l => l.TrimEnd()).Where(l => l.Length > 0));
                if (text.Length == 0)
                    return new JsonObject();
                // textAnnotations holds one whole-text entry with a fixed "en" locale and no
                // bounding polygons, and fullTextAnnotation carries only text; Vision adds one
                // entry per word, detects the locale and fills in pages and blocks.
                return new JsonObject
                {
                    ["textAnnotations"] = new JsonArray(new JsonObject { ["locale"] = "en", ["description"] = text + "\n" }),
                    ["fullTextAnnotation"] = new JsonObject { ["text"] = text + "\n" },
                };
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                return new JsonObject { ["error"] = new JsonObject { ["code"] = 13, ["message"] = "tesseract is not installed: " + e.Message } };
            }
            finally
            {
                File.Delete(file);
            }
        }

        static readonly Dictionary<string, string> States = new Dictionary<string, string>
        {
            ["AL"] = "Alabama", ["AK"] = "Alaska", ["AZ"] = "Arizona", ["AR"] = "Arkansas", ["CA"] = "California", ["CO"] = "Colorado",
            ["CT"] = "Connecticut", ["DE"] = "Delaware", ["DC"] = "District of Columbia", ["FL"] = "Florida", ["GA"] = "Georgia",
            ["HI"] = "Hawaii", ["ID"] = "Idaho", ["IL"] = "Illinois", ["IN"] = "Indiana", ["IA"] = "Iowa", ["KS"] = "Kansas",
            ["KY"] = "Kentucky", ["LA"] = "Louisiana", ["ME"] = "Maine", ["MD"] = "Maryland", ["MA"] = "Massachusetts",
            ["MI"] = "Michigan", ["MN"] = "Minnesota", ["MS"] = "Mississippi", ["MO"] = "Missouri", ["MT"] = "Montana",
            ["NE"] = "Nebraska", ["NV"] = "Nevada", ["NH"] = "New Hampshire", ["NJ"] = "New Jersey", ["NM"] = "New Mexico",
            ["NY"] = "New York", ["NC"] = "North Carolina", ["ND"] = "North Dakota", ["OH"] = "Ohio", ["OK"] = "Oklahoma",
            ["OR"] = "Oregon", ["PA"] = "Pennsylvania", ["RI"] = "Rhode Island", ["SC"] = "South Carolina", ["SD"] = "South Dakota",
            ["TN"] = "Tennessee", ["TX"] = "Texas", ["UT"] = "Utah", ["VT"] = "Vermont", ["VA"] = "Virginia", ["WA"] = "Washington",
            ["WV"] = "West Virginia", ["WI"] = "Wisconsin", ["WY"] = "Wyoming",
        };

        const string Money = @"\$?\s*(\d{1,5}[.,]\d{2,3})";

        /// <summary>Date, state, gallons, price per gallon and total read off the receipt's text lines.</summary>
        public static JsonObject ParseReceipt(List<string> lines)
        {
            var text = string.Join("\n", lines).ToUpperInvariant();

            string date = "Invalid Date";
            var numeric = Regex.Match(text, @"\b(\d{1,2})[/.-](\d{1,2})[/.-](\d{4}|\d{2})\b");
            var iso = Regex.Match(text, @"\b(\d{4})-(\d{2})-(\d{2})\b");
            var named = Regex.Match(text, @"\b(JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)[A-Z]*\.?\s+(\d{1,2}),?\s+(\d{4})\b");
            DateTime parsed;
            if (iso.Success && DateTime.TryParseExact(iso.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                date = parsed.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            else if (numeric.Success)
            {
                var year = numeric.Groups[3].Value.Length == 2 ? "20" + numeric.Groups[3].Value : numeric.Groups[3].Value;
                if (DateTime.TryParseExact($"{numeric.Groups[1].Value}/{numeric.Groups[2].Value}/{year}", "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                    date = parsed.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            }
            else if (named.Success && DateTime.TryParseExact($"{named.Groups[1].Value} {named.Groups[2].Value} {named.Groups[3].Value}", "MMM d yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                date = parsed.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

            string state = "";
            var address = Regex.Match(text, @"\b([A-Z]{2})\.?\s+\d{5}(?:-\d{4})?\b");
            if (address.Success && States.TryGetValue(address.Groups[1].Value, out var byCode))
                state = byCode;
            else
                state = States.Values.FirstOrDefault(s => Regex.IsMatch(text, @"\b" + s.ToUpperInvariant() + @"\b")) ?? "";

            double? Amount(string pattern, bool last = false)
            {
                var matches = Regex.Matches(text, pattern);
                if (matches.Count == 0)
                    return null;
                var m = last ? matches[matches.Count - 1] : matches[0];
                return double.Parse(m.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            var gallons = Amount(@"(?<!/\s*|PER\s+)(?:GALLONS|GALS?|VOLUME|QTY|QUANTITY)\b[^\d\n$]{0,12}(\d{1,4}[.,]\d{1,3})") ?? Amount(@"(\d{1,4}[.,]\d{1,3})\s*(?:GALLONS|GALS?|G)\b");
            var price = Amount(@"(?:PRICE\s*/\s*GAL|PRICE|PPG|PER\s+GAL(?:LON)?|/\s*GAL)\b[^\d\n]{0,12}" + Money) ?? Amount(@"@\s*" + Money);
            var total = Amount(@"(?:TOTAL|AMOUNT|FUEL\s+SALE|SALE)\b[^\d\n]{0,12}" + Money, last: true);
            if (total == null && gallons != null && price != null)
                total = Math.Round(gallons.Value * price.Value, 2);
            if (gallons == null && total != null && price != null && price > 0)
                gallons = Math.Round(total.Value / price.Value, 3);
            if (price == null && total != null && gallons != null && gallons > 0)
                price = Math.Round(total.Value / gallons.Value, 3);

            return new JsonObject
            {
                ["date"] = date,
                ["state"] = state,
                ["total"] = total?.ToString("0.00", CultureInfo.InvariantCulture) ?? "",
                ["gallon"] = gallons?.ToString("0.000", CultureInfo.InvariantCulture) ?? "",
                ["price"] = price?.ToString("0.000", CultureInfo.InvariantCulture) ?? "",
            };
        }
    }
}
