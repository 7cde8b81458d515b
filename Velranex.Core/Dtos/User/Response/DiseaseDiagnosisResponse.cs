/*
 * One diagnosed disease with optional id, name, ICD code and start and end dates, reused by
 * several profile lists.
 */
namespace Velranex.Core.Dtos.User.Response;

public class DiseaseDiagnosisResponse
{
    public int? DiseaseId { get; set; }
    public string? Name { get; set; }
    public string? IcdCode { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}
