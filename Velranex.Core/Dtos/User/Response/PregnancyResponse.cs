/*
 * One pregnancy entry: an outcome text and an optional date.
 */
namespace Velranex.Core.Dtos.User.Response;

public class PregnancyResponse
{
    public string? Outcome { get; set; }
    public DateTime? Date { get; set; }
}
