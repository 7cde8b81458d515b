using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// BNO-10 (ICD-10) code entry of the national e-health service, with age limits and a sex code.
    /// </summary>
    public class EesztBno10 : NamedEntity
    {
        public string Code { get; set; }

        public string Sign { get; set; }

        public int? MaximumAge { get; set; }

        public int? MinimumAge { get; set; }

        public string SexCode { get; set; }
    }
}
