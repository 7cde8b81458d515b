using System.Collections.Generic;

namespace Velranex.Reporting.Models.Query
{
    /// <summary>
    /// An output type a query has to return, with the columns of it the caller needs.
    /// </summary>
    public class RequiredOutputTypeAndColumns
    {
        public string RequiredTypeName { get; set; }
        public List<string> RequiredColumnNames { get; set; } = new List<string>();
    }
}
