/*
 * Carries an import plan from the backend: which spreadsheet to read, whether it has a header row,
 * how the data is laid out, and its identifier and source datasets.
 */
using Velranex.Core.Dtos.Base;
using Velranex.DataExchange.Shared;

namespace Velranex.DataExchange.Dtos.Response
{
    /// <summary>
    /// An import plan as the backend sends it.
    /// </summary>
    public class ExcelImportPlanResponse : OptionallyDescribedResponseBase
    {
        public int? SpreadsheetIndex { get; set; }

        public string? SpreadsheetName { get; set; }

        public bool HasHeader { get; set; }

        public OrientationType DataOrientation { get; set; }

        public List<EntityIdentifierDatasetResponse>? EntityIdentifiers { get; set; }

        /// <summary>
        /// Each source dataset adds the Overwrite, CheckUnique and Mandatory flags to the
        /// identifier dataset fields.
        /// </summary>
        public List<SourceDatasetResponse>? Sources { get; set; }
    }
}
