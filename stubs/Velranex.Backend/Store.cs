using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Backend;

/// <summary>
/// The in-memory state: the seeded users and UI settings, the issued tokens and the named
/// collections (plain lists of JSON rows). One lock guards all of it.
/// </summary>
public class Store
{
    public readonly object Lock = new();
    public JObject Seed { get; }
    public List<JObject> Users { get; }
    public Dictionary<string, (int UserId, DateTimeOffset ValidBy)> Tokens { get; } = new();
    public Dictionary<string, int> ResetTokens { get; } = new();
    private readonly Dictionary<string, List<JObject>> collections = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, int> lastIds = new(StringComparer.OrdinalIgnoreCase);

    public Store(JObject seed)
    {
        Seed = seed;
        Users = ((JArray?)seed["Users"] ?? new JArray()).Cast<JObject>().ToList();
        foreach (var (name, rows) in (JObject?)seed["Collections"] ?? new JObject())
            collections[name] = ((JArray)rows!).Cast<JObject>().ToList();
    }

    /// <summary>
    /// Reads seed.json and merges each module's seed.&lt;module&gt;.json beside it into it
    /// (objects merge, arrays of collection rows and users are joined).
    /// </summary>
    public static Store Load(string path)
    {
        var seed = Read(path);
        foreach (var part in Directory.GetFiles(Path.GetDirectoryName(path)!, "seed.*.json").Order())
            seed.Merge(Read(part), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Concat });
        return new Store(seed);
    }

    private static JObject Read(string path)
    {
        using var reader = new JsonTextReader(File.OpenText(path)) { DateParseHandling = DateParseHandling.None };
        return JObject.Load(reader);
    }

    /// <summary>The rows of a collection; an unknown name starts empty.</summary>
    public List<JObject> Collection(string name)
    {
        lock (Lock)
        {
            if (!collections.TryGetValue(name, out var rows))
                collections[name] = rows = new List<JObject>();
            return rows;
        }
    }

    /// <summary>A copy of the row with this EntryId, or null.</summary>
    public JObject? Find(string collection, int id)
    {
        lock (Lock)
            return (JObject?)Live(collection, id)?.DeepClone();
    }

    /// <summary>The stored row itself with this EntryId, or null; call it holding Lock.</summary>
    public JObject? Live(string collection, int id)
        => Collection(collection).FirstOrDefault(r => (int?)r.Prop("EntryId") == id);

    /// <summary>Adds a row with a new EntryId (never one handed out before, deleted or not), CreatedAt and OwnerId; returns it.</summary>
    public JObject Create(string collection, JObject row, int ownerId)
    {
        lock (Lock)
        {
            var rows = Collection(collection);
            lastIds[collection] = Math.Max(lastIds.GetValueOrDefault(collection), rows.Count == 0 ? 0 : rows.Max(r => (int?)r.Prop("EntryId") ?? 0)) + 1;
            row.Set("EntryId", lastIds[collection]);
            row.Set("CreatedAt", DateTimeOffset.UtcNow.ToString("o"));
            row.Set("OwnerId", ownerId);
            rows.Add(row);
            return (JObject)row.DeepClone();
        }
    }

    private static readonly string[] Fixed = { "EntryId", "OwnerId", "CreatedAt" };

    /// <summary>Replaces the row's top-level properties with the body's (EntryId, OwnerId, CreatedAt stay).</summary>
    public JObject? Patch(string collection, int id, JObject changes)
    {
        lock (Lock)
        {
            var row = Live(collection, id);
            if (row == null)
                return null;
            foreach (var (name, value) in changes)
                if (!Fixed.Contains(name, StringComparer.OrdinalIgnoreCase))
                    row.Set(name, value?.DeepClone());
            return (JObject)row.DeepClone();
        }
    }

    public bool Delete(string collection, int id)
    {
        lock (Lock)
        {
            var row = Live(collection, id);
            return row != null && Collection(collection).Remove(row);
        }
    }

    /// <summary>
    /// Filters, sorts and pages (copies of) a collection's rows as the QueryObject's URL parameters
    /// say; Count is the number that passed the filters. Null when "filter" is not valid JSON.
    /// </summary>
    public (List<JObject> Rows, long Count)? Query(string collection, IQueryCollection query)
        => Query(Collection(collection), query);

    /// <summary>The same over any rows, such as the users' base data.</summary>
    public (List<JObject> Rows, long Count)? Query(IEnumerable<JObject> source, IQueryCollection query)
    {
        var filters = Rows.ParseFilters(query[QueryObject.FILTER_PARAM]);
        if (filters == null)
            return null;
        List<JObject> matching;
        lock (Lock)
            matching = source
                .Where(r => filters.All(f => Rows.Matches(r.At(f.Property ?? ""), f.Type, f.Value)))
                .Select(r => (JObject)r.DeepClone()).ToList();
        long count = matching.Count;
        IEnumerable<JObject> rows = matching;

        string? orderBy = query[QueryObject.ORDER_BY_PARAM];
        if (!string.IsNullOrEmpty(orderBy))
        {
            var comparer = Comparer<JToken?>.Create(Rows.Compare);
            rows = query[QueryObject.ORDER_DIRECTION_PARAM] == "Descending"
                ? rows.OrderByDescending(r => r.At(orderBy), comparer)
                : rows.OrderBy(r => r.At(orderBy), comparer);
        }
        if (int.TryParse(query[QueryObject.OFFSET_PARAM], out var offset) && offset > 0)
            rows = rows.Skip(offset);
        if (int.TryParse(query[QueryObject.LIMIT_PARAM], out var limit) && limit > 0)
            rows = rows.Take(limit);
        return (rows.ToList(), count);
    }
}

