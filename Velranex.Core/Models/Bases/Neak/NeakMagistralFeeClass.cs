using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Neak
{
    /// <summary>
    /// Magistral fee class entry of the health insurer (NEAK).
    /// </summary>
    public class NeakMagistralFeeClass : NamedEntity
    {
        public string Code { get; set; }
    }
}
