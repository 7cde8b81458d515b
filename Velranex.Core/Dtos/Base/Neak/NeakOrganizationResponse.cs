/*
 * An organization with a localized name, NNK and NEAK ids for both organization and unit, and a
 * phone string, tagged NeakOrganization.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Neak
{
    [BaseName("NeakOrganization")]
    public class NeakOrganizationResponse : BaseResponse
    {
        public LocalizedString Name { get; set; }

        public string OrganizationNnkId { get; set; }

        public string OrganizationNeakId { get; set; }

        public string OrganizationUnitNnkId { get; set; }

        public string OrganizationUnitNeakId { get; set; }

        public string OrganizationPhone { get; set; }
    }
}
