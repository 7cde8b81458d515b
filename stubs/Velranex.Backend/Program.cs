// Velranex.Backend — a small in-memory stand-in for the product's own REST backend, which is not
// in the repository. It serves the paths the client's services call, in the wire format the
// client fixes (Velranex.Core ApiClientServiceV2, QueryObject): Newtonsoft JSON with enum names,
// every answer wrapped in BackendResultResponse<T>. State lives in memory only and starts from
// seed.json beside this file (users with plain passwords, their UI scopes and settings, the
// default profile picture, collection rows). Generic list/count/get/create/patch/delete paths are
// mapped with one line each: app.MapCollection("<path>") (Store.cs).
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Velranex.Backend;
using Velranex.Core.Dtos.Authentication;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.UI;
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.UI;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5080");

var seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
if (!File.Exists(seedPath))
    seedPath = Path.Combine(builder.Environment.ContentRootPath, "seed.json");
builder.Services.AddSingleton(_ => Store.Load(seedPath));
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
app.UseCors();

// Sign-in and the password changes a signed-out user makes need no token.
string[] anonymousPaths = { "/auth/login", "/user/change_password", "/user/request_password_change", "/user/change_password_with_token", "/registration", "/registration/fields" };

// Every other path needs "Authorization: Bearer <token>"; otherwise 401, no body.
app.Use(async (ctx, next) =>
{
    if (HttpMethods.IsOptions(ctx.Request.Method) || anonymousPaths.Any(p => ctx.Request.Path.Equals(p, StringComparison.OrdinalIgnoreCase)))
    {
        await next();
        return;
    }
    var store = ctx.RequestServices.GetRequiredService<Store>();
    var header = ctx.Request.Headers.Authorization.ToString();
    var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : "";
    JObject? user = null;
    lock (store.Lock)
        if (store.Tokens.TryGetValue(token, out var issued) && issued.ValidBy > DateTimeOffset.UtcNow)
            user = store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == issued.UserId);
    if (user == null)
    {
        ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }
    ctx.Items["user"] = user;
    await next();
});

// ---- auth ----
app.MapPost("/auth/login", async (HttpContext ctx, Store store) =>
{
    if (await Api.ReadBody(ctx.Request) is not { } body)
        return Api.SyntaxError("A JSON object was expected.");
    var username = (string?)body.Prop("Username") ?? "";
    var password = (string?)body.Prop("Password") ?? "";
    var user = store.Users.FirstOrDefault(u => string.Equals((string?)u.Prop("Username"), username.Trim(), StringComparison.OrdinalIgnoreCase));
    if (user == null || (string?)user.Prop("Password") != password)
        return Api.Fail(ApiResponseResult.LogicError, ApiResultType.InvalidLogin);
    if ((bool?)user.Prop("Disabled") == true)
        return Api.Fail(ApiResponseResult.LogicError, ApiResultType.Error, new() { [ApiResultParameter.ErrorMessageKey] = "UserDisabled" });

    var now = DateTimeOffset.UtcNow;
    var response = new LoginTokenResponse
    {
        Value = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
        IssuedAt = now,
        ValidBy = now.AddHours(8),
        MaxValidity = TimeSpan.FromHours(8)
    };
    lock (store.Lock)
        store.Tokens[response.Value] = ((int)user.Prop("EntryId")!, response.ValidBy);
    return Api.Ok(response);
});

// ---- UI settings: the caller's scopes (seed Users[].Scopes) and the settings set each names ----
JArray Scopes(HttpContext ctx) => (JArray?)ctx.Caller().Prop("Scopes") ?? new JArray();

app.MapGet("/ui_settings/scope_types", (HttpContext ctx) =>
    Api.Ok(Scopes(ctx).Select(s => s.To<ScopeSummaryResponse>().ScopeType).Distinct().ToList()));

app.MapGet("/ui_settings/scopes", (HttpContext ctx) =>
    Api.Ok(Scopes(ctx).Select(s => s.To<ScopeSummaryResponse>()).ToList()));

app.MapGet("/ui_settings", (HttpContext ctx, Store store, string? scopeType, string? scopeId) =>
{
    // The client asks for "Client" when the user's only scope type is NotSelected, so an
    // unmatched request falls back to the user's NotSelected scope, then to the first one.
    var scopes = Scopes(ctx).Cast<JObject>().ToList();
    var scope = scopes.FirstOrDefault(s => string.Equals((string?)s.Prop("ScopeType"), scopeType, StringComparison.OrdinalIgnoreCase)
                                           && (string?)s.Prop("ScopeId") is var id && (string.IsNullOrEmpty(id) ? string.IsNullOrEmpty(scopeId) : id == scopeId))
                ?? scopes.FirstOrDefault(s => (string?)s.Prop("ScopeType") == nameof(UIScopeType.NotSelected))
                ?? scopes.FirstOrDefault();
    if (scope == null)
        return Api.NotFound("UiSettings", $"{scopeType}/{scopeId}");
    var settings = (JObject?)((JObject?)store.Seed["UiSettings"])?.Prop((string?)scope.Prop("UiSettings") ?? "") ?? new JObject();
    var summary = scope.To<ScopeSummaryResponse>();
    return Api.Ok(new UiSettingsResponse
    {
        Scope = summary.ScopeType,
        ScopeId = summary.ScopeId,
        AvailableScopes = scopes.Select(s => s.To<ScopeSummaryResponse>().ScopeType).Distinct().ToList(),
        RoleIds = ((JObject?)ctx.Caller().At("BaseData.Roles"))?.Properties().Select(p => p.Name).ToList() ?? new(),
        ModuleSettings = settings.Properties().ToDictionary(p => p.Name, p => p.Value.DeepClone())
    });
});

