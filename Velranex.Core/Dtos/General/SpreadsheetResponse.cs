/*
 * A table of column headers and rows of raw JSON tokens; both lists stay null until assigned.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace Velranex.Core.Dtos.General
{
    public class SpreadsheetResponse
    {
        public List<SpreadsheetColumnResponse> Header { get; set; }

        public List<List<JToken>> Rows { get; set; }

        public SpreadsheetResponse()
        { }
    }
}
