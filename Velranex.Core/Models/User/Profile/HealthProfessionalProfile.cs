/*
 * Holds a health professional's practicing data as settable properties, with no logic of its own.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// Practicing data of a health professional.
    /// </summary>
    public class HealthProfessionalProfile
    {
        public string RegistrationNumber { get; set; }

        public string Position { get; set; }

        /// <summary>
        /// Nullable, so the ward can be left unset; WardName is a separate text field beside it.
        /// </summary>
        public int? WardId { get; set; }

        public string InstitutionName { get; set; }

        public Address Address { get; set; }

        public string WardName { get; set; }

        public string AntszCode { get; set; }
    }
}
