/*
 * Describes one spreadsheet column by a localized name and a type name that starts empty.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.General
{
    public class SpreadsheetColumnResponse
    {
        public LocalizedString Name { get; set; }

        public string TypeName { get; set; } = string.Empty;

        public SpreadsheetColumnResponse()
        { }
    }
}
