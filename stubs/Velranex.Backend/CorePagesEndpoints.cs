/*
 * Maps HTTP endpoints over a shared Store for users, self-registration, roles, relationships,
 * catalogues, the event log and a file-backed relay, and adds a middleware that logs each POST to
 * /auth/login as a success or a failure by checking whether the store's token count grew while the
 * rest of the pipeline ran. Accounts are added only through CreateUser, which returns either a new
 * user or an error result. It refuses a blank username, an empty role list and a username already
 * taken (trimmed, case-insensitive), and gives the new user the highest existing EntryId plus one,
 * all under store.Lock. The package-based paths first pass PackageProblem (validity period and
 * registration limit), then raise the package's RegistrationCount through CountRegistration.
 * Relationship writes are checked by RelationshipProblem, and the event log query drops any
 * IncludeUserBaseData filter before filtering rows, keeping it only as a flag to attach the acting
 * user's base data.
 */
using System.Security.Cryptography;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;
using LogLevel = Velranex.Core.Shared.Logging.LogLevel;
using Velranex.Core.Shared.User;

namespace Velranex.Backend;

/// <summary>
/// The Core pages' paths: users created by an administrator (plainly or through a user creation
/// package, with relationships), new passwords, self-registration with a registration code, roles,
/// relationships and their types, the catalogues ("base/&lt;Name&gt;", any name not mapped by
/// another module), the event log (written by the stand-in's own calls: sign-ins and the changes
/// made here) and the http relay, which answers the outside addresses listed under "HttpRelay" in
/// the seed from files kept beside the stand-in and fetches nothing.
/// </summary>
public static class CorePagesEndpoints
{
    private const string EventLog = "event_log";
    private const string Relationships = "user_relationship";
    private const string RelationshipTypes = "user_relationship_type";
    private const string Roles = "user_role";
    private const string Packages = "user_creation_package";
    private const string RegistrationCodes = "registration_code";
    private const string IncludeUserBaseData = "IncludeUserBaseData";
    private const string Source = "Velranex.Backend";

    public static void MapEndpoints(WebApplication app)
    {
        LogSignIns(app);
        MapUsers(app);
        MapRegistration(app);
        MapRelationships(app);
        MapCatalogues(app);
        MapEventLog(app);
        MapHttpRelay(app);
    }

    /// <summary>Adds an entry to the event log.</summary>
    public static void Log(Store store, LogLevel level, string message, int ownerId)
        => store.Create(EventLog, new JObject { ["Level"] = level.ToString(), ["Source"] = Source, ["Message"] = message }, ownerId);

    // ---- event log: every sign-in is written, successful or not ----

    private static void LogSignIns(WebApplication app)
    {
        app.Use(async (ctx, next) =>
        {
            if (!HttpMethods.IsPost(ctx.Request.Method) || !ctx.Request.Path.Equals("/auth/login", StringComparison.OrdinalIgnoreCase))
            {
                await next();
                return;
            }

            ctx.Request.EnableBuffering();
            string username;
            using (var reader = new StreamReader(ctx.Request.Body, leaveOpen: true))
            {
                try { username = (string?)JObject.Parse(await reader.ReadToEndAsync()).Prop("Username") ?? ""; }
                catch (JsonException) { username = ""; }
            }
            ctx.Request.Body.Position = 0;
            var store = ctx.RequestServices.GetRequiredService<Store>();
            int TokenCount() { lock (store.Lock) return store.Tokens.Count; }
            var before = TokenCount();

            await next();

            var user = store.Users.FirstOrDefault(u => string.Equals((string?)u.Prop("Username"), username.Trim(), StringComparison.OrdinalIgnoreCase));
            if (TokenCount() > before)
                Log(store, LogLevel.Information, $"User {username} signed in.", (int?)user?.Prop("EntryId") ?? 0);
            else
                Log(store, LogLevel.Warning, $"Failed sign-in as {username}.", (int?)user?.Prop("EntryId") ?? 0);
        });
    }

    // ---- users: created plainly or through a creation package; new passwords ----

