using Velranex.Core.Models.User.Profile.EesztElements;

namespace Velranex.Core.Models.User.Profile
{
    /// <summary>
    /// The user's national e-health service (EESZT) identity and the organisation units they work
    /// for.
    /// </summary>
    public class EesztProfile
    {
        public string EesztUserId { get; set; }

        public string EesztFullName { get; set; }

        public string EnkkId { get; set; }

        public List<EesztOrganizationAndUnit> OrganizationUnits { get; set; }
    }
}
