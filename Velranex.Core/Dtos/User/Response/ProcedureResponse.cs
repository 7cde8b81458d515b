/*
 * One past procedure with optional id, name, code, start and end dates and a result text.
 */
namespace Velranex.Core.Dtos.User.Response;

public class ProcedureResponse
{
	public int? ProcedureId { get; set; }
	public string? Name { get; set; }
	public string? Code { get; set; }
	public DateTime? StartDate { get; set; }
	public DateTime? EndDate { get; set; }
	public string? Result { get; set; }
}
