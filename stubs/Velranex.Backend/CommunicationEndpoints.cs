/*
 * Serves the backend's notification template, notification sending, advanced query and video call
 * room paths over the shared Store, reading bodies with Api.ReadBody and answering through Api.Ok,
 * Api.Fail, Api.NotFound and Api.SyntaxError. Sending by user ids, by matched query or to external
 * contacts first creates one sent record through NewSent, then calls AddPart for each recipient;
 * AddPart builds each channel's text with Localized and then Compile, and Summary derives the
 * counts from the stored parts. Several helpers hold store.Lock while they read the live
 * collections, and they deep-clone rows before working on them outside the lock. The sent-list and
 * room-header queries apply their part or participant filters in memory. They then re-encode the
 * remaining filters through WithFilters for store.Query, which does the other filtering, the
 * sorting and the paging. Query trees are evaluated recursively by Evaluate over each user's
 * BaseData, using the stored query templates.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The Communication module's paths. Templates ("notification_template"): CRUD and count, writes
/// answered with their (always clean) validation. Sending ("notification/send/template[/external]",
/// "advanced_query/send_template_notification"): one sent notification with a part per recipient,
/// one record per channel, the manual parameter values put into the template text in the
/// recipient's language; e-mail and SMS succeed when the recipient has an address or number. Resend,
/// set seen, mark all as read; sent lists and parts with their counts and filters. Advanced
/// queries: the query templates ("query_template" rows) and a query tree evaluated over the users'
/// base data. Video call rooms ("video_call"): CRUD, participants up to the room's maximum, list
/// headers computed from the rooms, and join details whose room address is a data: page, as the
/// video service itself is outside this program (joining records a ParticipantJoined event).
/// </summary>
public static class CommunicationEndpoints
{
    private const string Templates = "notification_template";
    private const string Sent = "sent_notification";
    private const string Parts = "sent_notification_part";
    private const string QueryTemplates = "query_template";
    private const string Rooms = "video_call";

    private static readonly string[] TemplateFields = { "Name", "EmailTemplate", "SmsTemplate", "PushTemplate", "SupportedLanguages", "ManualParameters" };
    private static readonly string[] RoomFields = { "Name", "Description", "MaxParticipantCount", "Status", "StartTimestamp", "EndTimestamp", "Parameters" };
    private static readonly string[] PartFilters = { "RecipientId", "Email", "Phone" };
    private static readonly Regex Placeholder = new(@"\{\{\s*ManualParameters\.([^}\s]+)\s*\}\}", RegexOptions.Compiled);

    public static void MapEndpoints(WebApplication app)
    {
        MapTemplates(app);
        MapNotifications(app);
        MapAdvancedQueries(app);
        MapVideoCalls(app);
    }

    // ---- notification templates ----

    private static void MapTemplates(WebApplication app)
    {
        app.MapGet("/notification_template", (HttpContext ctx, Store store) =>
            store.Query(Templates, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : BadFilter());
        app.MapGet("/notification_template/count", (HttpContext ctx, Store store) =>
            store.Query(Templates, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : BadFilter());
        app.MapGet("/notification_template/{id:int}", (int id, Store store) =>
            store.Find(Templates, id) is { } row ? Api.Ok(row) : Api.NotFound("NotificationTemplate", id));
        app.MapPost("/notification_template", async (HttpContext ctx, Store store) =>
            await Api.ReadBody(ctx.Request) is { } body
                ? Api.Ok(Written(store.Create(Templates, Pick(body, TemplateFields), ctx.CallerId())))
                : Api.SyntaxError("A JSON object was expected."));
        app.MapPatch("/notification_template/{id:int}", async (int id, HttpContext ctx, Store store) =>
            await Api.ReadBody(ctx.Request) is not { } body ? Api.SyntaxError("A JSON object was expected.")
            : store.Patch(Templates, id, Pick(body, TemplateFields)) is { } row ? Api.Ok(Written(row)) : Api.NotFound("NotificationTemplate", id));
        app.MapDelete("/notification_template/{id:int}", (int id, Store store) =>
            store.Delete(Templates, id) ? Api.Ok() : Api.NotFound("NotificationTemplate", id));
    }

    /// <summary>The answer to a template write: the stored template and its validation.</summary>
    private static JObject Written(JObject template) => new()
    {
        ["ValidationResponse"] = new JObject { ["HasErrors"] = false },
        ["NotificationTemplate"] = template
    };

    // ---- sending, sent notifications and their parts ----

    private static void MapNotifications(WebApplication app)
    {
        app.MapPost("/notification/send/template", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var ids = (body.Prop("RecipientIds") as JArray)?.Select(x => (int)x).ToList() ?? new();
            if (ids.Count == 0)
                return Api.SyntaxError("RecipientIds must name at least one user.");
            return SendToUsers(ctx, store, body, ids, "User");
        });

        app.MapPost("/notification/send/template/external", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            if (store.Find(Templates, (int?)body.Prop("TemplateId") ?? 0) is not { } template)
                return Api.NotFound("NotificationTemplate", (int?)body.Prop("TemplateId") ?? 0);
            var contacts = (body.Prop("RecipientAddressData") as JArray)?.OfType<JObject>().ToList() ?? new();
            if (contacts.Count == 0)
                return Api.SyntaxError("RecipientAddressData must name at least one contact.");
            var language = (string?)body.Prop("PreferredLanguage") ?? "en";
            var parameters = body.Prop("ManualParameters") as JObject;
            var sent = NewSent(store, ctx.CallerId(), template, body, "External");
            foreach (var contact in contacts)
            {
                var email = NonEmpty(contact.Prop("RecipientEmailAddress"));
                var phone = NonEmpty(contact.Prop("RecipientPhoneNumber"));
                AddPart(store, ctx.CallerId(), sent, template, language, parameters, null, email, phone, email != null, phone != null, false);
            }
            return Api.Ok(Summary(store, sent));
        });

        app.MapPost("/notification/resend", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var ids = (body.Prop("NotificationIds") as JArray)?.Select(x => (int)x).ToList() ?? new();
            var filters = (body.Prop("ResendFilters") as JArray)?.Select(x => (string)x!).ToList() ?? new();
            var any = (string?)body.Prop("OperationType") == nameof(PredicateOperator.Or);
            var types = (body.Prop("NotificationTypes") as JArray)?.Select(x => (string)x!).ToList() ?? new();
            foreach (var id in ids)
            {
                if (store.Find(Sent, id) is not { } sent || (int?)sent.Prop("OwnerId") != ctx.CallerId())
                    return Api.NotFound("SentNotification", id);
                var tracked = (bool?)sent.Prop("TrackingRequired") == true;
                var picked = PartsOf(store, id).Where(p => filters.Count == 0
                    || (any ? filters.Any(f => Picks(p, f, tracked)) : filters.All(f => Picks(p, f, tracked)))).ToList();
                foreach (var part in picked)
                {
                    var copy = (JObject)part.DeepClone();
                    foreach (var channel in new[] { "Email", "Sms", "Push" })
                        if (types.Count > 0 && !types.Contains(channel))
                            copy.Remove(channel);
                    if (!new[] { "Email", "Sms", "Push" }.Any(c => copy.Prop(c) is JObject))
                        continue;
                    copy.Remove("EntryId");
                    copy.Set("Seen", false);
                    copy.Set("SeenAt", null);
                    copy.Set("Result", Outcome(new[] { "Email", "Sms", "Push" }.Select(c => copy.Prop(c)).OfType<JObject>().All(Succeeded)));
                    store.Create(Parts, copy, ctx.CallerId());
                }
            }
            return Api.Ok();
        });

        // The id is the sent notification's; the caller's parts of it are marked.
        app.MapPost("/notification/set_seen/{id:int}", (int id, HttpContext ctx, Store store, string? openType) =>
            MarkSeen(store, p => (int?)p.Prop("SentNotificationEntryId") == id && (int?)p.Prop("UserId") == ctx.CallerId(), openType) > 0
                ? Api.Ok() : Api.NotFound("SentNotificationPart", id));

        app.MapPost("/notification/mark_all_as_read/{userId:int}", (int userId, HttpContext ctx, Store store, string? openType) =>
        {
            if (userId != ctx.CallerId())
                return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicForbiddenError);
            MarkSeen(store, p => (int?)p.Prop("UserId") == userId, openType);
            return Api.Ok();
        });

        app.MapGet("/notification/notificationparts", (HttpContext ctx, Store store) =>
            store.Query(VisibleParts(store, ctx.CallerId()), ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : BadFilter());
        app.MapGet("/notification/notificationparts/count", (HttpContext ctx, Store store) =>
            store.Query(VisibleParts(store, ctx.CallerId()), ctx.Request.Query) is { } r ? Api.Ok(r.Count) : BadFilter());

        app.MapGet("/notification/sent", (HttpContext ctx, Store store) =>
            QuerySent(ctx, store) is { } r ? Api.Ok(r.Rows) : BadFilter());
        app.MapGet("/notification/sent/count", (HttpContext ctx, Store store) =>
            QuerySent(ctx, store) is { } r ? Api.Ok(r.Count) : BadFilter());
    }

    /// <summary>
    /// Sends the template of the body to the users: a part per user on the template's channels
    /// that the user's notification preferences allow (all of them with OverrideCommChannels).
    /// </summary>
    private static IResult SendToUsers(HttpContext ctx, Store store, JObject body, IEnumerable<int> userIds, string targetType)
    {
        var templateId = (int?)body.Prop("TemplateId") ?? 0;
        if (store.Find(Templates, templateId) is not { } template)
            return Api.NotFound("NotificationTemplate", templateId);
        var users = userIds.Distinct().Select(id => store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == id)).ToList();
        if (users.Any(u => u == null))
            return Api.NotFound("User", string.Join(",", userIds.Where(id => store.Users.All(u => (int?)u.Prop("EntryId") != id))));
        var overrideChannels = (bool?)body.Prop("OverrideCommChannels") == true;
        var parameters = body.Prop("ManualParameters") as JObject;
        var sent = NewSent(store, ctx.CallerId(), template, body, targetType);
        foreach (var user in users)
        {
            bool Wants(string channel) => overrideChannels || (bool?)user!.At("Preferences.NotificationPreferences." + channel) == true;
            var language = (string?)user!.At("Preferences.PreferredLanguage")
                           ?? (template.Prop("SupportedLanguages") as JArray)?.FirstOrDefault()?.ToString() ?? "en";
            AddPart(store, ctx.CallerId(), sent, template, language, parameters, (int)user.Prop("EntryId")!,
                NonEmpty(user.At("BaseData.Contact.Email")), NonEmpty(user.At("BaseData.Contact.Phone")), Wants("Email"), Wants("Sms"), Wants("Push"));
        }
        return Api.Ok(Summary(store, sent));
    }

    private static JObject NewSent(Store store, int callerId, JObject template, JObject body, string targetType)
        => store.Create(Sent, new JObject
        {
            ["SenderId"] = callerId,
            ["TemplateId"] = template.Prop("EntryId"),
            ["TrackingRequired"] = (bool?)body.Prop("TrackingRequired") == true,
            ["NotificationTargetType"] = targetType
        }, callerId);

    /// <summary>
    /// Adds one recipient's part: a record per channel the template has and the caller allows,
    /// compiled in the language; e-mail and SMS succeed only with an address or number.
    /// </summary>
    private static void AddPart(Store store, int callerId, JObject sent, JObject template, string language, JObject? parameters,
        int? userId, string? email, string? phone, bool sendEmail, bool sendSms, bool sendPush)
    {
        string Text(string path) => Compile(Localized(template.At(path), language), template, parameters, language);
        var part = new JObject
        {
            ["SentNotificationEntryId"] = sent.Prop("EntryId"),
            ["UserId"] = userId,
            ["IsExternal"] = userId == null,
            ["Seen"] = false,
            ["SeenAt"] = null,
            ["OpenType"] = "Web"
        };
        if (sendEmail && template.Prop("EmailTemplate") is JObject)
            part["Email"] = new JObject
            {
                ["Subject"] = Text("EmailTemplate.Subject"),
                ["RecipientEmailAddress"] = email,
                ["TextContent"] = Text("EmailTemplate.TextContent"),
                ["HtmlContent"] = Text("EmailTemplate.HtmlContent"),
                ["Result"] = Outcome(email != null)
            };
        if (sendSms && template.Prop("SmsTemplate") is JObject)
            part["Sms"] = new JObject { ["Text"] = Text("SmsTemplate.Text"), ["PhoneNumber"] = phone, ["Result"] = Outcome(phone != null) };
        if (sendPush && template.Prop("PushTemplate") is JObject)
            part["Push"] = new JObject
            {
                ["Title"] = Text("PushTemplate.Title"),
                ["Body"] = Text("PushTemplate.Body"),
                ["ImageUrl"] = Localized(template.At("PushTemplate.ImageUrl"), language),
                ["Type"] = template.At("PushTemplate.Type"),
                ["Parameters"] = template.At("PushTemplate.Parameters")?.DeepClone(),
                ["Result"] = Outcome(true)
            };
        var channels = new[] { "Email", "Sms", "Push" }.Select(c => part.Prop(c)).OfType<JObject>().ToList();
        part["Result"] = Outcome(channels.Count > 0 && channels.All(Succeeded));
        store.Create(Parts, part, callerId);
    }

    /// <summary>
    /// Puts the manual parameter values in place of {{ManualParameters.key}}; a drop-down value
    /// is shown as its option's text in the language. A missing value gives an empty text.
    /// </summary>
    private static string Compile(string text, JObject template, JObject? parameters, string language)
        => Placeholder.Replace(text, m =>
        {
            var key = m.Groups[1].Value;
            var value = parameters?.Prop(key);
            if (value == null || value.Type == JTokenType.Null)
                return string.Empty;
            var valueText = value is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) ?? "" : value.ToString(Formatting.None);
            var option = (template.At("ManualParameters." + key + ".Options") as JObject)?.Prop(valueText);
            return option != null ? Localized(option, language) : valueText;
        });

    /// <summary>The text of a LocalizedString in the language, else its first non-empty text.</summary>
    private static string Localized(JToken? text, string language)
    {
        if (text is not JObject texts)
            return text?.Type == JTokenType.String ? (string)text! : string.Empty;
        var own = (string?)texts.Prop(language);
        return !string.IsNullOrEmpty(own) ? own : texts.Properties().Select(p => (string?)p.Value).FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? string.Empty;
    }

    private static JToken Outcome(bool successful) => Api.ToJToken(successful
        ? new BackendResultResponse { Result = ApiResponseResult.Success, Type = ApiResultType.Success, IsSuccessful = true }
        : new BackendResultResponse
        {
            Result = ApiResponseResult.LogicError,
            Type = ApiResultType.Error,
            IsSuccessful = false,
            Parameters = new() { [ApiResultParameter.ErrorMessageKey] = "NoRecipientAddress" }
        });

    private static bool Succeeded(JObject record) => (bool?)record.At("Result.IsSuccessful") == true;

    private static string? NonEmpty(JToken? value) => value?.Type == JTokenType.String && !string.IsNullOrWhiteSpace((string?)value) ? (string)value! : null;

    private static List<JObject> PartsOf(Store store, int sentId)
    {
        lock (store.Lock)
            return store.Collection(Parts).Where(p => (int?)p.Prop("SentNotificationEntryId") == sentId).Select(p => (JObject)p.DeepClone()).ToList();
    }

    /// <summary>Whether a resend filter picks the part.</summary>
    private static bool Picks(JObject part, string filter, bool tracked) => filter switch
    {
        "NotRead" => (bool?)part.Prop("Seen") != true,
        "NotConfirmed" => tracked && (bool?)part.Prop("Seen") != true,
        "Failed" => new[] { "Email", "Sms", "Push" }.Select(c => part.Prop(c)).OfType<JObject>().Any(r => !Succeeded(r)),
        "NotDelivered" => !new[] { "Email", "Sms", "Push" }.Select(c => part.Prop(c)).OfType<JObject>().Any(Succeeded),
        _ => false
    };

    private static int MarkSeen(Store store, Func<JObject, bool> which, string? openType)
    {
        lock (store.Lock)
        {
            var parts = store.Collection(Parts).Where(which).ToList();
            foreach (var part in parts.Where(p => (bool?)p.Prop("Seen") != true))
            {
                part.Set("Seen", true);
                part.Set("SeenAt", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
                part.Set("OpenType", openType ?? "Web");
            }
            return parts.Count;
        }
    }

    /// <summary>The caller's own parts, and the parts of the notifications the caller sent.</summary>
    private static List<JObject> VisibleParts(Store store, int callerId)
    {
        lock (store.Lock)
        {
            var own = store.Collection(Sent).Where(s => (int?)s.Prop("OwnerId") == callerId).Select(s => (int?)s.Prop("EntryId")).ToHashSet();
            return store.Collection(Parts)
                .Where(p => (int?)p.Prop("UserId") == callerId || own.Contains((int?)p.Prop("SentNotificationEntryId")))
                .ToList();
        }
    }

    /// <summary>A sent notification with the counts its parts give.</summary>
    private static JObject Summary(Store store, JObject sent)
    {
        var parts = PartsOf(store, (int)sent.Prop("EntryId")!);
        var row = (JObject)sent.DeepClone();
        row["SentCount"] = parts.Count;
        row["SentSuccessful"] = parts.Count(p => Succeeded(p));
        row["SentUnsuccessful"] = parts.Count(p => !Succeeded(p));
        row["Seen"] = parts.Count(p => (bool?)p.Prop("Seen") == true);
        row["Unseen"] = parts.Count(p => (bool?)p.Prop("Seen") != true);
        return row;
    }

    /// <summary>
    /// The caller's sent notifications; RecipientId, Email and Phone filter on their parts (the
    /// last two as "contains"), the other filters, the sorting and the paging on the notifications.
    /// </summary>
    private static (List<JObject> Rows, long Count)? QuerySent(HttpContext ctx, Store store)
    {
        if (Rows.ParseFilters(ctx.Request.Query[QueryObject.FILTER_PARAM]) is not { } filters)
            return null;
        var byPart = filters.Where(f => PartFilters.Contains(f.Property, StringComparer.OrdinalIgnoreCase)).ToList();
        List<JObject> sent;
        lock (store.Lock)
            sent = store.Collection(Sent).Where(s => (int?)s.Prop("OwnerId") == ctx.CallerId()).Select(s => (JObject)s.DeepClone()).ToList();
        var rows = sent.Select(s => Summary(store, s))
            .Where(s => byPart.All(f => PartsOf(store, (int)s.Prop("EntryId")!).Any(p => f.Property.ToLowerInvariant() switch
            {
                "recipientid" => Rows.Matches(p.Prop("UserId"), f.Type, f.Value),
                "email" => Rows.Matches(p.At("Email.RecipientEmailAddress"), FilterType.Contains, f.Value),
                _ => Rows.Matches(p.At("Sms.PhoneNumber"), FilterType.Contains, f.Value)
            })));
        return store.Query(rows, WithFilters(ctx.Request.Query, filters.Except(byPart)));
    }

    private static IQueryCollection WithFilters(IQueryCollection query, IEnumerable<QueryFilter> filters)
    {
        var values = query.ToDictionary(x => x.Key, x => x.Value);
        values[QueryObject.FILTER_PARAM] = JsonConvert.SerializeObject(filters, Api.JsonSettings);
        return new QueryCollection(values);
    }

    private static IResult BadFilter() => Api.SyntaxError("The filter parameter is not a valid filter list.");

    private static JObject Pick(JObject body, IEnumerable<string> fields)
    {
        var row = new JObject();
        foreach (var field in fields)
            if (body.Prop(field) is { } value)
                row[field] = value.DeepClone();
        return row;
    }

    // ---- advanced queries: templates, matched users, bulk send ----

    private static void MapAdvancedQueries(WebApplication app)
    {
        app.MapGet("/advanced_query/template", (HttpContext ctx, Store store) =>
            store.Query(QueryTemplates, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : BadFilter());

        app.MapPost("/advanced_query/user_base_data", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            return store.Query(Matched(store, body.Prop("Query")), ctx.Request.Query) is { } r
                ? Api.Ok(r.Rows.Select(x => x.To<UserBaseDataResponse>()).ToList())
                : BadFilter();
        });

        app.MapPost("/advanced_query/user_base_data/count", async (HttpContext ctx, Store store) =>
            await Api.ReadBody(ctx.Request) is { } body ? Api.Ok(Matched(store, body.Prop("Query")).Count) : Api.SyntaxError("A JSON object was expected."));

        app.MapPost("/advanced_query/send_template_notification", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var column = ((string?)(body.Prop("UserIdColumnSelector") as JArray)?.FirstOrDefault())?.Split('.').Last() ?? "EntryId";
            var omit = (body.Prop("OmitUsers") as JArray)?.Select(x => (int)x).ToHashSet() ?? new();
            var ids = Matched(store, body.Prop("TargetQuery")).Select(u => (int?)u.At(column)).OfType<int>().Where(id => !omit.Contains(id)).ToList();
            if (ids.Count == 0)
                return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError, new() { [ApiResultParameter.ErrorMessageKey] = "NoRecipient" });
            return SendToUsers(ctx, store, body, ids, "Bulk");
        });
    }

    /// <summary>The users' base data rows the query tree matches.</summary>
    private static List<JObject> Matched(Store store, JToken? query)
    {
        List<JObject> templates;
        lock (store.Lock)
            templates = store.Collection(QueryTemplates).Select(t => (JObject)t.DeepClone()).ToList();
        return store.Users.Select(u => u.Prop("BaseData")).OfType<JObject>().Where(u => Evaluate(query, u, templates)).ToList();
    }

    /// <summary>
    /// An operation joins its elements with And, Or or Not; a condition applies its template's
    /// comparison to the template's property; a missing query or "NoFilterDto" matches everyone.
    /// </summary>
    private static bool Evaluate(JToken? element, JObject user, List<JObject> templates)
    {
        if (element is not JObject node)
            return true;
        switch ((string?)node.Prop("Type"))
        {
            case "OperationDto":
                var elements = (node.Prop("Elements") as JArray)?.ToList() ?? new();
                return (string?)node.Prop("OperationType") switch
                {
                    "Or" => elements.Any(e => Evaluate(e, user, templates)),
                    "Not" => !elements.Any(e => Evaluate(e, user, templates)),
                    _ => elements.All(e => Evaluate(e, user, templates))
                };
            case "ConditionDto":
                var template = templates.FirstOrDefault(t => (string?)t.Prop("Identifier") == (string?)node.Prop("Identifier"));
                if (template == null)
                    return false;
                var path = (string?)template.Prop("PropertyString") ?? "";
                var values = (node.Prop("Parameters") as JArray)?.ToList() ?? new();
                var first = values.FirstOrDefault();
                var value = user.At(path);
                bool Has(JToken? t) => t != null && t.Type != JTokenType.Null;
                return (string?)template.Prop("ConditionType") switch
                {
                    "Equal" => Rows.Equal(value, first),
                    "NotEqual" => !Rows.Equal(value, first),
                    "Contains" => Rows.Matches(value, FilterType.Contains, first),
                    "Greater" => Has(value) && Has(first) && Rows.Compare(value, first) > 0,
                    "Lower" => Has(value) && Has(first) && Rows.Compare(value, first) < 0,
                    "Between" => Has(value) && values.Count > 1 && Rows.Compare(value, values[0]) >= 0 && Rows.Compare(value, values[1]) <= 0,
                    "Exists" => Has(first) ? Has(user.At(path + "." + first)) : Has(value),
                    _ => false
                };
            default:
                return true;
        }
    }

    // ---- video call rooms ----

    private static void MapVideoCalls(WebApplication app)
    {
        app.MapGet("/video_call/header", (HttpContext ctx, Store store) =>
            QueryHeaders(ctx, store) is { } r ? Api.Ok(r.Rows) : BadFilter());
        app.MapGet("/video_call/count", (HttpContext ctx, Store store) =>
            QueryHeaders(ctx, store) is { } r ? Api.Ok(r.Count) : BadFilter());

        app.MapGet("/video_call/{id:int}", (int id, Store store, bool? includeUserBaseData) =>
        {
            if (store.Find(Rooms, id) is not { } room)
                return Api.NotFound("VideoCallRoom", id);
            if (includeUserBaseData == true)
                foreach (var participant in (room.Prop("Participants") as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                    participant["UserData"] = store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == (int?)participant.Prop("UserId"))?.Prop("BaseData")?.DeepClone();
            return Api.Ok(room);
        });

        // The creator joins the room as its host.
        app.MapPost("/video_call", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var room = Pick(body, RoomFields);
            room["Events"] = new JArray();
            room["Participants"] = new JArray();
            var created = store.Create(Rooms, room, ctx.CallerId());
            var id = (int)created.Prop("EntryId")!;
            var participants = (body.Prop("Participants") as JArray)?.OfType<JObject>().Select(p => ((int)p.Prop("UserId")!, (string?)p.Prop("ParticipantType") ?? "User")).ToList() ?? new();
            if (participants.All(p => p.Item1 != ctx.CallerId()))
                participants.Insert(0, (ctx.CallerId(), "Host"));
            lock (store.Lock)
            {
                var stored = store.Collection(Rooms).First(r => (int?)r.Prop("EntryId") == id);
                foreach (var (userId, type) in participants)
                    ((JArray)stored["Participants"]!).Add(Participant(id, userId, type, ctx.CallerId()));
                return Api.Ok(stored.DeepClone());
            }
        });

        app.MapPatch("/video_call/{id:int}", async (int id, HttpContext ctx, Store store) =>
            await Api.ReadBody(ctx.Request) is not { } body ? Api.SyntaxError("A JSON object was expected.")
            : store.Patch(Rooms, id, Pick(body, RoomFields)) is { } row ? Api.Ok(row) : Api.NotFound("VideoCallRoom", id));

        app.MapDelete("/video_call/{id:int}", (int id, Store store) => store.Delete(Rooms, id) ? Api.Ok() : Api.NotFound("VideoCallRoom", id));

        app.MapPost("/video_call/participant", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var roomId = (int?)body.Prop("VideoCallRoomId") ?? 0;
            var userId = (int?)body.Prop("UserId") ?? 0;
            lock (store.Lock)
            {
                if (store.Collection(Rooms).FirstOrDefault(r => (int?)r.Prop("EntryId") == roomId) is not { } room)
                    return Api.NotFound("VideoCallRoom", roomId);
                if (store.Users.All(u => (int?)u.Prop("EntryId") != userId))
                    return Api.NotFound("User", userId);
                var participants = (JArray)room["Participants"]!;
                if (participants.Any(p => (int?)p["UserId"] == userId))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict);
                if (participants.Count >= ((int?)room.Prop("MaxParticipantCount") ?? 0))
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.Error, new() { [ApiResultParameter.ErrorMessageKey] = "TooManyParticipant" });
                participants.Add(Participant(roomId, userId, (string?)body.Prop("ParticipantType") ?? "User", ctx.CallerId()));
            }
            return Api.Ok();
        });

        app.MapDelete("/video_call/participant", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var roomId = (int?)body.Prop("RoomId") ?? 0;
            var userId = (int?)body.Prop("ParticipantUserId") ?? 0;
            lock (store.Lock)
            {
                var participant = store.Collection(Rooms).FirstOrDefault(r => (int?)r.Prop("EntryId") == roomId)?["Participants"]?
                    .FirstOrDefault(p => (int?)p["UserId"] == userId);
                if (participant == null)
                    return Api.NotFound("VideoCallParticipant", userId);
                participant.Remove();
            }
            return Api.Ok();
        });

        // Empties the room: every participant is removed.
        app.MapPost("/video_call/clear/{id:int}", (int id, Store store) =>
            store.Patch(Rooms, id, new JObject { ["Participants"] = new JArray() }) != null ? Api.Ok() : Api.NotFound("VideoCallRoom", id));

        app.MapGet("/video_call/join_details/{id:int}", (int id, HttpContext ctx, Store store) =>
        {
            JObject? participant;
            string name;
            lock (store.Lock)
            {
                if (store.Live(Rooms, id) is not { } room)
                    return Api.NotFound("VideoCallRoom", id);
                participant = room["Participants"]?.OfType<JObject>().FirstOrDefault(p => (int?)p["UserId"] == ctx.CallerId());
                if (participant == null)
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicForbiddenError);
                ((JArray)room["Events"]!).Add(new JObject
                {
                    ["EventType"] = "ParticipantJoined",
                    ["Timestamp"] = DateTime.Now.ToString("s", CultureInfo.InvariantCulture),
                    ["ParticipantId"] = ctx.CallerId(),
                    ["MeetingId"] = $"room-{id}"
                });
                name = Localized(room.Prop("Name"), "en");
            }
            var displayName = (string?)ctx.Caller().At("BaseData.PersonName") ?? (string?)ctx.Caller().Prop("Username") ?? "";
            return Api.Ok(new JObject
            {
                ["RoomUrl"] = RoomPage(name, displayName),
                ["ParticipantType"] = participant.Prop("ParticipantType"),
                ["UserId"] = ctx.CallerId(),
                ["DisplayName"] = displayName,
                ["AudioOffWhenJoin"] = false,
                ["MinimalUi"] = true,
                ["VideoOffWhenJoin"] = true,
                ["ChatEnabled"] = true,
                ["ParticipantListEnabled"] = true,
                ["LeaveButtonEnabled"] = true,
                ["FloatingSelfViewEnabled"] = true,
                ["LowDataEnabled"] = true,
                ["AllowScreenshare"] = true,
                ["BackgroundTransparent"] = false,
                ["SubgridLabelsEnabled"] = false,
                ["AllowCameraAccess"] = true
            });
        });
    }

    private static JObject Participant(int roomId, int userId, string type, int ownerId) => new()
    {
        ["EntryId"] = userId,
        ["OwnerId"] = ownerId,
        ["CreatedAt"] = DateTimeOffset.UtcNow.ToString("o"),
        ["VideoCallRoomId"] = roomId,
        ["UserId"] = userId,
        ["ParticipantType"] = type
    };

    /// <summary>
    /// The page the call's frame shows: a data: page naming the room and the caller. The client
    /// appends its embed options as a query, which lands inside the page's closing comment.
    /// </summary>
    private static string RoomPage(string roomName, string displayName)
    {
        static string Html(string s) => System.Net.WebUtility.HtmlEncode(s);
        var page = "<!doctype html><meta charset=\"utf-8\"><body style=\"margin:0;height:100vh;display:flex;align-items:center;justify-content:center;"
                   + "font-family:sans-serif;background:#263238;color:#fff\"><div style=\"text-align:center\">"
                   + $"<h2>{Html(roomName)}</h2><p>{Html(displayName)}</p><p>Video call stand-in: the video service is outside this program.</p></div></body><!--";
        return "data:text/html;charset=utf-8," + Uri.EscapeDataString(page);
    }

    /// <summary>
    /// The room headers: status from the time window, CanConnect for a participant inside it,
    /// the participant count. ParticipantIds filters on the room's participants.
    /// </summary>
    private static (List<JObject> Rows, long Count)? QueryHeaders(HttpContext ctx, Store store)
    {
        if (Rows.ParseFilters(ctx.Request.Query[QueryObject.FILTER_PARAM]) is not { } filters)
            return null;
        var byParticipant = filters.Where(f => string.Equals(f.Property, "ParticipantIds", StringComparison.OrdinalIgnoreCase)).ToList();
        var now = DateTimeOffset.Now;
        List<JObject> headers;
        lock (store.Lock)
            headers = store.Collection(Rooms).Select(room =>
            {
                var ids = room["Participants"]?.Select(p => (int?)p["UserId"]).ToList() ?? new();
                var start = Time(room.Prop("StartTimestamp"));
                var end = Time(room.Prop("EndTimestamp"));
                var running = start <= now && now <= end;
                return new JObject
                {
                    ["EntryId"] = room.Prop("EntryId"),
                    ["OwnerId"] = room.Prop("OwnerId"),
                    ["CreatedAt"] = room.Prop("CreatedAt"),
                    ["Name"] = room.Prop("Name")?.DeepClone(),
                    ["Description"] = room.Prop("Description")?.DeepClone(),
                    ["Status"] = now < start ? "Scheduled" : now > end ? "Finished" : "InProgress",
                    ["CanConnect"] = running && ids.Contains(ctx.CallerId()),
                    ["UserCount"] = ids.Count,
                    ["CurrentyInCallCount"] = 0,
                    ["MaxParticipantCount"] = room.Prop("MaxParticipantCount"),
                    ["StartTimestamp"] = room.Prop("StartTimestamp"),
                    ["EndTimestamp"] = room.Prop("EndTimestamp"),
                    ["ParticipantIds"] = new JArray(ids)
                };
            }).ToList();
        var rows = headers.Where(h => byParticipant.All(f =>
            (f.Value is JArray list ? list : new JArray(f.Value)).Any(v => ((JArray)h["ParticipantIds"]!).Any(id => Rows.Equal(id, v)))));
        return store.Query(rows, WithFilters(ctx.Request.Query, filters.Except(byParticipant)));
    }

    /// <summary>A stored time; one without an offset is local time.</summary>
    private static DateTimeOffset Time(JToken? value)
        => DateTimeOffset.TryParse((string?)value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var time) ? time : DateTimeOffset.MinValue;
}
