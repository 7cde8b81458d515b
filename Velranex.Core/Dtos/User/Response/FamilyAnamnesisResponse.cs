/*
 * One family history entry: the relationship type, a disease by id, name or ICD code, and an Other
 * text.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response;

public class FamilyAnamnesisResponse
{
    public RelationshipType? RelationshipType { get; set; }
    public int? DiseaseId { get; set; }
    public string? Name { get; set; }
    public string? IcdCode { get; set; }
    public string? Other { get; set; }
}
