using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User
{
    /// <summary>
    /// A user account with its roles and flags.
    /// </summary>
    public class User : EntityBase
    {
        public string Username { get; set; }

        public List<string> Roles { get; set; }

        public List<UserFlag> Flags { get; set; }

        public DateTimeOffset RegistrationDate { get; set; }

        public string SocialSecurityNumber { get; set; }
    }
}
