using Velranex.Core.Models.Logging;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's log reader endpoints.
    /// </summary>
    public interface ILogReaderService
    {
        /// <summary>
        /// The event log entries the query selects; a filter "IncludeUserBaseData" = true asks for
        /// the acting users' base data with them.
        /// </summary>
        Task<List<BackendEventLogEntry>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<long> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
