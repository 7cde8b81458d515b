/*
 * Pairs an optional query tree with an optional list of column names.
 */
namespace Velranex.Core.Dtos.Query.Request;

public class SpreadsheetQueryRequest
{
    public QueryElementRequest? Query { get; set; }
    public List<string>? Columns { get; set; }
}
