using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases
{
    /// <summary>
    /// Active agent of medicines, with its INN and ATC code.
    /// </summary>
    public class MedicineAgent : NamedEntity
    {
        public int AgentId { get; set; }

        public string Inn { get; set; }

        public string AtcCode { get; set; }
    }
}