    private static void MapUsers(WebApplication app)
    {
        app.MapCollection(Roles);
        app.MapCollection(Packages);

        app.MapPost("/user", async (HttpContext ctx, Store store) =>
        {
            if ((await Api.ReadBody(ctx.Request))?.To<UserRequest>() is not { } request || string.IsNullOrWhiteSpace(request.Username))
                return Api.SyntaxError("A user with a Username was expected.");
            var fields = new Dictionary<UserCreationField, string?>
            {
                [UserCreationField.Name] = request.PersonName,
                [UserCreationField.Email] = request.EmailAddress,
                [UserCreationField.SocialSecurityNumber] = request.SocialSecurityNumber
            };
            var (user, error) = CreateUser(store, request.Username, request.Password ?? NewPassword(), fields, request.Roles?.ToList() ?? new());
            if (user == null)
                return error!;
            Log(store, LogLevel.Information, $"User {request.Username} created.", ctx.CallerId());
            return Api.Ok(new UserResponse { EntryId = (int)user.Prop("EntryId")!, Username = request.Username, Roles = request.Roles?.ToList() ?? new() });
        });

        // The package gives the roles it always grants and allows the ones it offers; the chosen
        // tags go on the new user, who fills the empty end of each relationship. The answer carries
        // the generated password, or an empty one when the request gave a password.
        app.MapPost("/user/registration", async (HttpContext ctx, Store store) =>
        {
            if ((await Api.ReadBody(ctx.Request))?.To<UserRegistrationRequest>() is not { } request)
                return Api.SyntaxError("A JSON object was expected.");
            if (store.Find(Packages, request.UserCreationPackageId) is not { } package)
                return Api.NotFound("UserCreationPackage", request.UserCreationPackageId);
            if (PackageProblem(package) is { } problem)
                return problem;

            var fields = (request.RegistrationFields ?? new()).ToDictionary(
                x => Enum.Parse<UserCreationField>(x.Key), x => x.Value is DateTime d ? d.ToString("o") : x.Value?.ToString());
            var offered = Strings(package, "Roles").Concat(Strings(package, "AvailableRoles")).ToHashSet();
            var roles = Strings(package, "Roles").Union((request.Roles ?? new()).Where(offered.Contains)).ToList();
            var password = string.IsNullOrEmpty(request.Password) ? NewPassword() : request.Password;
            var (user, error) = CreateUser(store, Username(fields, package), password, fields, roles);
            if (user == null)
                return error!;

            var userId = (int)user.Prop("EntryId")!;
            lock (store.Lock)
                ((JObject)user.Prop("BaseData")!).Set("UserTagIds", new JArray(request.TagIds ?? new()));
            foreach (var relationship in request.CreateRelationships ?? new())
            {
                store.Create(Relationships, new JObject
                {
                    ["UpperId"] = relationship.UpperId ?? userId,
                    ["LowerId"] = relationship.LowerId ?? userId,
                    ["TypeId"] = relationship.TypeId,
                    ["TagIds"] = new JArray(relationship.TagIds ?? new())
                }, ctx.CallerId());
            }
            CountRegistration(store, package);
            Log(store, LogLevel.Information, $"User {user.Prop("Username")} registered with package {package.Prop("EntryId")}.", ctx.CallerId());
            return Api.Ok(new ResetPasswordResponse { NewPassword = string.IsNullOrEmpty(request.Password) ? password : string.Empty });
        });

        app.MapPost("/user/reset_password/{id:int}", (int id, HttpContext ctx, Store store) =>
        {
            var password = NewPassword();
            lock (store.Lock)
            {
                if (store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == id) is not { } user)
                    return Api.NotFound("User", id);
                user.Set("Password", password);
            }
            Log(store, LogLevel.Information, $"New password generated for user {id}.", ctx.CallerId());
            return Api.Ok(new ResetPasswordResponse { NewPassword = password });
        });

