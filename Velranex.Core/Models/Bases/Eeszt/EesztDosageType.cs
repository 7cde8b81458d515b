using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Dosage type code entry of the national e-health service.
    /// </summary>
    public class EesztDosageType : NamedEntity
    {
        public string Code { get; set; }
    }
}
