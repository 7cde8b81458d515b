/*
 * A leaf of a request query tree: a condition named by identifier, with parameters of any type.
 */
namespace Velranex.Core.Dtos.Query.Request;

public class QueryConditionRequest : QueryElementRequest
{
    public string Identifier { get; set; } = string.Empty;
    public List<object>? Parameters { get; set; }
}
