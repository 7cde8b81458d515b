using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Neak
{
    /// <summary>
    /// Health insurer (NEAK) organization entry with the NNK and NEAK ids of the organization and
    /// its unit.
    /// </summary>
    public class NeakOrganization : NamedEntity
    {
        public string OrganizationNnkId { get; set; }

        public string OrganizationNeakId { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationUnitNeakId { get; set; }

        public string OrganizationPhone { get; set; }
    }
}
