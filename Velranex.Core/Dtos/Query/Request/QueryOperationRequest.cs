/*
 * An inner query node that applies an OperationType to its child elements, which may themselves be
 * operations.
 */
using Velranex.Core.Shared.Query;

namespace Velranex.Core.Dtos.Query.Request;

public class QueryOperationRequest : QueryElementRequest
{
    public OperationType OperationType { get; set; }
    public List<QueryElementRequest>? Elements { get; set; }
}
