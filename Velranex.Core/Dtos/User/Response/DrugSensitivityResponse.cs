/*
 * One drug sensitivity: optional agent id, name and identification date.
 */
namespace Velranex.Core.Dtos.User.Response;

public class DrugSensitivityResponse
{
    public int? AgentId { get; set; }
    public string? Name { get; set; }
    public DateTime? IdentificationDate { get; set; }
}
