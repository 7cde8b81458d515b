/*
 * One implant with its name and optional start and end dates.
 */
namespace Velranex.Core.Dtos.User.Response;

public class ImplantResponse
{
    public string? Name { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}
