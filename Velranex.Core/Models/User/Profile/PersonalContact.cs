using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// A person's own contact data.
    /// </summary>
    public class PersonalContact
    {
        public Address Address { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }
    }
}
