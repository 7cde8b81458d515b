using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// Whom to notify in an emergency.
    /// </summary>
    public class EmergencyContact
    {
        public string Name { get; set; }

        public Address Address { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }
    }
}
