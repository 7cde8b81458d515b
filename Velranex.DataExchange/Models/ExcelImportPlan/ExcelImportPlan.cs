using Newtonsoft.Json;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;
using Velranex.DataExchange.Shared;

namespace Velranex.DataExchange.Models.ExcelImportPlan
{
    /// <summary>
    /// Describes how a workbook is imported: the sheet (0-based index or name), whether it has a
    /// header, the orientation of its items, the datasets that identify the target entity and the
    /// datasets written into it. Two plans are equal when all their values are.
    /// </summary>
    public class ExcelImportPlan : NamedEntity
    {
        public LocalizedString Description { get; set; }

        public int? SpreadsheetIndex { get; set; }

        public string SpreadsheetName { get; set; }

        public bool HasHeader { get; set; }

        public OrientationType DataOrientation { get; set; }

        public List<EntityIdentifierDataset> EntityIdentifiers { get; set; } = new();

        public List<SourceDataset> Sources { get; set; } = new();

        public override bool Equals(object? obj)
            => obj is ExcelImportPlan other && JsonConvert.SerializeObject(this) == JsonConvert.SerializeObject(other);

        public override int GetHashCode() => EntryId.GetHashCode();
    }
}
