using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Backend;

/// <summary>
/// The wire format the client expects: Newtonsoft JSON with enums as names, every answer (except
/// raw files) wrapped in BackendResultResponse, sent with HTTP 200 for logic errors too.
/// </summary>
public static class Api
{
    public static readonly JsonSerializerSettings JsonSettings = new()
    {
        Converters = { new StringEnumConverter() },
        DateParseHandling = DateParseHandling.None
    };

    public static readonly JsonSerializer Serializer = JsonSerializer.Create(JsonSettings);

    public static IResult Json(object value, int statusCode = 200)
        => Results.Content(JsonConvert.SerializeObject(value, JsonSettings), "application/json", null, statusCode);

    public static IResult Ok(object? data = null)
        => Json(new BackendResultResponse<object> { Result = ApiResponseResult.Success, Type = ApiResultType.Success, IsSuccessful = true, Data = data });

    public static IResult Fail(ApiResponseResult result, ApiResultType type, Dictionary<ApiResultParameter, object>? parameters = null, int statusCode = 200)
        => Json(new BackendResultResponse<object> { Result = result, Type = type, IsSuccessful = false, Parameters = parameters ?? new() }, statusCode);

    public static IResult NotFound(string entityType, object id)
        => Fail(ApiResponseResult.LogicError, ApiResultType.LogicNotFoundError,
            new() { [ApiResultParameter.EntityType] = entityType, [ApiResultParameter.EntityId] = id });

    public static IResult SyntaxError(string message)
        => Json(new BackendResultResponse<object>
        {
            Result = ApiResponseResult.SyntaxError,
            Type = ApiResultType.Error,
            IsSuccessful = false,
            JsonSyntaxError = new JsonSyntaxErrorResponse(new Dictionary<string, string[]> { ["$"] = new[] { message } }) { Title = "Invalid JSON", Status = 400 }
        }, 400);

    /// <summary>Reads the request body as a JSON array; null when it is not one.</summary>
    public static async Task<JArray?> ReadArray(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        try
        {
            using var json = new JsonTextReader(new StringReader(await reader.ReadToEndAsync())) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(json) as JArray;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>Reads the request body as a JSON object; null when it is not one.</summary>
    public static async Task<JObject?> ReadBody(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = await reader.ReadToEndAsync();
        if (string.IsNullOrWhiteSpace(text))
            return new JObject();
        try
        {
            using var json = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(json) as JObject;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static T To<T>(this JToken token) => token.ToObject<T>(Serializer)!;

    public static JToken ToJToken(object value) => JToken.FromObject(value, Serializer);

    /// <summary>The signed-in user (set by the bearer-token check in Program.cs).</summary>
    public static JObject Caller(this HttpContext context) => (JObject)context.Items["user"]!;

    public static int CallerId(this HttpContext context) => (int)context.Caller()["EntryId"]!;
}
