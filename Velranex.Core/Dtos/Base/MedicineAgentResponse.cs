/*
 * A medicine agent with its own AgentId, Inn and AtcCode strings and a localized name, tagged
 * Medicineagent with a lowercase a.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("Medicineagent")]
    public class MedicineAgentResponse : BaseResponse
    {
        public int AgentId { get; set; }

        public string Inn { get; set; }

        public string AtcCode { get; set; }

        public LocalizedString Name { get; set; }
    }
}
