using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// ISO medical aid code entry of the national e-health service.
    /// </summary>
    public class EesztIso : NamedEntity
    {
        public string Code { get; set; }

        public string Side { get; set; }

        public string Ffno { get; set; }

        public string EkMax { get; set; }

        public string EkMin { get; set; }

        public string AnnouncementId { get; set; }
    }
}
