using System.Collections.Generic;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Query;

namespace Velranex.Reporting.Models.Query
{
    /// <summary>
    /// A condition the backend offers for building queries over one output type, such as "name
    /// contains"; Parameters are the kinds of the values the condition takes.
    /// </summary>
    public class QueryTemplate
    {
        public string Identifier { get; set; }
        public LocalizedString Name { get; set; }
        public LocalizedString Description { get; set; }
        public ConditionType ConditionType { get; set; }
        public List<QueryParameter> Parameters { get; set; } = new List<QueryParameter>();
    }
}