        app.MapGet("/user/preferences/{id:int}", (int id, Store store) =>
        {
            lock (store.Lock)
                return store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == id) is { } user
                    ? Api.Ok(user.Prop("Preferences")?.To<UserPreferencesResponse>() ?? new UserPreferencesResponse { EntryId = id })
                    : Api.NotFound("User", id);
        });
    }

    // ---- self-registration with a registration code (no token: the visitor is not signed in) ----

    private static void MapRegistration(WebApplication app)
    {
        app.MapCollection(RegistrationCodes);

        app.MapGet("/registration/fields", (string? code, Store store) =>
        {
            if (PackageOfCode(store, code) is not { } package)
                return Api.NotFound("RegistrationCode", code ?? "");
            return Api.Ok(Strings(package, "RequiredCreationFields").Select(x => new RegistrationPackageFieldResponse { Name = Enum.Parse<UserCreationField>(x), Required = true })
                .Concat(Strings(package, "OptionalCreationFields").Select(x => new RegistrationPackageFieldResponse { Name = Enum.Parse<UserCreationField>(x), Required = false }))
                .ToList());
        });

        app.MapPost("/registration", async (HttpContext ctx, Store store) =>
        {
            if ((await Api.ReadBody(ctx.Request))?.To<RegistrationRequest>() is not { } request)
                return Api.SyntaxError("A JSON object was expected.");
            if (PackageOfCode(store, request.RegistrationCode) is not { } package)
                return Api.NotFound("RegistrationCode", request.RegistrationCode);
            if (PackageProblem(package) is { } problem)
                return problem;
            if (string.IsNullOrEmpty(request.Password))
                return Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error, new() { [ApiResultParameter.PropertyName] = "Password" });

            var fields = (request.RegistrationFields ?? new()).ToDictionary(x => x.Key, x => x.Value is DateTime d ? d.ToString("o") : x.Value?.ToString());
            var (user, error) = CreateUser(store, Username(fields, package), request.Password, fields, Strings(package, "Roles").ToList());
            if (user == null)
                return error!;
            CountRegistration(store, package);
            Log(store, LogLevel.Information, $"User {user.Prop("Username")} registered with code {request.RegistrationCode}.", (int)user.Prop("EntryId")!);
            return Api.Ok();
        });
    }

    private static JObject? PackageOfCode(Store store, string? code)
    {
        lock (store.Lock)
            return store.Collection(RegistrationCodes).FirstOrDefault(x => string.Equals((string?)x.Prop("Code"), code?.Trim(), StringComparison.OrdinalIgnoreCase)) is { } row
                ? store.Find(Packages, (int?)row.Prop("UserCreationPackageId") ?? 0)
                : null;
    }

    /// <summary>A package outside its period or past its limit registers nobody.</summary>
    private static IResult? PackageProblem(JObject package)
    {
        var now = DateTimeOffset.UtcNow;
        var from = Rows.Compare(package.Prop("ValidFrom"), new JValue(now.ToString("o")));
        var to = Rows.Compare(package.Prop("ValidTo"), new JValue(now.ToString("o")));
        var limit = (int?)package.Prop("RegistrationMaxLimit") ?? 0;
        if (from > 0 || to < 0 || (limit > 0 && ((int?)package.Prop("RegistrationCount") ?? 0) >= limit))
            return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicForbiddenError, new() { [ApiResultParameter.EntityType] = "UserCreationPackage", [ApiResultParameter.EntityId] = (int)package.Prop("EntryId")! });
        return null;
    }

    private static void CountRegistration(Store store, JObject package)
        => store.Patch(Packages, (int)package.Prop("EntryId")!, new JObject { ["RegistrationCount"] = ((int?)package.Prop("RegistrationCount") ?? 0) + 1 });

    private static IEnumerable<string> Strings(JObject row, string name)
        => (row.Prop(name) as JArray)?.Select(x => (string?)x).OfType<string>() ?? Enumerable.Empty<string>();

    /// <summary>The user name field, else the field the package names as its source, else the e-mail.</summary>
    private static string Username(Dictionary<UserCreationField, string?> fields, JObject package)
    {
        if (fields.GetValueOrDefault(UserCreationField.UserName) is { Length: > 0 } username)
            return username;
        if ((string?)package.Prop("UsernameSourceField") is { } source && Enum.TryParse<UserCreationField>(source, out var field) && fields.GetValueOrDefault(field) is { Length: > 0 } value)
            return value;
        return fields.GetValueOrDefault(UserCreationField.Email) ?? "";
    }

    private static string NewPassword()
    {
        const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
        return string.Concat(Enumerable.Range(0, 10).Select(_ => chars[RandomNumberGenerator.GetInt32(chars.Length)])) + "!1";
    }

    /// <summary>
    /// Adds a user in the shape of seed.json's users: login data, profile (its medical part empty;
    /// no health-professional or EESZT part), base data, preferences and one scope whose UI
    /// settings set comes from the first role that names one.
    /// </summary>
    private static (JObject? User, IResult? Error) CreateUser(Store store, string username, string password, Dictionary<UserCreationField, string?> fields, List<string> roles)
    {
        if (string.IsNullOrWhiteSpace(username))
            return (null, Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error, new() { [ApiResultParameter.PropertyName] = "Username" }));
        if (roles.Count == 0)
            return (null, Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error, new() { [ApiResultParameter.PropertyName] = "Roles" }));

        lock (store.Lock)
        {
            if (store.Users.Any(u => string.Equals((string?)u.Prop("Username"), username.Trim(), StringComparison.OrdinalIgnoreCase)))
                return (null, Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.PropertyName] = "Username" }));

            var id = store.Users.Max(u => (int?)u.Prop("EntryId") ?? 0) + 1;
            var now = DateTimeOffset.UtcNow.ToString("o");
            var roleRows = store.Collection(Roles).Where(r => roles.Contains((string?)r.Prop("Identifier") ?? "")).ToList();
            var contact = new JObject { ["Phone"] = fields.GetValueOrDefault(UserCreationField.PhoneNumber), ["Email"] = fields.GetValueOrDefault(UserCreationField.Email) };
            var name = fields.GetValueOrDefault(UserCreationField.Name) ?? username;
            JObject Entry() => new() { ["EntryId"] = id, ["OwnerId"] = id, ["CreatedAt"] = now };

            var profile = Entry();
            var personal = Entry();
            personal["Name"] = name;
            personal["PersonalContact"] = contact.DeepClone();
            personal["SocialSecurityNumber"] = fields.GetValueOrDefault(UserCreationField.SocialSecurityNumber);
            personal["BirthDate"] = fields.GetValueOrDefault(UserCreationField.BirthDate);
            profile["PersonalProfile"] = personal;
            profile["MedicalProfile"] = new JObject();

            var baseData = Entry();
            baseData["Username"] = username.Trim();
            baseData["Roles"] = new JObject(roles.Select(r => new JProperty(r,
                roleRows.FirstOrDefault(x => (string?)x.Prop("Identifier") == r)?.Prop("Name")?.DeepClone() ?? new JObject { ["en"] = r })));
            baseData["PersonName"] = name;
            baseData["Ssn"] = fields.GetValueOrDefault(UserCreationField.SocialSecurityNumber);
            baseData["Contact"] = contact;
            baseData["DateOfBirth"] = fields.GetValueOrDefault(UserCreationField.BirthDate);
            baseData["PartnerSystemIdentifier"] = fields.GetValueOrDefault(UserCreationField.PartnerSystemIdentifier);

            var preferences = Entry();
            preferences["NotificationPreferences"] = new JObject { ["Sms"] = false, ["Email"] = true, ["Push"] = false };

            var settings = roleRows.Select(r => (string?)r.Prop("UiSettings")).FirstOrDefault(x => x != null) ?? "Doctor";
            var user = new JObject
            {
                ["EntryId"] = id,
                ["Username"] = username.Trim(),
                ["Password"] = password,
                ["Disabled"] = false,
                ["Profile"] = profile,
                ["BaseData"] = baseData,
                ["Preferences"] = preferences,
                ["Scopes"] = new JArray(new JObject { ["ScopeType"] = "NotSelected", ["ScopeId"] = null, ["RoleId"] = roles[0], ["ScopeName"] = null, ["UiSettings"] = settings })
            };
            store.Users.Add(user);
            return (user, null);
        }
    }

    // ---- relationships (with their type and both users' base data on request) and types ----

    private static void MapRelationships(WebApplication app)
    {
        app.MapCollection(RelationshipTypes);

        app.MapGet("/" + Relationships, (HttpContext ctx, Store store) =>
        {
            if (store.Query(Relationships, ctx.Request.Query) is not { } r)
                return Api.SyntaxError("The filter parameter is not a valid filter list.");
            if (ctx.Request.Query[IncludeUserBaseData] == "true")
                r.Rows.ForEach(row => AddRelationshipData(store, row));
            return Api.Ok(r.Rows);
        });

        app.MapGet("/" + Relationships + "/count", (HttpContext ctx, Store store) =>
            store.Query(Relationships, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapGet("/" + Relationships + "/{id:int}", (int id, HttpContext ctx, Store store) =>
        {
            if (store.Find(Relationships, id) is not { } row)
                return Api.NotFound(Relationships, id);
            if (ctx.Request.Query[IncludeUserBaseData] == "true")
                AddRelationshipData(store, row);
            return Api.Ok(row);
        });

        app.MapPost("/" + Relationships, async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            if (RelationshipProblem(store, body) is { } problem)
                return problem;
            var row = store.Create(Relationships, body, ctx.CallerId());
            Log(store, LogLevel.Information, $"Relationship {row.Prop("EntryId")} created ({body.Prop("UpperId")} - {body.Prop("LowerId")}, type {body.Prop("TypeId")}).", ctx.CallerId());
            return Api.Ok(row);
        });

        app.MapPatch("/" + Relationships + "/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            if (store.Find(Relationships, id) is not { } current)
                return Api.NotFound(Relationships, id);
            current.Merge(body);
            if (RelationshipProblem(store, current) is { } problem)
                return problem;
            Log(store, LogLevel.Information, $"Relationship {id} changed.", ctx.CallerId());
            return Api.Ok(store.Patch(Relationships, id, body));
        });

        app.MapDelete("/" + Relationships + "/{id:int}", (int id, HttpContext ctx, Store store) =>
        {
            if (!store.Delete(Relationships, id))
                return Api.NotFound(Relationships, id);
            Log(store, LogLevel.Information, $"Relationship {id} deleted.", ctx.CallerId());
            return Api.Ok();
        });
    }

    /// <summary>Both users and the type must exist, and a user is not related to themself.</summary>
    private static IResult? RelationshipProblem(Store store, JObject relationship)
    {
        var upper = (int?)relationship.Prop("UpperId");
        var lower = (int?)relationship.Prop("LowerId");
        var type = (int?)relationship.Prop("TypeId") ?? 0;
        foreach (var id in new[] { upper, lower })
            if (BaseDataOf(store, id) == null)
                return Api.NotFound("User", id ?? 0);
        if (store.Find(RelationshipTypes, type) == null)
            return Api.NotFound(RelationshipTypes, type);
        if (upper == lower)
            return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.PropertyName] = "LowerId" });
        return null;
    }

    private static void AddRelationshipData(Store store, JObject row)
    {
        row.Set("Type", store.Find(RelationshipTypes, (int?)row.Prop("TypeId") ?? 0));
        row.Set("UpperUser", BaseDataOf(store, (int?)row.Prop("UpperId")));
        row.Set("LowerUser", BaseDataOf(store, (int?)row.Prop("LowerId")));
    }

    private static JObject? BaseDataOf(Store store, int? userId)
    {
        lock (store.Lock)
            return (JObject?)store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == userId)?.Prop("BaseData")?.DeepClone();
    }

    // ---- catalogues: "base/<Name>" for every name no other module maps (literal routes win) ----

    private static void MapCatalogues(WebApplication app)
    {
        app.MapGet("/base/{name}", (string name, HttpContext ctx, Store store) =>
            store.Query("base/" + name, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list."));
        app.MapGet("/base/{name}/count", (string name, HttpContext ctx, Store store) =>
            store.Query("base/" + name, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));
        app.MapGet("/base/{name}/{id:int}", (string name, int id, Store store) =>
            store.Find("base/" + name, id) is { } row ? Api.Ok(row) : Api.NotFound("base/" + name, id));
    }

    // ---- event log: the "IncludeUserBaseData" filter asks for the acting user's base data ----

    private static void MapEventLog(WebApplication app)
    {
        app.MapGet("/" + EventLog, (HttpContext ctx, Store store) =>
        {
            var (query, includeUserData) = WithoutUserDataFilter(ctx.Request.Query);
            if (store.Query(EventLog, query) is not { } r)
                return Api.SyntaxError("The filter parameter is not a valid filter list.");
            if (includeUserData)
                r.Rows.ForEach(row => row.Set("UserData", BaseDataOf(store, (int?)row.Prop("OwnerId"))));
            return Api.Ok(r.Rows);
        });

        app.MapGet("/" + EventLog + "/count", (HttpContext ctx, Store store) =>
            store.Query(EventLog, WithoutUserDataFilter(ctx.Request.Query).Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));
    }

    private static (IQueryCollection Query, bool IncludeUserData) WithoutUserDataFilter(IQueryCollection query)
    {
        if (Rows.ParseFilters(query[QueryObject.FILTER_PARAM]) is not { } filters)
            return (query, false);
        var include = filters.Any(f => f.Property == IncludeUserBaseData && Rows.Equal(f.Value, new JValue(true)));
        var values = query.ToDictionary(x => x.Key, x => x.Value);
        values[QueryObject.FILTER_PARAM] = new StringValues(JsonConvert.SerializeObject(filters.Where(f => f.Property != IncludeUserBaseData), Api.JsonSettings));
        return (new QueryCollection(values), include);
    }

    // ---- http relay: outside addresses answered from files beside the stand-in ----

    private static void MapHttpRelay(WebApplication app)
    {
        app.MapGet("/http_relay", (string? url, Store store, IWebHostEnvironment environment) =>
        {
            var file = ((JArray?)store.Seed["HttpRelay"])?.OfType<JObject>()
                .FirstOrDefault(x => string.Equals((string?)x.Prop("Url"), url, StringComparison.OrdinalIgnoreCase))?.Prop("File")?.ToString();
            var path = file == null ? null
                : new[] { AppContext.BaseDirectory, environment.ContentRootPath }.Select(x => Path.Combine(x, file)).FirstOrDefault(File.Exists);
            return path == null ? Api.NotFound("HttpRelay", url ?? "") : Api.Ok(File.ReadAllText(path));
        });
    }
}
