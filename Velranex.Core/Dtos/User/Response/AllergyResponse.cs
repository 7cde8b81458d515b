/*
 * One allergy: its name and the optional date it was identified.
 */
namespace Velranex.Core.Dtos.User.Response;

public class AllergyResponse
{
    public string? Name { get; set; }
    public DateTime? IdentificationDate { get; set; }
}
