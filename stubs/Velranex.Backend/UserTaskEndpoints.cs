using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The UserTask module's "user_task" paths: list and count with the QueryObject filters (the
/// mergeQueries parameter is accepted; all tasks sit in one list here), create, patch, delete,
/// completing manual tasks (one or several), reopening, and the remark. Rows go out with the
/// assignee's (User) and the subject's (Subject) base data.
/// </summary>
public static class UserTaskEndpoints
{
    private const string Path = "user_task";

    /// <summary>The fields a client may write; the status changes only by completing and reopening.</summary>
    private static readonly string[] Writable = { "Title", "Description", "Type", "Priority", "UserId", "SubjectId", "StartTime", "Deadline", "HardDeadline" };

    public static void MapEndpoints(WebApplication app)
    {
        app.MapGet("/user_task", (HttpContext ctx, Store store) =>
            store.Query(Path, ctx.Request.Query) is { } r ? Api.Ok(r.Rows.Select(x => WithUsers(store, x)).ToList()) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapGet("/user_task/count", (HttpContext ctx, Store store) =>
            store.Query(Path, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapPost("/user_task", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var row = Pick(body);
            if (Refuse(store, row, true) is { } refused)
                return refused;
            row.Set("Status", "Open");
            row.Set("Remark", null);
            return Api.Ok(WithUsers(store, store.Create(Path, row, ctx.CallerId())));
        });

        app.MapPatch("/user_task/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var changes = Pick(body);
            if (Refuse(store, changes, false) is { } refused)
                return refused;
            return store.Patch(Path, id, changes) is { } row ? Api.Ok(WithUsers(store, row)) : Api.NotFound("UserTask", id);
        });

        app.MapDelete("/user_task/{id:int}", (int id, Store store) => store.Delete(Path, id) ? Api.Ok() : Api.NotFound("UserTask", id));

        app.MapPatch("/user_task/{id:int}/remark", async (int id, HttpContext ctx, Store store) =>
        {
            if ((await Api.ReadBody(ctx.Request))?.To<SingleStringDto>() is not { } dto)
                return Api.SyntaxError("A JSON object {String} was expected.");
            return store.Patch(Path, id, new JObject { ["Remark"] = dto.String }) != null ? Api.Ok(true) : Api.NotFound("UserTask", id);
        });

        app.MapPost("/user_task/{id:int}/complete", (int id, Store store) => Complete(store, new[] { id }));

        app.MapPost("/user_task/complete", async (HttpContext ctx, Store store) =>
        {
            using var reader = new StreamReader(ctx.Request.Body);
            try
            {
                return JsonConvert.DeserializeObject<List<int>>(await reader.ReadToEndAsync()) is { } ids
                    ? Complete(store, ids)
                    : Api.SyntaxError("A JSON array of task ids was expected.");
            }
            catch (JsonException)
            {
                return Api.SyntaxError("A JSON array of task ids was expected.");
            }
        });

        app.MapPost("/user_task/{id:int}/uncomplete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                if (store.Find(Path, id) is not { } task)
                    return Api.NotFound("UserTask", id);
                if ((string?)task.Prop("Status") != "Completed")
                    return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.PropertyName] = "Status" });
                store.Patch(Path, id, new JObject { ["Status"] = "Open" });
                return Api.Ok();
            }
        });
    }

    /// <summary>
    /// Completes the manual tasks with these ids, all or none: each must exist, be a manual task
    /// and be neither completed nor deleted.
    /// </summary>
    private static IResult Complete(Store store, IEnumerable<int> ids)
    {
        lock (store.Lock)
        {
            var tasks = ids.Select(id => (Id: id, Row: store.Find(Path, id))).ToList();
            if (tasks.Where(x => x.Row == null).Select(x => (int?)x.Id).FirstOrDefault() is { } missingId)
                return Api.NotFound("UserTask", missingId);
            if (tasks.Any(x => (string?)x.Row!.Prop("Type") != "ManualUserTask" || (string?)x.Row.Prop("Status") is "Completed" or "Deleted"))
                return Api.Fail(ApiResponseResult.LogicError, ApiResultType.LogicConflict, new() { [ApiResultParameter.PropertyName] = "Status" });
            foreach (var (id, _) in tasks)
                store.Patch(Path, id, new JObject { ["Status"] = "Completed" });
            return Api.Ok();
        }
    }

    private static JObject Pick(JObject body)
        => new(Writable.Select(name => body.Prop(name) is { } value ? new JProperty(name, value) : null).OfType<JProperty>());

    /// <summary>An empty title (a missing one, when required) or an unknown assignee or subject is refused.</summary>
    private static IResult? Refuse(Store store, JObject fields, bool requireTitle)
    {
        if ((requireTitle || fields.Prop("Title") != null) && string.IsNullOrWhiteSpace((string?)fields.Prop("Title")))
            return Api.SyntaxError("The title must not be empty.");
        foreach (var name in new[] { "UserId", "SubjectId" })
            if ((int?)fields.Prop(name) is { } userId && BaseData(store, userId) == null)
                return Api.NotFound("User", userId);
        return null;
    }

    private static JObject WithUsers(Store store, JObject task)
    {
        task.Set("User", BaseData(store, (int?)task.Prop("UserId"))?.DeepClone());
        task.Set("Subject", BaseData(store, (int?)task.Prop("SubjectId"))?.DeepClone());
        return task;
    }

    private static JObject? BaseData(Store store, int? userId)
        => userId == null ? null : store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == userId)?.Prop("BaseData") as JObject;
}
