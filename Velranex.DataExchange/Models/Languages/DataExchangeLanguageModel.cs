using Velranex.Core.Models.Language;

namespace Velranex.DataExchange.Models.Languages
{
    /// <summary>
    /// Texts of the DataExchange module. Every text defaults to its own property name, so a
    /// missing translation shows the key.
    /// </summary>
    public class DataExchangeLanguageModel : LanguageModelBase
    {
        public DataExchangeMenuLM Menu { get; set; } = new();
        public DataExchangeExcelImportLM ExcelImport { get; set; } = new();
        public DataExchangeExcelImportPlanLM ExcelImportPlan { get; set; } = new();
        public DataExchangeExcelImportResultListLM ExcelImportResultList { get; set; } = new();
    }
}
