/*
 * One medication: optional medicine id, name, start and end dates, and a dose kept as text.
 */
namespace Velranex.Core.Dtos.User.Response;

public class MedicineResponse
{
    public int? MedicineId { get; set; }
    public string? Name { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string? Dose { get; set; }
}
