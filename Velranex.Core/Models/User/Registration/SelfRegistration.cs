using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User.Registration
{
    /// <summary>
    /// A self sign-up with a registration code; the package decides which fields are required and
    /// which optional.
    /// </summary>
    public class SelfRegistration
    {
        public string RegistrationCode { get; set; }

        public string Password { get; set; }

        public string PasswordConfirm { get; set; }

        public Dictionary<UserCreationField, object> RequiredRegistrationFields { get; set; } = new();

        public Dictionary<UserCreationField, object> OptionalRegistrationFields { get; set; } = new();
    }
}
