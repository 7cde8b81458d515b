using Velranex.Core.Shared.General;

namespace Velranex.DataExchange.Models.ExcelImportPlan
{
    /// <summary>
    /// A dataset of a plan that identifies the target entity of an item: a column (horizontal)
    /// or row (vertical) given by its 0-based index or by its name in the header.
    /// </summary>
    public class EntityIdentifierDataset
    {
        public int? DatasetIndex { get; set; }

        public string DatasetName { get; set; }

        public LocalizedString Name { get; set; }

        public LocalizedString Description { get; set; }
    }
}
