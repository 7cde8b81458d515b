using Velranex.Core.Dtos.General;
using Velranex.DataExchange.Shared;

namespace Velranex.DataExchange.Dtos.Response
{
    /// <summary>
    /// The outcome of one imported item as the backend sends it.
    /// </summary>
    public class ExcelImportEntityResultResponse : ResponseBase
    {
        public int ExcelImportResultId { get; set; }

        public int ItemIndex { get; set; }

        public int? EntityId { get; set; }

        public bool Success { get; set; }

        public ExcelImportEntitySummary Summary { get; set; }

        public List<ExcelImportCellResult>? Details { get; set; }
    }
}
