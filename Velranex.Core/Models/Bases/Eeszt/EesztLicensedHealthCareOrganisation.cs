using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Licensed healthcare organisation with its licence, NNK ids and full address.
    /// </summary>
    public class EesztLicensedHealthCareOrganisation : NamedEntity
    {
        public string OrganisationLicenseId { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationNnkId { get; set; }

        public string OrganizationFullAddress { get; set; }
    }
}
