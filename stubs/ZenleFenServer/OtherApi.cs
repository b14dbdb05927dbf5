// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: Firebase version notice and country list, Vimeo-shaped video configs and media, and the used-truck (UVS) inventory with its token.
using System.Text.Json.Nodes;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    static class OtherApi
    {
        /// <summary>Issued UVS bearer tokens and when they expire.</summary>
        static readonly Dictionary<string, DateTime> Tokens = new Dictionary<string, DateTime>();

        public static void Map(WebApplication app, Store store)
        {
            // {FireBase*Url}/{android|ios}/{version}.json
            app.MapGet("/firebase/version/{platform}/{file}", (string platform, string file) =>
            {
                var version = Path.GetFileNameWithoutExtension(file);
                var notice = store.Items("versionNotices").FirstOrDefault(n => Same(Str(n["platform"]), platform) && Str(n["version"]) == version);
                return notice == null ? Results.NotFound() : Http.Json(new JsonObject { ["Type"] = Str(notice["Type"]), ["Message"] = Str(notice["Message"]) });
            });

            app.MapGet("/firebase/countries.json", () => Http.Json(store.List("countries").DeepClone()));

            app.MapGet("/vimeo/video/{id}/config", (string id) =>
            {
                var video = store.Items("videos").FirstOrDefault(v => Str(v["id"]) == id);
                if (video == null)
                    return Results.NotFound();
                var media = "http://127.0.0.1:5080/media/" + id;
                // Each rendition is "WIDTHxHEIGHT"; the video's own size is its largest.
                var sizes = ((JsonArray)video["renditions"]).Select(r => Str(r).Split('x').Select(int.Parse).ToArray()).OrderBy(r => r[1]).ToList();
                return Http.Json(new JsonObject
                {
                    ["request"] = new JsonObject
                    {
                        ["files"] = new JsonObject
                        {
                            ["progressive"] = new JsonArray(sizes.Select(r => (JsonNode)Progressive(id, media, r[1] + "p", r[0], r[1])).ToArray()),
                        },
                    },
                    ["video"] = new JsonObject
                    {
                        ["id"] = long.Parse(id),
                        ["title"] = Str(video["title"]),
                        ["duration"] = (long)Num(video["duration"]),
                        ["width"] = sizes.Last()[0],
                        ["height"] = sizes.Last()[1],
                        ["fps"] = 30,
                        ["lang"] = "en",
                        ["privacy"] = "anybody",
                        ["url"] = "http://127.0.0.1:5080/vimeo/video/" + id,
                        ["share_url"] = "http://127.0.0.1:5080/vimeo/video/" + id,
                        ["thumbs"] = new JsonObject
                        {
                            ["640"] = media + "-640.png",
                            ["960"] = media + "-960.png",
                            ["1280"] = media + "-1280.png",
                            ["base"] = media + ".png",
                        },
                        ["owner"] = new JsonObject { ["id"] = 1, ["name"] = Str(store.Db["videoOwner"]), ["account_type"] = "business" },
                    },
                });
            });

            app.MapGet("/media/{file}", (string file) =>
            {
                var path = Path.Combine(AppContext.BaseDirectory, "media", Path.GetFileName(file));
                if (File.Exists(path))
                    return Results.File(path, file.EndsWith(".mp4") ? "video/mp4" : "application/octet-stream");
                return Results.NotFound();
            });

            // Any failure here, including a missing form or a grant_type other than password, gets
            // invalid_grant with status 400. OAuth 2.0 servers answer an unsupported grant type
            // with unsupported_grant_type instead.
            app.MapPost("/uvs/connect/token", async (HttpRequest request) =>
            {
                var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
                var client = store.Db["uvsClient"];
                if (form == null || form["grant_type"] != "password" || form["username"] != Str(client["username"]) || form["password"] != Str(client["password"]))
                    return Results.Json(new { error = "invalid_grant", error_description = "invalid username or password" }, statusCode: 400);
                var token = Guid.NewGuid().ToString("N");
                Tokens[token] = DateTime.UtcNow.AddHours(1);
                return Http.Json(new JsonObject
                {
                    ["access_token"] = token,
                    ["token_type"] = "Bearer",
                    ["expires_in"] = 3600,
                    ["scope"] = form["scope"].ToString(),
                });
            });

            app.MapGet("/uvs/api/inventory", (HttpRequest request) =>
            {
                if (!Authorized(request))
                    return Results.Unauthorized();
                string alias = request.Query["location"], type = request.Query["type"], keyword = request.Query["keyword"];
                var page = Math.Max(1, (int)Num(request.Query["page"].ToString(), 1));
                var size = Math.Max(1, (int)Num(request.Query["size"].ToString(), 12));
                var atLocation = store.Items("usedTrucks").Where(t => string.IsNullOrEmpty(alias) || Same(Str(t["Location"]), alias))
                    .Where(t => string.IsNullOrWhiteSpace(keyword) || new[] { "DisplayName", "Brand", "Model", "ItemName", "VinNumber", "ProductTypeName", "ProductId" }
                        .Any(k => (Str(t[k]) ?? "").Contains(keyword.Trim(), StringComparison.OrdinalIgnoreCase)))
                    .ToList();
                var matching = atLocation.Where(t => string.IsNullOrEmpty(type) || Same(Str(t["ProductTypeName"]), type)).ToList();
                var shown = matching.Skip((page - 1) * size).Take(size).Select(t => t.DeepClone()).ToArray();
                var types = atLocation.GroupBy(t => Str(t["ProductTypeName"])).Select(g => (JsonNode)new JsonObject { ["Name"] = g.Key, ["AggregateCount"] = g.Count() }).ToArray();
                var pages = (matching.Count + size - 1) / size;
                return Http.Json(new JsonObject
                {
                    ["Data"] = new JsonObject
                    {
                        ["Results"] = new JsonObject
                        {
                            ["Results"] = new JsonObject
                            {
                                ["Query"] = new JsonObject { ["QueryText"] = keyword ?? "", ["Page"] = page, ["NoOfResults"] = size, ["PagingSettings"] = new JsonObject { ["PagesToShow"] = 5, ["ResultsOnPage"] = size } },
                                ["Results"] = new JsonArray(shown),
                                ["TotalNumberOfResults"] = matching.Count,
                                ["Count"] = new JsonArray(new JsonObject { ["Name"] = "ProductTypeName", ["Values"] = new JsonArray(types) }),
                            },
                            ["Query"] = request.QueryString.Value,
                            ["Page"] = page,
                            ["TotalResults"] = matching.Count,
                            ["ResultsOnPage"] = shown.Length,
                            ["VisiblePagesCount"] = Math.Min(5, pages),
                            ["TotalPagesCount"] = pages,
                            ["FirstPage"] = 1,
                            ["LastPage"] = Math.Max(1, pages),
                        },
                        ["Count"] = matching.Count,
                    },
                    ["JsonRequestBehavior"] = 0,
                });
            });

            app.MapGet("/uvs/api/keywords", (string keyword) =>
            {
                var words = store.Items("usedTrucks")
                    .SelectMany(t => new[] { Str(t["Brand"]), Str(t["Model"]), Str(t["ProductTypeName"]), Str(t["EngineManufacturer"]) })
                    .Where(w => !string.IsNullOrEmpty(w) && (string.IsNullOrEmpty(keyword) || w.StartsWith(keyword.Trim(), StringComparison.OrdinalIgnoreCase)))
                    .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(w => w);
                return Http.Json(new JsonArray(words.Select(w => (JsonNode)w).ToArray()));
            });

            app.MapPost("/uvs/api/expressinterest", async (HttpRequest request) =>
            {
                if (!Authorized(request))
                    return Results.Unauthorized();
                var body = await Http.Body(request) as JsonObject;
                if (body == null || string.IsNullOrWhiteSpace(Str(body["Email"])) && string.IsNullOrWhiteSpace(Str(body["Phone"])))
                    return Http.Json(new JsonObject { ["Status"] = "Failure", ["StatusCode"] = 400, ["StatusMessage"] = "E-mail or phone required", ["ObjectID"] = 0 });
                var id = store.NextId();
                var lead = body.DeepClone().AsObject();
                lead["ObjectID"] = id;
                store.List("interests").Add(lead);
                return Http.Json(new JsonObject { ["Status"] = "Success", ["StatusCode"] = 200, ["StatusMessage"] = "Interest recorded", ["ObjectID"] = id });
            });
        }

        /// <summary>
        /// Every file reports 30 fps and a local origin, whatever the file actually holds. Vimeo's
        /// player config gives each file its own frame rate.
        /// </summary>
        static JsonObject Progressive(string id, string media, string quality, int width, int height) => new JsonObject
        {
            ["profile"] = height,
            ["width"] = width,
            ["height"] = height,
            ["mime"] = "video/mp4",
            ["fps"] = 30,
            ["url"] = $"{media}-{quality}.mp4",
            ["cdn"] = "local",
            ["quality"] = quality,
            ["id"] = $"{id}-{quality}",
            ["origin"] = "local",
        };

        static bool Authorized(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && Tokens.TryGetValue(header.Substring(7).Trim(), out var expires) && expires > DateTime.UtcNow;
        }
    }
}
