using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The Tag module's "tag" paths: list and count with the QueryObject filters (Type, Name
/// contains, EntryId in a list), create, patch, delete, and putting a tag on a user or taking it
/// off ("tag/user/{userId}/{tagId}"), which writes the user's BaseData.UserTagIds. A tag needs a
/// name in at least one language. Relationships and creation packages carry their tag ids in
/// their own rows (TagIds, AvailableTagIds, MandatoryTagIds).
/// </summary>
public static class TagEndpoints
{
    private const string Path = "tag";

    /// <summary>The fields a client may write.</summary>
    private static readonly string[] Writable = { "Name", "Type", "ColorCode" };

    public static void MapEndpoints(WebApplication app)
    {
        app.MapPost("/tag/user/{userId:int}/{tagId:int}", (int userId, int tagId, Store store) =>
            ChangeUserTags(store, userId, tagId, ids => { if (!ids.Contains(tagId)) ids.Add(tagId); }));

        app.MapDelete("/tag/user/{userId:int}/{tagId:int}", (int userId, int tagId, Store store) =>
            ChangeUserTags(store, userId, tagId, ids => ids.Remove(tagId)));

        app.MapPost("/tag", async (HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var row = Pick(body);
            if (!HasName(row))
                return Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error, new() { [ApiResultParameter.ErrorMessageKey] = "TagNameMissing" });
            return Api.Ok(store.Create(Path, row, ctx.CallerId()));
        });

        app.MapPatch("/tag/{id:int}", async (int id, HttpContext ctx, Store store) =>
        {
            if (await Api.ReadBody(ctx.Request) is not { } body)
                return Api.SyntaxError("A JSON object was expected.");
            var changes = Pick(body);
            if (changes.Prop("Name") != null && !HasName(changes))
                return Api.Fail(ApiResponseResult.ValidationError, ApiResultType.Error, new() { [ApiResultParameter.ErrorMessageKey] = "TagNameMissing" });
            return store.Patch(Path, id, changes) is { } row ? Api.Ok(row) : Api.NotFound("Tag", id);
        });

        app.MapGet("/tag", (HttpContext ctx, Store store) =>
            store.Query(Path, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapGet("/tag/count", (HttpContext ctx, Store store) =>
            store.Query(Path, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));

        app.MapDelete("/tag/{id:int}", (int id, Store store) => store.Delete(Path, id) ? Api.Ok() : Api.NotFound("Tag", id));
    }

    private static JObject Pick(JObject body)
        => new(body.Properties().Where(p => Writable.Contains(p.Name, StringComparer.OrdinalIgnoreCase)));

    /// <summary>True when Name holds a text that is not blank in some language.</summary>
    private static bool HasName(JObject row)
        => row.Prop("Name") is JObject name && name.Properties().Any(p => !string.IsNullOrWhiteSpace((string?)p.Value));

    private static IResult ChangeUserTags(Store store, int userId, int tagId, Action<List<int>> change)
    {
        if (store.Find(Path, tagId) == null)
            return Api.NotFound("Tag", tagId);
        lock (store.Lock)
        {
            if (store.Users.FirstOrDefault(u => (int?)u.Prop("EntryId") == userId)?.Prop("BaseData") is not JObject baseData)
                return Api.NotFound("User", userId);
            var ids = baseData.Prop("UserTagIds")?.Type == JTokenType.Array ? baseData.Prop("UserTagIds")!.ToObject<List<int>>()! : new List<int>();
            change(ids);
            baseData.Set("UserTagIds", new JArray(ids));
        }
        return Api.Ok(true);
    }
}
