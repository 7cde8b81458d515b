using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Neak
{
    /// <summary>
    /// Financial code entry of the health insurer (NEAK).
    /// </summary>
    public class NeakFinancialCode : NamedEntity
    {
        public string Code { get; set; }
    }
}
