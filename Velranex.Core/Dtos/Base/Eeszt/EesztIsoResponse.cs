/*
 * An EesztIso entry; apart from the localized name every field is a plain string, including EkMax
 * and EkMin, so no numeric range is enforced here.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztIso")]
    public class EesztIsoResponse : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public LocalizedString Name { get; set; }

        public string Side { get; set; }

        public string Ffno { get; set; }

        public string EkMax { get; set; }

        public string EkMin { get; set; }

        public string AnnouncementId { get; set; }
    }
}
