/*
 * A disease guide entry with an ICD code, localized name and description, and DiseaseGuideSex and
 * BodyPart values, tagged DiseaseGuide.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.Base;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("DiseaseGuide")]
    public class DiseaseGuideResponse : BaseResponse
    {
        public string IcdCode { get; set; }

        public LocalizedString Name { get; set; }

        public LocalizedString Description { get; set; }

        public DiseaseGuideSex Sex { get; set; }

        public BodyPart BodyPart { get; set; }
    }
}