/// <summary>
/// Reading and comparing JSON rows: case-insensitive (dotted) property paths and the FilterType
/// semantics of the client's QueryObject.
/// </summary>
public static class Rows
{
    private static readonly Regex IsoDate = new(@"^\d{4}-\d{2}-\d{2}", RegexOptions.Compiled);

    public static JToken? Prop(this JObject row, string name) => row.GetValue(name, StringComparison.OrdinalIgnoreCase);

    /// <summary>Sets a property, reusing an existing one whatever its case.</summary>
    public static void Set(this JObject row, string name, JToken? value)
    {
        var existing = row.Property(name, StringComparison.OrdinalIgnoreCase);
        if (existing != null)
            existing.Value = value ?? JValue.CreateNull();
        else
            row[name] = value ?? JValue.CreateNull();
    }

    /// <summary>A date or date-and-time text as a point in time (UTC unless it says otherwise); null otherwise.</summary>
    public static DateTimeOffset? Date(JToken? token)
        => token != null && DateTimeOffset.TryParse((string?)token, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d) ? d : null;

    /// <summary>"Name.hu" walks into nested objects; a missing step gives null.</summary>
    public static JToken? At(this JObject row, string path)
    {
        JToken? current = row;
        foreach (var part in path.Split('.'))
            current = current is JObject obj ? obj.Prop(part) : null;
        return current;
    }

