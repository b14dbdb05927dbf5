// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: start-up, routes and shared helpers.
using System.Text.Json.Nodes;
using ZenleFenServer;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft", LogLevel.Warning);
var app = builder.Build();

var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
var gate = new SemaphoreSlim(1);

// One request at a time: the data lives in plain objects.
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try
    {
        Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString}");
        await next();
    }
    finally
    {
        gate.Release();
    }
});

SsoApi.Map(app, store);
GeoApi.Map(app, store);
GoogleApi.Map(app, store);
OtherApi.Map(app, store);

app.Run();

namespace ZenleFenServer
{
    /// <summary>Shared helpers: compact JSON answers and reading request bodies.</summary>
    static class Http
    {
        /// <summary>Compact JSON with null members left out (the app binds with Newtonsoft, which
        /// can't put a null into a bool or number).</summary>
        public static IResult Json(JsonNode node) =>
            Results.Text(Clean(node)?.ToJsonString() ?? "null", "application/json; charset=utf-8");

        public static JsonNode Clean(JsonNode node)
        {
            if (node is JsonObject obj)
            {
                foreach (var key in obj.Where(p => p.Value == null).Select(p => p.Key).ToList())
                    obj.Remove(key);
                foreach (var p in obj.ToList())
                    Clean(p.Value);
            }
            else if (node is JsonArray arr)
            {
                foreach (var item in arr)
                    Clean(item);
            }
            return node;
        }

        public static async Task<JsonNode> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
                return null;
            try
            {
                return JsonNode.Parse(text);
            }
            catch (System.Text.Json.JsonException)
            {
                return null;
            }
        }
    }
}
