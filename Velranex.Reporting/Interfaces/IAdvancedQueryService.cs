using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Reporting.Models.Bulk;
using Velranex.Reporting.Models.Query;

namespace Velranex.Reporting.Interfaces
{
    /// <summary>
    /// Runs advanced (query tree) queries at the backend: the conditions offered for a type, the
    /// users a query matches and their count, and a template sent to all of them.
    /// </summary>
    public interface IAdvancedQueryService
    {
        Task<List<QueryTemplate>> GetQueryTemplates(string typeName, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// The matched users; only the paging (limit, offset) of the query is used.
        /// </summary>
        Task<IEnumerable<UserBaseData>> GetUserBaseDataBulk(UserBaseDataBulk bulk, QueryObject query, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<int> GetUserBaseDataCount(UserBaseDataBulk bulk, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<bool> SendTemplateNotificationBulk(SendTemplateNotificationBulk bulk, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