    /// <summary>The "filter" URL parameter: a JSON array of QueryFilter; null when invalid.</summary>
    public static List<QueryFilter>? ParseFilters(string? json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return new();
        try
        {
            return JsonConvert.DeserializeObject<List<QueryFilter>>(json, Api.JsonSettings) ?? new();
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static bool IsNull(JToken? t) => t == null || t.Type is JTokenType.Null or JTokenType.Undefined;

    private static string Text(JToken t) => t is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) ?? "" : t.ToString(Formatting.None);

    public static bool Matches(JToken? prop, FilterType type, JToken? value)
    {
        value ??= JValue.CreateNull();
        switch (type)
        {
            case FilterType.Equal:
                return value is JArray list ? list.Any(v => Equal(prop, v)) : Equal(prop, value);
            case FilterType.Not:
                return value is JArray notList ? !notList.Any(v => Equal(prop, v)) : !Equal(prop, value);
            case FilterType.In:
                // A list property (e.g. a relationship's TagIds) matches when one of its items does.
                if (prop is JArray propItems)
                    return propItems.Any(i => value is JArray values ? values.Any(v => Equal(i, v)) : Equal(i, value));
                return value is JArray inList ? inList.Any(v => Equal(prop, v)) : Equal(prop, value);
            case FilterType.Contains:
                if (value is JArray oneOf)
                    return oneOf.Any(v => Equal(prop, v));
                if (prop is JArray items)
                    return items.Any(i => Equal(i, value));
                if (prop is JObject obj)
                    return obj.Properties().Any(p => !IsNull(p.Value) && !IsNull(value) && Text(p.Value).Contains(Text(value), StringComparison.OrdinalIgnoreCase));
                // Numbers compare as numbers (UserId 1 is not in 12); text matches a substring.
                return prop != null && IsNumber(prop) && IsNumber(value) ? Equal(prop, value) : Substring(prop, value);
            case FilterType.StringContains:
                return Substring(prop, value);
            case FilterType.Like:
                return Substring(prop, IsNull(value) ? value : new JValue(Text(value).Trim('%')));
            case FilterType.StartWith:
                return !IsNull(prop) && !IsNull(value) && Text(prop!).StartsWith(Text(value), StringComparison.OrdinalIgnoreCase);
            case FilterType.Greater:
                return !IsNull(prop) && !IsNull(value) && Compare(prop, value) > 0;
            case FilterType.GreaterOrEqual:
                return !IsNull(prop) && !IsNull(value) && Compare(prop, value) >= 0;
            case FilterType.Lower:
                return !IsNull(prop) && !IsNull(value) && Compare(prop, value) < 0;
            case FilterType.LowerOrEqual:
                return !IsNull(prop) && !IsNull(value) && Compare(prop, value) <= 0;
            default:
                return false;
        }
    }

    private static bool Substring(JToken? prop, JToken? value)
        => !IsNull(prop) && !IsNull(value) && prop is not JContainer && Text(prop!).Contains(Text(value!), StringComparison.OrdinalIgnoreCase);

    public static bool Equal(JToken? a, JToken? b)
    {
        if (IsNull(a) || IsNull(b))
            return IsNull(a) && IsNull(b);
        if (a is JContainer || b is JContainer)
            return JToken.DeepEquals(a, b);
        return Compare(a, b) == 0;
    }

    /// <summary>
    /// Orders two values: nulls first, then numbers by value, booleans, ISO dates by instant,
    /// otherwise case-insensitive text. A number and a numeric string compare as numbers.
    /// </summary>
    public static int Compare(JToken? a, JToken? b)
    {
        if (IsNull(a) || IsNull(b))
            return IsNull(a) ? (IsNull(b) ? 0 : -1) : 1;
        if (AsNumber(a!) is { } x && AsNumber(b!) is { } y && (IsNumber(a!) || IsNumber(b!)))
            return x.CompareTo(y);
        if (a!.Type == JTokenType.Boolean || b!.Type == JTokenType.Boolean)
        {
            if (bool.TryParse(Text(a), out var p) && bool.TryParse(Text(b!), out var q))
                return p.CompareTo(q);
        }
        if (AsDate(a) is { } d && AsDate(b!) is { } e)
            return d.CompareTo(e);
        return string.Compare(Text(a), Text(b!), StringComparison.OrdinalIgnoreCase);
    }

    private static bool IsNumber(JToken t) => t.Type is JTokenType.Integer or JTokenType.Float;

    private static decimal? AsNumber(JToken t)
    {
        if (IsNumber(t))
            return (decimal)t;
        return t.Type == JTokenType.String && decimal.TryParse((string?)t, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null;
    }

    private static DateTimeOffset? AsDate(JToken t)
    {
        if (t.Type == JTokenType.Date)
            return t.Value<DateTime>();
        var s = Text(t);
        return IsoDate.IsMatch(s) && DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d) ? d : null;
    }
}

/// <summary>
/// Maps the generic collection endpoints onto a path with one line:
/// <c>app.MapCollection("notification_template")</c>.
/// </summary>
public static class CollectionEndpoints
{
    public static void MapCollection(this IEndpointRouteBuilder app, string path, string? collection = null)
    {
        var name = collection ?? path;
        var p = "/" + path.Trim('/');

        app.MapGet(p, (HttpContext ctx, Store store) =>
            store.Query(name, ctx.Request.Query) is { } r ? Api.Ok(r.Rows) : Api.SyntaxError("The filter parameter is not a valid filter list."));
        app.MapGet(p + "/count", (HttpContext ctx, Store store) =>
            store.Query(name, ctx.Request.Query) is { } r ? Api.Ok(r.Count) : Api.SyntaxError("The filter parameter is not a valid filter list."));
        app.MapGet(p + "/{id:int}", (int id, Store store) => store.Find(name, id) is { } row ? Api.Ok(row) : Api.NotFound(name, id));
        app.MapPost(p, async (HttpContext ctx, Store store) =>
            await Api.ReadBody(ctx.Request) is { } body ? Api.Ok(store.Create(name, body, ctx.CallerId())) : Api.SyntaxError("A JSON object was expected."));
        app.MapPatch(p + "/{id:int}", async (int id, HttpContext ctx, Store store) =>
            await Api.ReadBody(ctx.Request) is not { } body ? Api.SyntaxError("A JSON object was expected.")
            : store.Patch(name, id, body) is { } row ? Api.Ok(row) : Api.NotFound(name, id));
        app.MapDelete(p + "/{id:int}", (int id, Store store) => store.Delete(name, id) ? Api.Ok() : Api.NotFound(name, id));
    }
}
