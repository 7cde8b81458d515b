/*
 * Saves a query tree together with the column names to show, plus localized name and description,
 * visibility, query type and owner.
 */
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Query;

namespace Velranex.Core.Dtos.Query.Request;

public class SavedQueryAndColumnsRequest
{
    public LocalizedString Name { get; set; } = new();
    public LocalizedString Description { get; set; } = new();
    public EntityVisibility Visibility { get; set; }
    public QueryTypeName TypeName { get; set; }
    /// <summary>
    /// EntityId is optional while OwnerId is always present; Name, Description, Query and Columns
    /// start as empty instances.
    /// </summary>
    public int? EntityId { get; set; }
    public int OwnerId { get; set; }
    public QueryElementRequest Query { get; set; } = new();
    public List<string> Columns { get; set; } = new();
}
