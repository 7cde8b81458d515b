/*
 * Condition leaf of a response query tree; the converter maps ConditionDto to this class.
 */
namespace Velranex.Core.Dtos.Query.Response;

public class QueryConditionResponse : QueryElementResponse
{
    public string Identifier { get; set; } = string.Empty;
    public List<object>? Parameters { get; set; }
}
