/*
 * An organisation entry with a localized name, licence id, OrganizationNnkId and
 * OrganizationUnitNnkId, and the full address held as one string.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztLicensedHealthCareOrganisation")]
    public class EesztLicensedHealthCareOrganisationResponse : BaseResponse
    {
        public LocalizedString Name { get; set; }

        public string OrganisationLicenseId { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationNnkId { get; set; }

        public string OrganizationFullAddress { get; set; }
    }
}
