using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User.Registration
{
    /// <summary>
    /// A field the registration package behind a registration code asks for, and whether it must
    /// be filled.
    /// </summary>
    public class RegistrationPackageField
    {
        public UserCreationField Name { get; set; }

        public bool Required { get; set; }
    }
}
