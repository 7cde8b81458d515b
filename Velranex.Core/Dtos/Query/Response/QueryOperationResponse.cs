/*
 * Operation node of a response query tree, mapped from OperationDto; Elements may nest further
 * nodes.
 */
using Velranex.Core.Shared.Query;

namespace Velranex.Core.Dtos.Query.Response;

public class QueryOperationResponse : QueryElementResponse
{
    public OperationType OperationType { get; set; }
    public List<QueryElementResponse>? Elements { get; set; }
}
