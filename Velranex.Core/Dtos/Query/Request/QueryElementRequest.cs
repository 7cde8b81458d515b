/*
 * Base class of the request query nodes; Type holds the node kind as a string and starts empty.
 */
namespace Velranex.Core.Dtos.Query.Request;

public class QueryElementRequest
{
    public string Type { get; set; } = string.Empty;
}
