using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.Attachment;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;

namespace Velranex.Backend;

/// <summary>
/// The profile page's paths: a user's profile (read and update, the own one or another user's),
/// notification preferences, username changes, the user list by filter, and profile pictures as
/// rows {EntryId, ContentType, Content (base64), Type, OwnerId} of the "attachment" collection,
/// which Program.cs serves back as raw bytes. A profile update also refreshes the user's base
/// data (name and contact), which the lists show.
/// </summary>
public static class ProfileEndpoints
{
    private const string Attachments = "attachment";
    private static readonly string[] Fixed = { "EntryId", "OwnerId", "CreatedAt" };

    public static void MapEndpoints(WebApplication app)
    {
        app.MapGet("/user", (HttpContext ctx, Store store) =>
        {
            List<JObject> users;
            lock (store.Lock)
                users = store.Users.Select(u => new JObject
                {
                    ["EntryId"] = u.Prop("EntryId")?.DeepClone(),
                    ["Username"] = u.Prop("Username")?.DeepClone(),
                    ["Roles"] = new JArray(((JObject?)u.At("BaseData.Roles"))?.Properties().Select(p => p.Name) ?? Enumerable.Empty<string>())
                }).ToList();
            return store.Query(users, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list.");
        });

        app.MapGet("/user/profile/{id:int}", (int id, Store store) =>
        {
            lock (store.Lock)
                return UserById(store, id) is { } user
                    ? Api.Ok(user.Prop("Profile")?.To<UserProfileResponse>() ?? new UserProfileResponse { EntryId = id })
                    : Api.NotFound("User", id);
        });

        // The body holds the profile parts to replace (all of them, or only the changed ones).
        app.MapPatch("/user/profile/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            lock (store.Lock)
            {
                if (UserById(store, id) is not { } user)
                    return Api.NotFound("User", id);
                if (user.Prop("Profile") is not JObject profile)
                    user.Set("Profile", profile = new JObject { ["EntryId"] = id, ["OwnerId"] = id });
                foreach (var (name, value) in body)
                    if (!Fixed.Contains(name, StringComparer.OrdinalIgnoreCase))
                        profile.Set(name, value?.DeepClone());
                RefreshBaseData(user, profile);
            }
            return Api.Ok();
        });

        app.MapPatch("/user/preferences/{id:int}/notification", async (int id, HttpContext ctx, Store store) =>
        {
            if ((await Api.ReadBody(ctx.Request))?.To<NotificationSettings>() is not { } settings)
                return Api.SyntaxError("A JSON object {Sms, Email, Push} was expected.");
            lock (store.Lock)
            {
                if (UserById(store, id) is not { } user)
                    return Api.NotFound("User", id);
                if (user.Prop("Preferences") is not JObject preferences)
                    user.Set("Preferences", preferences = new JObject { ["EntryId"] = id, ["OwnerId"] = id });
                preferences.Set("NotificationPreferences", Api.ToJToken(settings));
            }
            return Api.Ok();
        });

        // A username must be new: one that another user has gives a conflict.
        app.MapPatch("/user/username/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if ((await Api.ReadBody(ctx.Request))?.To<SingleStringDto>() is not { } dto || string.IsNullOrWhiteSpace(dto.String))
                return Api.SyntaxError("A JSON object {String} with the new username was expected.");
            var username = dto.String.Trim();
            lock (store.Lock)
            {
                if (UserById(store, id) is not { } user)
                    return Api.NotFound("User", id);
                if (store.Users.Any(u => u != user && string.Equals((string?)u.Prop("Username"), username, StringComparison.OrdinalIgnoreCase)))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.EntityType] = "User" });
                user.Set("Username", username);
                if (user.Prop("BaseData") is JObject baseData)
                    baseData.Set("Username", username);
            }
            return Api.Ok();
        });

        // Multipart: the file (with its content type), "Type" and "OwnerId".
        app.MapPost("/" + Attachments, async (HttpContext ctx, Store store) =>
        {
            if (!ctx.Request.HasFormContentType || (await ctx.Request.ReadFormAsync()) is not { } form || form.Files.Count == 0)
                return Api.SyntaxError("A multipart form with a file was expected.");
            var file = form.Files[0];
            using var content = new MemoryStream();
            await file.CopyToAsync(content);
            var ownerId = int.TryParse(form["OwnerId"], out var owner) ? owner : ctx.CallerId();
            var row = store.Create(Attachments, new JObject
            {
                ["ContentType"] = file.ContentType,
                ["Content"] = Convert.ToBase64String(content.ToArray()),
                ["Type"] = (string?)form["Type"]
            }, ownerId);
            return Api.Ok(new AttachmentUploadResultResponse { EntryId = (int)row.Prop("EntryId")! });
        });

        app.MapDelete("/" + Attachments + "/{id:int}", (int id, Store store) =>
            store.Delete(Attachments, id) ? Api.Ok() : Api.NotFound(Attachments, id));
    }

    private static JObject? UserById(Store store, int id) => store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == id);

    /// <summary>The base data's name and contact follow the personal profile.</summary>
    private static void RefreshBaseData(JObject user, JObject profile)
    {
        if (user.Prop("BaseData") is not JObject baseData || profile.Prop("PersonalProfile") is not JObject personal)
            return;
        baseData.Set("PersonName", personal.Prop("Name")?.DeepClone());
        if (personal.Prop("PersonalContact") is JObject contact)
        {
            if (baseData.Prop("Contact") is not JObject baseContact)
                baseData.Set("Contact", baseContact = new JObject());
            baseContact.Set("Email", contact.Prop("Email")?.DeepClone());
            baseContact.Set("Phone", contact.Prop("Phone")?.DeepClone());
        }
    }
}
