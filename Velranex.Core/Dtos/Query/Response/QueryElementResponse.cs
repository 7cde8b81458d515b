/*
 * Base response query node, handled in JSON by TypeDecidingJsonConverter, whose map gives
 * NoFilterDto to this class itself.
 */
using Velranex.Core.Dtos.Helpers;
using Newtonsoft.Json;

namespace Velranex.Core.Dtos.Query.Response;

[JsonConverter(typeof(TypeDecidingJsonConverter))]
public class QueryElementResponse
{
    public string Type { get; set; } = string.Empty;
}
