/*
 * Holds one medicine reference entry: its identifiers, packaging, a validity window whose end may
 * be null, its data source and the linked active agents.
 */
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.Bases
{
    /// <summary>
    /// Medicine reference entry with its packaging, validity and active agents.
    /// </summary>
    public class Medicine : NamedEntity
    {
        public int MedicineId { get; set; }

        public string OgyeiNumber { get; set; }

        public string Barcode { get; set; }

        public string ProductCode { get; set; }

        public string Package { get; set; }

        public string IssueCriteria { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }

        public DataSource SourceName { get; set; }

        /// <summary>
        /// Has no initializer here, so it stays null until it is set.
        /// </summary>
        public List<MedicineAgent> AgentConnections { get; set; }
    }
}
