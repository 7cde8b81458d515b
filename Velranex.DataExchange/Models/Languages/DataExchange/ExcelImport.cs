namespace Velranex.DataExchange.Models.Languages
{
    /// <summary>
    /// Texts of the Excel import page.
    /// </summary>
    public class DataExchangeExcelImportLM
    {
        public string PlanSelector { get; set; } = nameof(PlanSelector);
        public string SelectExcelFile { get; set; } = nameof(SelectExcelFile);
    }
}
