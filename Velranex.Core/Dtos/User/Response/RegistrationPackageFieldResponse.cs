/*
 * One registration field named by UserCreationField, and whether it must be filled.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response;

public class RegistrationPackageFieldResponse
{
    public UserCreationField Name { get; set; }
    public bool Required { get; set; }
}
