using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Neak
{
    /// <summary>
    /// Legal type code entry of the health insurer (NEAK).
    /// </summary>
    public class NeakLegalType : NamedEntity
    {
        public string Code { get; set; }
    }
}
