namespace Velranex.DataExchange.Models.Languages
{
    /// <summary>
    /// Texts of the module's menu entries.
    /// </summary>
    public class DataExchangeMenuLM
    {
        public string ExcelImport { get; set; } = nameof(ExcelImport);
        public string ExcelImportResults { get; set; } = nameof(ExcelImportResults);
    }
}
