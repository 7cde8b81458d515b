namespace Velranex.DataExchange.Models.ExcelImportPlan
{
    /// <summary>
    /// A dataset of a plan whose values are written into the target entity: Overwrite lets it
    /// replace a value the entity has, CheckUnique refuses a value another entity holds, and
    /// Mandatory fails the item when the cell is empty.
    /// </summary>
    public class SourceDataset : EntityIdentifierDataset
    {
        public bool Overwrite { get; set; }

        public bool CheckUnique { get; set; }

        public bool Mandatory { get; set; }
    }
}
