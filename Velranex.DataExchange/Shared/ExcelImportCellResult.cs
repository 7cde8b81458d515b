namespace Velranex.DataExchange.Shared
{
    /// <summary>
    /// The outcome of one source cell of an imported item.
    /// </summary>
    public enum ExcelImportCellResult
    {
        /// <summary>The value was written into the entity.</summary>
        Written,
        /// <summary>The entity already held this value.</summary>
        Unchanged,
        /// <summary>The cell is empty and not mandatory; nothing was written.</summary>
        Empty,
        /// <summary>The entity already has a value and the source may not overwrite it.</summary>
        NotOverwritten,
        /// <summary>Another entity already holds this value and the source must be unique.</summary>
        NotUnique,
        /// <summary>The cell is empty but the source is mandatory.</summary>
        MandatoryMissing,
        /// <summary>The item failed, so the cell was not written.</summary>
        Skipped
    }
}
