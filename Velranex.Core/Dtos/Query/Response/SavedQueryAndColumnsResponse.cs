/*
 * A stored query with its columns as sent back: the request fields plus QueryId and creation time,
 * with Query typed as a response node.
 */
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Query;

namespace Velranex.Core.Dtos.Query.Response;

public class SavedQueryAndColumnsResponse
{
    public int QueryId { get; set; }
    public LocalizedString Name { get; set; } = new();
    public LocalizedString Description { get; set; } = new();
    public EntityVisibility Visibility { get; set; }
    public QueryTypeName TypeName { get; set; }
    public int? EntityId { get; set; }
    public int OwnerId { get; set; }
    public DateTime CreatedAt { get; set; }
    /// <summary>
    /// Starts as a bare QueryElementResponse; JSON for it goes through that type's converter.
    /// </summary>
    public QueryElementResponse Query { get; set; } = new();
    public List<string> Columns { get; set; } = new();
}
