// Stand-in for the Jalvifen backend (the HTTP API that the services' UserService and SyncService call, and
// the image store that Constants.AmazonS3BaseUrl points at). Users live in memory; the catalogue
// is seed.json: one JSON array of rows per table, keyed by the app's model class name. Each row
// carries a ChangedOn time (used for datetimeFrom and UpdatedOn, not sent; UpdatedOn goes out in the
// machine's local time with its offset, as from a server in the app's own zone), and a text may be an
// object of texts per language ({"EN": .., "NL": ..}) that is sent in the language asked (else EN).
// Test hook: `using var app = Server.Start("http://127.0.0.1:0");` starts it in-process and
// returns at once; `app.Urls.First()` is the bound address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalvifenServer
{
    /// <summary>The user as the API exchanges it (the app's AuthenticationModel).</summary>
    public class Account
    {
        public string Id { get; set; }
        public string EmailAddress { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Occupation { get; set; }
    }

    public static class Server
    {
        static readonly byte[] Placeholder = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAAAAACPAi4CAAAAKklEQVR42u3MQREAAAwCIPuHNYMh9ttBANKjCAQCgUAgEAgEAoFAIPgeDCWN4NPxUbVtAAAAAElFTkSuQmCC");

        /// <summary>Sync paths (after /api/v2/Sync/) that take a language, and their tables.</summary>
        static readonly Dictionary<string, string> LanguageTables = new Dictionary<string, string>
        {
            ["GetProductAttributes"] = "ProductAttributeModel", ["Keywords"] = "KeywordModel",
            ["ProductGroup"] = "ProductGroupModel", ["ProductGroupProduct"] = "ProductGroupProductModel",
            ["ProductColors"] = "ProductColorModel", ["Assets"] = "AssetModel", ["AssetLabels"] = "AssetLabelModel",
            ["AssetTypes"] = "AssetTypeModel", ["AvailabilityTypes"] = "AvailabilityTypeModel",
            ["Countries"] = "CountryModel", ["Flowercare"] = "FlowerCareModel", ["HomePageItem"] = "HomepageItemModel",
        };

        /// <summary>Sync paths without a language, and their tables.</summary>
        static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            ["ProductKeywords"] = "ProductKeywordModel", ["GetFlowerCareAssets"] = "FlowerCareAssetModel",
            ["ProductFlowercare"] = "ProductFlowerCareModel", ["HomepageItemHomepageSet"] = "HomepageItemHomepageSetModel",
            ["HomepageSet"] = "HomepageSetModel", ["GetHomepageItemType"] = "HomepageItemTypeModel",
            ["GetCompanies"] = "CompanyModel", ["GetCompanyAssets"] = "CompanyAssetModel",
            ["GetCompanyProducts"] = "CompanyProductModel", ["GetProductAssets"] = "ProductAssetModel",
            ["GetTrendingColors"] = "TrendingColorsModel",
        };

        /// <summary>Starts the server on url (seedFile replaces the built-in seed.json) without blocking.</summary>
        public static WebApplication Start(string url, string seedFile = null)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var seed = seedFile != null ? File.ReadAllText(seedFile)
                : new StreamReader(typeof(Server).Assembly.GetManifestResourceStream("JalvifenServer.seed.json")).ReadToEnd();
            var catalogue = JsonNode.Parse(seed).AsObject();
            builder.Services.AddSingleton(catalogue); // tests change the catalogue as the backend's editors would (lock it)
            var app = builder.Build();
            var users = new List<Account>();

            // Sign-up, and the checks made before sign-in, need no credentials.
            app.MapPut("/api/v1/User", (Account a) =>
            {
                if (string.IsNullOrWhiteSpace(a.EmailAddress) || string.IsNullOrWhiteSpace(a.Username) || string.IsNullOrEmpty(a.Password))
                    return Results.BadRequest();
                lock (users)
                {
                    if (users.Any(u => Same(u.EmailAddress, a.EmailAddress) || Same(u.Username, a.Username)))
                        return Results.Conflict();
                    a.Id = Guid.NewGuid().ToString("N");
                    users.Add(a);
                    return Results.Json(a);
                }
            });
            app.MapPost("/api/v1/User/CheckUsernameExists", (Account a) => Answer(users, u => Same(u.Username, a.Username)));
            app.MapPost("/api/v1/User/CheckEmailExists", (Account a) => Answer(users, u => Same(u.EmailAddress, a.EmailAddress)));
            app.MapPost("/api/v1/User/ResetPasswordEnabled", (Account a) =>
                Answer(users, u => Same(u.EmailAddress, a.EmailAddress) && !string.IsNullOrEmpty(u.Password)));
            app.MapPost("/api/v1/User/ResendPassword", (Account a) =>
            {
                Account user;
                lock (users) user = users.FirstOrDefault(u => Same(u.EmailAddress, a.EmailAddress));
                if (user == null) return Results.NotFound();
                app.Logger.LogInformation("Password mail sent to {Email}", user.EmailAddress);
                return Results.Json(Public(user));
            });
            app.MapGet("/images/{**file}", () => Results.Bytes(Placeholder, "image/png"));

            // Everything else acts for the user named by HTTP Basic credentials (username or email).
            var signedIn = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
            {
                var user = SignedIn(context.HttpContext, users);
                if (user == null)
                {
                    context.HttpContext.Response.Headers.WWWAuthenticate = "Basic realm=\"Jalvifen\"";
                    return Results.Unauthorized();
                }
                context.HttpContext.Items[nameof(Account)] = user;
                try { return await next(context); }
                catch (FormatException) { return Results.BadRequest(); }
            });
            signedIn.MapGet("/v1/User", (HttpContext c) => Results.Json(Public((Account)c.Items[nameof(Account)])));
            signedIn.MapPost("/v1/User", (HttpContext c, Account a) =>
            {
                var me = (Account)c.Items[nameof(Account)];
                if (string.IsNullOrWhiteSpace(a.EmailAddress) || string.IsNullOrWhiteSpace(a.Username))
                    return Results.BadRequest();
                lock (users)
                {
                    if (users.Any(u => u != me && (Same(u.EmailAddress, a.EmailAddress) || Same(u.Username, a.Username))))
                        return Results.Conflict();
                    me.EmailAddress = a.EmailAddress;
                    me.Username = a.Username;
                    me.Name = a.Name;
                    me.Occupation = a.Occupation;
                    if (!string.IsNullOrEmpty(a.Password)) me.Password = a.Password;
                    return Results.Json(me);
                }
            });
            signedIn.MapDelete("/v1/User", (HttpContext c) =>
            {
                lock (users) users.Remove((Account)c.Items[nameof(Account)]);
                return Results.Ok();
            });

            foreach (var (path, table) in LanguageTables)
                signedIn.MapGet($"/v2/Sync/{path}/{{lang}}", (string lang, string datetimeFrom) => Changed(catalogue, table, datetimeFrom, lang));
            foreach (var (path, table) in Tables)
                signedIn.MapGet($"/v2/Sync/{path}", (string datetimeFrom) => Changed(catalogue, table, datetimeFrom, null));
            signedIn.MapGet("/v2/Sync/Products/Count", (string datetimeFrom) =>
                new { UpdatedTable = "ProductModel", AmountOfRecords = Changed(catalogue, "ProductModel", datetimeFrom, null).Count });
            signedIn.MapGet("/v2/Sync/Products/{lang}/{skip:int}/{take:int}", (string lang, int skip, int take, string datetimeFrom) =>
                Changed(catalogue, "ProductModel", datetimeFrom, lang).Skip(skip).Take(take));
            signedIn.MapGet("/v1/Sync/Products/{lang}", (string lang, string datetimeFrom) => Changed(catalogue, "ProductModel", datetimeFrom, lang));
            // Per table: latest change, row count and every Id (the app prunes rows not listed).
            signedIn.MapGet("/v2/Sync/GetMutationList", () => Mutations(catalogue));
            signedIn.MapGet("/v2/Sync/GetIdsList", () => Mutations(catalogue));

            app.Start();
            return app;
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static IResult Answer(List<Account> users, Func<Account, bool> match)
        {
            lock (users) return Results.Text(users.Any(match) ? "true" : "false");
        }

        static Account Public(Account a) =>
            new Account { Id = a.Id, EmailAddress = a.EmailAddress, Name = a.Name, Username = a.Username, Occupation = a.Occupation };

        static Account SignedIn(HttpContext context, List<Account> users)
        {
            var header = context.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
            string pair;
            try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
            catch (FormatException) { return null; }
            var colon = pair.IndexOf(':');
            if (colon < 0) return null;
            var (name, password) = (pair.Substring(0, colon), pair.Substring(colon + 1));
            lock (users) return users.FirstOrDefault(u => (Same(u.Username, name) || Same(u.EmailAddress, name)) && u.Password == password);
        }

        static DateTime ChangedOn(JsonNode row) => row["ChangedOn"]?.GetValue<DateTime>().ToUniversalTime() ?? DateTime.MaxValue;

        /// <summary>The rows of table changed after datetimeFrom (the app's yyyy-MM-ddTHH:mm:ss_fffK form), by Id, in lang.</summary>
        static List<JsonObject> Changed(JsonObject catalogue, string table, string datetimeFrom, string lang)
        {
            var from = string.IsNullOrEmpty(datetimeFrom) ? DateTime.MinValue
                : DateTime.ParseExact(datetimeFrom, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'_'fffK", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            lang = (lang ?? "EN").ToUpperInvariant();
            lock (catalogue)
                return (catalogue[table]?.AsArray() ?? new JsonArray()).Where(r => ChangedOn(r) > from).OrderBy(r => (int)r["Id"]).Select(r =>
                {
                    var row = new JsonObject();
                    foreach (var (key, value) in r.AsObject())
                        if (key != "ChangedOn")
                            row[key] = (value is JsonObject texts ? texts[lang] ?? texts["EN"] ?? texts.First().Value : value)?.DeepClone();
                    return row;
                }).ToList();
        }

        static object Mutations(JsonObject catalogue)
        {
            lock (catalogue)
                return catalogue.Select(t => new
                {
                    UpdatedTable = t.Key,
                    UpdatedOn = t.Value.AsArray().Select(r => (DateTime?)ChangedOn(r)).Max()?.ToLocalTime(),
                    AmountOfRecords = t.Value.AsArray().Count,
                    Ids = t.Value.AsArray().Select(r => (int)r["Id"]).ToList(),
                }).ToList();
        }
    }
}
