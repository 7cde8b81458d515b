/*
 * Holds the texts of the import history as two groups: one for the import runs and their filters,
 * and one for the per-item results of a run. Each text defaults to its own property name.
 */
namespace Velranex.DataExchange.Models.Languages
{
    /// <summary>
    /// Texts of the import history.
    /// </summary>
    public class DataExchangeExcelImportResultListLM
    {
        public DataExchangeImportResultLM ImportResult { get; set; } = new();
        public DataExchangeImportEntityResultLM ImportEntityResult { get; set; } = new();
    }

    /// <summary>
    /// Texts of a past import and its filters.
    /// </summary>
    public class DataExchangeImportResultLM
    {
        public string Owner { get; set; } = nameof(Owner);
        /// <summary>
        /// The two labels bound the creation-time filter from below and from above.
        /// </summary>
        public string FilterCreateAtFrom { get; set; } = nameof(FilterCreateAtFrom);
        public string FilterCreateAtTo { get; set; } = nameof(FilterCreateAtTo);
        public string FilterPlan { get; set; } = nameof(FilterPlan);
        public string EntryId { get; set; } = nameof(EntryId);
        public string ImportedExcelsPlan { get; set; } = nameof(ImportedExcelsPlan);
        public string ImportStatistics { get; set; } = nameof(ImportStatistics);
        /// <summary>
        /// These labels pair with the InputRow and EditedEntity counts of ExcelImportResult.
        /// Success, WarningSuccess and Unsuccess head its Success, Warning and Failure columns.
        /// </summary>
        public string InputRowCount { get; set; } = nameof(InputRowCount);
        public string Success { get; set; } = nameof(Success);
        public string WarningSuccess { get; set; } = nameof(WarningSuccess);
        public string Unsuccess { get; set; } = nameof(Unsuccess);
        public string EditedEntityCount { get; set; } = nameof(EditedEntityCount);
        public string CreateAt { get; set; } = nameof(CreateAt);
        /// <summary>
        /// Heading of the per-item results, which are shown with the texts of
        /// DataExchangeImportEntityResultLM.
        /// </summary>
        public string ImportEntitiesResults { get; set; } = nameof(ImportEntitiesResults);
    }

    /// <summary>
    /// Texts of the per-item results of an import.
    /// </summary>
    public class DataExchangeImportEntityResultLM
    {
        /// <summary>
        /// Labels the ItemIndex of ExcelImportEntityResult, which is 0-based among the sheet's
        /// items.
        /// </summary>
        public string ItemIndex { get; set; } = nameof(ItemIndex);
        public string EntityId { get; set; } = nameof(EntityId);
        public string EntitySummary { get; set; } = nameof(EntitySummary);
        public string DetailsResults { get; set; } = nameof(DetailsResults);
        /// <summary>
        /// There are row and column variants for the two orientations, plus a neutral variant.
        /// </summary>
        public string NumberedRowItem { get; set; } = nameof(NumberedRowItem);
        public string NumberedColumnItem { get; set; } = nameof(NumberedColumnItem);
        public string NumberedItem { get; set; } = nameof(NumberedItem);
        /// <summary>
        /// Labels one ExcelImportCellResult of Details. Details holds one entry per plan source, in
        /// plan order.
        /// </summary>
        public string SourceResult { get; set; } = nameof(SourceResult);
        public string NoResult { get; set; } = nameof(NoResult);
    }
}
