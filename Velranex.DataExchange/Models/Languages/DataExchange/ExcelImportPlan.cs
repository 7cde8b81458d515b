/*
 * Holds the texts of a plan's details view as one root model with two nested groups. Each text
 * defaults to its own property name, so an untranslated key shows that name.
 */
namespace Velranex.DataExchange.Models.Languages
{
    /// <summary>
    /// Texts of a plan's details.
    /// </summary>
    public class DataExchangeExcelImportPlanLM
    {
        /// <summary>
        /// The nested groups are created with the model, so they are never null even when a
        /// translation omits them.
        /// </summary>
        public DataExchangeExcelImportPlanDetailsLM PlanDetails { get; set; } = new();
        public DataExchangeExcelImportPlanTablePreviewLM PlanTablePreview { get; set; } = new();
        public string Title { get; set; } = nameof(Title);
        public string Description { get; set; } = nameof(Description);
        /// <summary>
        /// One label covers both ways a plan picks its sheet: SpreadsheetName or the 0-based
        /// SpreadsheetIndex.
        /// </summary>
        public string SpreadSheetNameOrIndex { get; set; } = nameof(SpreadSheetNameOrIndex);
        public string HasHeader { get; set; } = nameof(HasHeader);
        public string DataOrientation { get; set; } = nameof(DataOrientation);
        /// <summary>
        /// There is one helper text per OrientationType value, so the hint can follow the plan's
        /// DataOrientation.
        /// </summary>
        public string DataHorizontalOrientationHelperText { get; set; } = nameof(DataHorizontalOrientationHelperText);
        public string DataVerticalOrientationHelperText { get; set; } = nameof(DataVerticalOrientationHelperText);
        /// <summary>
        /// The column and row variants match the two orientations. In Horizontal the datasets are
        /// columns, and in Vertical they are rows.
        /// </summary>
        public string IdentifierColumn { get; set; } = nameof(IdentifierColumn);
        public string IdentifierRow { get; set; } = nameof(IdentifierRow);
        /// <summary>
        /// A column dataset is named by its header name or its letter, and a row dataset by its
        /// name or its index.
        /// </summary>
        public string ColumnDatasetNameOrLetter { get; set; } = nameof(ColumnDatasetNameOrLetter);
        public string RowDatasetNameOrIndex { get; set; } = nameof(RowDatasetNameOrIndex);
        public string SourceColumn { get; set; } = nameof(SourceColumn);
        public string SourceRow { get; set; } = nameof(SourceRow);
        /// <summary>
        /// These three labels pair with the Overwrite, CheckUnique and Mandatory flags of
        /// SourceDataset.
        /// </summary>
        public string IsOverwrite { get; set; } = nameof(IsOverwrite);
        public string IsCheckUnique { get; set; } = nameof(IsCheckUnique);
        public string IsMandatory { get; set; } = nameof(IsMandatory);
    }

    /// <summary>
    /// Texts of a plan's base data.
    /// </summary>
    public class DataExchangeExcelImportPlanDetailsLM
    {
        /// <summary>
        /// Texts of the base-data section, which is kept apart from the root model's field labels.
        /// </summary>
        public string PlanBaseData { get; set; } = nameof(PlanBaseData);
        public string NumberedSheet { get; set; } = nameof(NumberedSheet);
    }

    /// <summary>
    /// Texts of the preview of the sheet a plan expects.
    /// </summary>
    public class DataExchangeExcelImportPlanTablePreviewLM
    {
        /// <summary>
        /// Texts of the preview of the sheet layout a plan expects.
        /// </summary>
        public string ExpectedTablePreview { get; set; } = nameof(ExpectedTablePreview);
        public string BeforeTabs { get; set; } = nameof(BeforeTabs);
        public string AfterTabs { get; set; } = nameof(AfterTabs);
        public string OtherTabsContent { get; set; } = nameof(OtherTabsContent);
        public string RandomColumn { get; set; } = nameof(RandomColumn);
        public string RandomRow { get; set; } = nameof(RandomRow);
        /// <summary>
        /// The numbered names are the column and row variants, following the plan's orientation.
        /// </summary>
        public string NumberedColumnName { get; set; } = nameof(NumberedColumnName);
        public string NumberedRowName { get; set; } = nameof(NumberedRowName);
        public string Data { get; set; } = nameof(Data);
    }
}
