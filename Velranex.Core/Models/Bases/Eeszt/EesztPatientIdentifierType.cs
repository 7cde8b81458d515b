using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Patient identifier type code entry of the national e-health service.
    /// </summary>
    public class EesztPatientIdentifierType : NamedEntity
    {
        public string Code { get; set; }
    }
}
