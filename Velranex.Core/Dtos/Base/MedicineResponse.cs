/*
 * A medicine entry with its own MedicineId, codes, package text, issue criteria and a data source,
 * tagged Medicine.
 */
using System;
using System.Collections.Generic;

using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("Medicine")]
    public class MedicineResponse : BaseResponse
    {
        public int MedicineId { get; set; }

        public string OgyeiNumber { get; set; }

        public LocalizedString Name { get; set; }

        public string Barcode { get; set; }

        public string ProductCode { get; set; }

        public string Package { get; set; }

        public string IssueCriteria { get; set; }

        /// <summary>
        /// ValidFrom is required; ValidTo may be null.
        /// </summary>
        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }

        public DataSource SourceName { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until assigned rather than being an empty list.
        /// </summary>
        public List<MedicineAgentResponse> AgentConnections { get; set; }
    }
}
