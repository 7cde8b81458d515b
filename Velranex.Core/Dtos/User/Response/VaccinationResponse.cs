/*
 * One vaccination with its name and an optional date.
 */
namespace Velranex.Core.Dtos.User.Response;

public class VaccinationResponse
{
	public string? Name { get; set; }
	public DateTime? Date { get; set; }
}
