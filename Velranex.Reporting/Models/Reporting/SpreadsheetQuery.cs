using System.Collections.Generic;
using Velranex.Core.Dtos.Query.Request;

namespace Velranex.Reporting.Models.Reporting
{
    /// <summary>
    /// A query built in the spreadsheet query editor: the filter tree (Target) and the output
    /// columns, each as "Type.Column".
    /// </summary>
    public class SpreadsheetQuery
    {
        public QueryElementRequest Target { get; set; }
        public List<string> Columns { get; set; } = new List<string>();
    }
}
