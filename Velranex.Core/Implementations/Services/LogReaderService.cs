/*
 * Reads event log entries and their count from the backend, with an optional QueryObject turned
 * into query parameters. Both calls run the callback for the result kind before returning.
 */
using Velranex.Core.Dtos.Logging;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Logging;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's event log endpoints ("event_log").
    /// </summary>
    public class LogReaderService : ILogReaderService
    {
        private const string EVENT_LOG_PATH = "event_log";
        private const string COUNT_PATH = "count";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public LogReaderService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<List<BackendEventLogEntry>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // A null query sends no query parameters. Entries are mapped from
            // EventLogEntryResponse to BackendEventLogEntry.
            var result = await apiClient.SendAuthenticatedRequest<List<EventLogEntryResponse>, List<BackendEventLogEntry>>(HttpMethod.Get, new List<string> { EVENT_LOG_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure or missing data gives an empty list, never null, so callers can enumerate
            // the result directly.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<BackendEventLogEntry>();
        }

        public async Task<long> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<long, long>(HttpMethod.Get, new List<string> { EVENT_LOG_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure gives 0, so the return value alone cannot tell a failed count from an empty
            // log; the callbacks tell them apart.
            return result.IsSuccessful ? result.Data : 0;
        }
    }
}
