using Velranex.Core.Models.General.BaseClasses;
using Velranex.DataExchange.Shared;

namespace Velranex.DataExchange.Models.ExcelImportResult
{
    /// <summary>
    /// The outcome of one item of an import: its 0-based index among the sheet's items, the
    /// entity it edited (if one was found), and one cell result per plan source, in plan order.
    /// </summary>
    public class ExcelImportEntityResult : EntityBase
    {
        public int ExcelImportResultId { get; set; }

        public int ItemIndex { get; set; }

        public int? EntityId { get; set; }

        public bool Success { get; set; }

        public ExcelImportEntitySummary Summary { get; set; }

        public List<ExcelImportCellResult> Details { get; set; } = new();
    }
}
