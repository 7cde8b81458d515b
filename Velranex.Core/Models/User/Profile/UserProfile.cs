using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// Everything the profile pages show about a user; each part may be missing.
    /// </summary>
    public class UserProfile : EntityBase
    {
        public PersonalProfile PersonalProfile { get; set; }

        public MedicalProfile MedicalProfile { get; set; }

        public HealthProfessionalProfile HealthProfessionalProfile { get; set; }

        public PartnerProfile PartnerProfile { get; set; }

        public EesztProfile EesztProfile { get; set; }
    }
}
