using System.Collections.Generic;
using Velranex.Core.Dtos.Query.Request;

namespace Velranex.Reporting.Models.Bulk
{
    /// <summary>
    /// Asks for the users a query matches: the query and the output column that holds the user id
    /// (for example "FpUser.EntryId").
    /// </summary>
    public class UserBaseDataBulk
    {
        public QueryElementRequest Query { get; set; }
        public List<string> UserIdColumnSelector { get; set; }
    }
}
