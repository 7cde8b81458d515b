using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Neak
{
    /// <summary>
    /// Document code entry of the health insurer (NEAK).
    /// </summary>
    public class NeakDocumentCode : NamedEntity
    {
        public string Code { get; set; }
    }
}
