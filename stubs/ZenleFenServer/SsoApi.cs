// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: the SSO / IAM REST calls (sign-in, profile, registration, account checks).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    static class SsoApi
    {
        const string Root = "/sso/iam/im/pub/rws";

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost(Root + "/users/{email}/login", async (string email, HttpRequest request) =>
            {
                var password = Str((await Http.Body(request))?["UserProfile"]?["password"]);
                var account = ByUserId(store, email);
                if (account == null)
                    return Login("404", "User not found", null, "0", null);
                var isCustomer = Str(account["isCustomer"]) ?? "0";
                var maxAttempts = isCustomer == "1" ? 6 : 10;
                var failed = (int)Num(account["failedAttempts"]);
                if (failed >= maxAttempts)
                    return Login("415", "Account locked, reset the password", null, isCustomer, null);
                if (Str(account["password"]) != password)
                {
                    account["failedAttempts"] = ++failed;
                    return failed >= maxAttempts
                        ? Login("415", "Account locked, reset the password", null, isCustomer, null)
                        : Login("412", "Invalid credentials", failed.ToString(), isCustomer, null);
                }
                account["failedAttempts"] = 0;
                return Login("200", "Login successful", store.NewSession(Str(account["UserProfile"]["mail"])), isCustomer, Result(account));
            });

            app.MapPost(Root + "/m/users/customer", async (HttpRequest request) =>
            {
                var transactionId = Str((await Http.Body(request))?["transactionId"]);
                var account = store.AccountBySession(transactionId);
                return Http.Json(new JsonObject
                {
                    ["Status"] = account != null ? "SUCCESS" : "FAILURE",
                    ["StatusCode"] = new JsonArray(account != null ? "200" : "401"),
                    ["StatusDescription"] = account != null ? "Profile found" : "Session not valid",
                    ["TransactionId"] = transactionId,
                    ["Version"] = "1.0",
                    ["Result"] = account != null ? Result(account) : null,
                });
            });

            app.MapPut(Root + "/m/users/customer", async (HttpRequest request) =>
            {
                var body = await Http.Body(request);
                var transactionId = Str(body?["transactionId"]);
                var account = store.AccountBySession(transactionId);
                if (account == null)
                    return Registration("401", "Session not valid", transactionId, null);
                var profile = body["UserProfile"] as JsonObject;
                var entitlements = body["Entitlements"] as JsonObject;
                var unknown = AllAccounts(entitlements).Where(n => FindCustomerAccount(store, n) == null).ToList();
                if (unknown.Count > 0)
                    return Registration("434", "Unknown account: " + string.Join(",", unknown), transactionId, null);
                var newPassword = Str(profile?["password"]);
                if (!string.IsNullOrEmpty(newPassword))
                {
                    if (newPassword == Str(account["password"]))
                        return Registration("456", "The new password must differ from the current one", transactionId, null);
                    account["password"] = newPassword;
                    account["failedAttempts"] = 0;
                }
                var stored = account["UserProfile"].AsObject();
                foreach (var p in profile ?? new JsonObject())
                    if (p.Key != "password" && p.Key != "confirmPassword" && p.Key != "mail" && p.Key != "uid" && p.Key != "guid" && p.Value != null)
                        stored[p.Key] = p.Value.DeepClone();
                if (entitlements != null)
                    account["entitlements"] = Entitlements(entitlements);
                account["isCustomer"] = AllAccounts(account["entitlements"].AsObject()).Any() ? "1" : "0";
                return Registration("200", "Profile updated", transactionId, account);
            });

            app.MapGet(Root + "/users/{email}/customer/istaken", (string email) =>
            {
                string code, description;
                if (!Regex.IsMatch(email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    (code, description) = ("400", "Invalid e-mail address");
                else if (store.Account(email) != null)
                    (code, description) = ("433", "E-mail already registered");
                else
                    (code, description) = ("200", "E-mail available");
                return Http.Json(new JsonObject
                {
                    ["version"] = "1.0",
                    ["status"] = code == "200" ? "SUCCESS" : "FAILURE",
                    ["statusCode"] = new JsonArray(code),
                    ["statusDescription"] = description,
                    ["messages"] = new JsonArray(),
                    ["result"] = new JsonObject(),
                });
            });

            app.MapPost(Root + "/users/{userId}/customer", async (string userId, HttpRequest request) =>
            {
                var body = await Http.Body(request);
                var profile = body?["UserProfile"] as JsonObject ?? new JsonObject();
                var mail = Str(profile["mail"]);
                if (string.IsNullOrWhiteSpace(mail))
                    mail = userId;
                if (store.Account(mail) != null)
                    return Failure("433", "E-mail already registered");
                var password = Str(profile["password"]);
                if (string.IsNullOrEmpty(password) || password != (Str(profile["confirmPassword"]) ?? password))
                    return Failure("400", "Password missing or not confirmed");
                var stored = new JsonObject();
                foreach (var p in profile)
                    if (p.Key != "password" && p.Key != "confirmPassword" && p.Key != "forcePasswordReset" && p.Value != null)
                        stored[p.Key] = p.Value.DeepClone();
                stored["mail"] = mail.Trim();
                stored["uid"] = "u" + store.NextId();
                stored["guid"] = Guid.NewGuid().ToString();
                stored["approval_status"] = "approved";
                var entitlements = Entitlements(body["Entitlements"] as JsonObject ?? new JsonObject());
                var account = new JsonObject
                {
                    ["password"] = password,
                    ["isCustomer"] = AllAccounts(entitlements).Any() ? "1" : "0",
                    ["failedAttempts"] = 0,
                    ["UserProfile"] = stored,
                    ["entitlements"] = entitlements,
                };
                store.List("accounts").Add(account);
                var transactionId = Str(body["autoLogin"]) == "1" ? store.NewSession(mail.Trim()) : null;
                return Http.Json(new JsonObject
                {
                    ["version"] = "1.0",
                    ["status"] = "SUCCESS",
                    ["statusCode"] = new JsonArray("201"),
                    ["statusDescription"] = "User created",
                    ["transactionId"] = transactionId,
                    ["isCustomer"] = Str(account["isCustomer"]),
                    ["result"] = Result(account),
                });
            });

            app.MapPost(Root + "/m/lessee/validate", async (HttpRequest request) =>
            {
                var numbers = ((await Http.Body(request))?["accounts"] as JsonArray ?? new JsonArray()).Select(Str).ToList();
                var found = numbers.Select(n => FindCustomerAccount(store, n)).ToList();
                var missing = numbers.Where((n, i) => found[i] == null).ToList();
                var code = numbers.Count == 0 ? "400" : missing.Count > 0 ? "404" : "200";
                return Http.Json(new JsonObject
                {
                    ["status"] = code == "200" ? "SUCCESS" : "FAILURE",
                    ["statusCode"] = code,
                    ["statusDescription"] = missing.Count > 0 ? "Account not found: " + string.Join(",", missing) : code == "200" ? "Accounts valid" : "No account given",
                    ["result"] = new JsonObject
                    {
                        ["entitlements"] = new JsonObject
                        {
                            ["Lessee_LE"] = new JsonArray(numbers.Where((n, i) => Str(found[i]?["type"]) == "lessee").Select(n => (JsonNode)n).ToArray()),
                            ["Lessee_NR"] = new JsonArray(numbers.Where((n, i) => Str(found[i]?["type"]) == "rental").Select(n => (JsonNode)n).ToArray()),
                        },
                    },
                });
            });

            app.MapPost(Root + "/m/rental/validate", async (HttpRequest request) =>
            {
                var body = await Http.Body(request);
                var number = Str(body?["account"]) ?? "";
                var found = FindCustomerAccount(store, number.Contains('-') ? number.Substring(number.IndexOf('-') + 1) : number);
                string code, description;
                if (found == null || Str(found["type"]) != "rental")
                    (code, description) = ("404", "Rental account not found");
                else if (found["email"] != null && !Same(Str(found["email"]), Str(body["email"])))
                    (code, description) = ("410", "E-mail does not match the rental account");
                else
                    (code, description) = ("200", "Rental account valid");
                return Http.Json(new JsonObject
                {
                    ["status"] = code == "200" ? "SUCCESS" : "FAILURE",
                    ["statusCode"] = code,
                    ["statusDescription"] = description,
                    ["transactionId"] = Guid.NewGuid().ToString("N"),
                });
            });

            app.MapGet(Root + "/users/{email}/customer/resetpassword", (string email) =>
            {
                var account = ByUserId(store, email);
                if (account != null)
                {
                    account["failedAttempts"] = 0;
                    Console.WriteLine($"reset-password mail for {email} (not sent: stand-in)");
                }
                return Http.Json(new JsonObject
                {
                    ["status"] = account != null ? "SUCCESS" : "FAILURE",
                    ["statusCode"] = account != null ? "200" : "404",
                    ["statusDescription"] = account != null ? "Reset link sent" : "User not found",
                });
            });

            app.MapGet(Root + "/users/{email}/customer/idreminder", (string email) =>
            {
                var account = store.Account(email) ?? store.Items("accounts").FirstOrDefault(a =>
                    Digits(Str(a["UserProfile"]["mobile"])) is var d && d.Length > 0 && d == Digits(email));
                if (account != null)
                    Console.WriteLine($"user-ID reminder for {Str(account["UserProfile"]["mail"])} (not sent: stand-in)");
                return Http.Json(new JsonObject
                {
                    ["version"] = "1.0",
                    ["status"] = account != null ? "SUCCESS" : "FAILURE",
                    ["statusCode"] = new JsonArray(account != null ? "200" : "404"),
                    ["statusDescription"] = account != null ? "Reminder sent" : "User not found",
                });
            });

            app.MapPost(Root + "/m/users/logout", async (HttpRequest request) =>
            {
                var transactionId = Str((await Http.Body(request))?["transactionId"]);
                var known = transactionId != null && store.Sessions.Remove(transactionId);
                return Http.Json(new JsonObject
                {
                    ["Status"] = known ? "SUCCESS" : "FAILURE",
                    ["StatusCode"] = known ? "200" : "401",
                    ["StatusDescription"] = known ? "Logged out" : "Session not valid",
                });
            });

            app.MapPost(Root + "/m/users/sessionKey", async (HttpRequest request) =>
            {
                var transactionId = Str((await Http.Body(request))?["transactionId"]);
                var account = store.AccountBySession(transactionId);
                return Http.Json(new JsonObject
                {
                    ["transactionId"] = account != null ? store.NewSession(Str(account["UserProfile"]["mail"])) : null,
                });
            });
        }

        static IResult Login(string code, string description, string transactionId, string isCustomer, JsonObject result) =>
            Http.Json(new JsonObject
            {
                ["version"] = "1.0",
                ["status"] = code == "200" ? "SUCCESS" : "FAILURE",
                ["statusCode"] = new JsonArray(code),
                ["statusDescription"] = description,
                ["transactionId"] = transactionId,
                ["pdwExpire"] = code == "200" ? "90" : null,
                ["isCustomer"] = isCustomer,
                ["result"] = result,
            });

        static IResult Registration(string code, string description, string transactionId, JsonObject account) =>
            Http.Json(new JsonObject
            {
                ["version"] = "1.0",
                ["messages"] = new JsonArray(),
                ["status"] = code == "200" ? "SUCCESS" : "FAILURE",
                ["statusCode"] = new JsonArray(code),
                ["statusDescription"] = description,
                ["transactionId"] = transactionId,
                ["entitlements"] = account?["entitlements"]?.DeepClone(),
                ["UserProfile"] = account?["UserProfile"]?.DeepClone(),
            });

        static IResult Failure(string code, string description) =>
            Http.Json(new JsonObject
            {
                ["status"] = "FAILURE",
                ["statusCode"] = new JsonArray(code),
                ["statusDescription"] = description,
                ["messages"] = new JsonArray(description),
            });

        static JsonObject Result(JsonObject account) => new JsonObject
        {
            ["entitlements"] = account["entitlements"].DeepClone(),
            ["UserProfile"] = account["UserProfile"].DeepClone(),
        };

        /// <summary>Stored entitlements, in the reply's names, from a request's (mobileFleetApp → MobileFleetApp).</summary>
        static JsonObject Entitlements(JsonObject request)
        {
            var e = new JsonObject
            {
                ["MobileFleetApp"] = Str(request["mobileFleetApp"] ?? request["MobileFleetApp"]) ?? "1",
            };
            foreach (var key in new[] { "lessee", "FIS_Rental", "Mobile_Fleet_Role", "Lessee_LE", "Lessee_NL", "Lessee_NR", "RG_FIS_Account" })
                e[key] = request[key]?.DeepClone() ?? new JsonArray();
            e["Rental"] = ((JsonArray)e["FIS_Rental"]).Count > 0 || ((JsonArray)e["RG_FIS_Account"]).Count > 0 ? "1" : "0";
            return e;
        }

        static IEnumerable<string> AllAccounts(JsonObject entitlements) =>
            new[] { "lessee", "FIS_Rental", "RG_FIS_Account" }
                .SelectMany(k => entitlements?[k] as JsonArray ?? new JsonArray())
                .Select(Str).Where(s => !string.IsNullOrWhiteSpace(s)).Distinct();

        /// <summary>A customer account by number; leading zeros and an "FIS-" style prefix don't matter.</summary>
        public static JsonObject FindCustomerAccount(Store store, string number)
        {
            var wanted = Digits(number).TrimStart('0');
            return wanted.Length == 0 ? null : store.Items("customerAccounts").FirstOrDefault(a => Digits(Str(a["number"])).TrimStart('0') == wanted);
        }

        // An e-mail, or a user ID that is the account's phone number (as for the user-ID reminder).
        static JsonObject ByUserId(Store store, string id) => store.Account(id) ?? store.Items("accounts").FirstOrDefault(a =>
            Digits(Str(a["UserProfile"]["mobile"])) is var d && d.Length > 0 && d == Digits(id));

        static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
    }
}
