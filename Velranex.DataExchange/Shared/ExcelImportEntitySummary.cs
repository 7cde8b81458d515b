namespace Velranex.DataExchange.Shared
{
    /// <summary>
    /// The outcome of one imported item (a row or a column of the sheet).
    /// </summary>
    public enum ExcelImportEntitySummary
    {
        /// <summary>Every source was written or had nothing to change.</summary>
        Success,
        /// <summary>The entity was edited, but some sources were not written.</summary>
        SuccessWithWarnings,
        /// <summary>The identifiers are empty.</summary>
        IdentifierMissing,
        /// <summary>No entity matches the identifiers.</summary>
        EntityNotFound,
        /// <summary>More than one entity matches the identifiers.</summary>
        MultipleEntitiesFound,
        /// <summary>A mandatory source is empty; nothing was written.</summary>
        MandatoryValueMissing
    }
}
