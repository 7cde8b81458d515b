using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.General
{
    /// <summary>
    /// One spreadsheet column: its localized name and the type name its cells are formatted by.
    /// </summary>
    public class SpreadsheetColumn
    {
        public LocalizedString Name { get; set; }

        public string TypeName { get; set; } = string.Empty;
    }
}