// ---- user ----
app.MapGet("/user/profile", (HttpContext ctx) =>
    Api.Ok(ctx.Caller().Prop("Profile")?.To<UserProfileResponse>() ?? new UserProfileResponse { EntryId = ctx.CallerId() }));

app.MapGet("/user/own", (HttpContext ctx) =>
{
    var user = ctx.Caller();
    return Api.Ok(new UserResponse
    {
        EntryId = ctx.CallerId(),
        Username = (string)user.Prop("Username")!,
        Roles = ((JObject?)user.At("BaseData.Roles"))?.Properties().Select(p => p.Name).ToList() ?? new()
    });
});

IEnumerable<JObject> BaseData(Store store) => store.Users.Select(u => u.Prop("BaseData")).OfType<JObject>();

app.MapGet("/user/base_data", (HttpContext ctx, Store store) =>
    store.Query(BaseData(store), ctx.Request.Query) is { } r ? Api.Ok(r.Rows.Select(x => x.To<UserBaseDataResponse>()).ToList()) : Api.SyntaxError("The filter parameter is not a valid filter list."));

app.MapGet("/user/base_data/count", (HttpContext ctx, Store store) =>
    store.Query(BaseData(store), ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));

// ---- passwords: change with the old one, or with a reset token from a requested link ----
JObject? UserByName(Store store, string? username) => store.Users.FirstOrDefault(u => string.Equals((string?)u.Prop("Username"), username?.Trim(), StringComparison.OrdinalIgnoreCase));

app.MapPost("/user/change_password", async (HttpContext ctx, Store store) =>
{
    if ((await Api.ReadBody(ctx.Request))?.To<PasswordChangeRequest>() is not { } request)
        return Api.SyntaxError("A JSON object was expected.");
    lock (store.Lock)
    {
        var user = UserByName(store, request.Username);
        if (user == null || (string?)user.Prop("Password") != request.OldPassword)
            return Api.Fail(ApiResponseResult.LogicError, ApiResultType.InvalidLogin);
        user.Set("Password", request.NewPassword);
    }
    return Api.Ok();
});

// No mail goes out from the stand-in: the reset link is written to its log.
app.MapPost("/user/request_password_change", async (HttpContext ctx, Store store, ILogger<Store> log) =>
{
    if (await Api.ReadBody(ctx.Request) is not { } body)
        return Api.SyntaxError("A JSON object was expected.");
    var user = UserByName(store, (string?)body.Prop("Username"));
    if (user == null)
        return Api.NotFound("User", (string?)body.Prop("Username") ?? "");
    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    lock (store.Lock)
        store.ResetTokens[token] = (int)user.Prop("EntryId")!;
    var returnUrl = ((string?)body.Prop("ReturnUrl") ?? "").Split('?')[0];
    log.LogInformation("Password reset link for {User}: {Link}", (string?)user.Prop("Username"), $"{returnUrl}?ResetToken={token}");
    return Api.Ok();
});

app.MapPost("/user/change_password_with_token", async (HttpContext ctx, Store store) =>
{
    if (await Api.ReadBody(ctx.Request) is not { } body)
        return Api.SyntaxError("A JSON object was expected.");
    lock (store.Lock)
    {
        if (!store.ResetTokens.Remove((string?)body.Prop("Token") ?? "", out var userId))
            return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError);
        store.Users.First(u => (int?)u.Prop("EntryId") == userId).Set("Password", (string?)body.Prop("NewPassword"));
    }
    return Api.Ok();
});

app.MapGet("/user/base_data/{id:int}", (int id, Store store) =>
    store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == id)?.Prop("BaseData") is { } data
        ? Api.Ok(data.To<UserBaseDataResponse>())
        : Api.NotFound("User", id));

app.MapGet("/user/preferences", (HttpContext ctx, Store store) =>
{
    lock (store.Lock)
        return Api.Ok(ctx.Caller().Prop("Preferences")?.To<UserPreferencesResponse>() ?? new UserPreferencesResponse { EntryId = ctx.CallerId() });
});

app.MapPatch("/user/preferences/language", async (HttpContext ctx, Store store) =>
{
    if ((await Api.ReadBody(ctx.Request))?.To<SingleStringDto>() is not { } dto)
        return Api.SyntaxError("A JSON object {String} was expected.");
    lock (store.Lock)
    {
        var user = ctx.Caller();
        if (user.Prop("Preferences") is not JObject preferences)
            user.Set("Preferences", preferences = new JObject { ["EntryId"] = ctx.CallerId() });
        preferences.Set("PreferredLanguage", dto.String);
    }
    return Api.Ok();
});

// ---- attachments: raw bytes with their content type, not an envelope ----
IResult RawFile(JToken? file) => file is JObject f && (string?)f.Prop("Content") is { } base64
    ? Results.Bytes(Convert.FromBase64String(base64), (string?)f.Prop("ContentType") ?? "application/octet-stream")
    : Results.NotFound();

app.MapGet("/attachment/default_profile_picture", (Store store) => RawFile(store.Seed["DefaultProfilePicture"]));
app.MapGet("/attachment/{id:int}", (int id, Store store) => RawFile(store.Find("attachment", id)));

// ---- modules: each module's endpoints are a static class in a file of its own, with a
// public static void MapEndpoints(WebApplication app) ----
foreach (var map in typeof(Store).Assembly.GetTypes()
             .Select(x => x.GetMethod("MapEndpoints", new[] { typeof(WebApplication) }))
             .Where(x => x is { IsStatic: true }))
    map!.Invoke(null, new object[] { app });

app.Run();

public partial class Program;
