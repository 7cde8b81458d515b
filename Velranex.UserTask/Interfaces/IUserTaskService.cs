using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.UserTask.Interfaces
{
    /// <summary>
    /// Client of the backend's user task endpoints. Each call runs the given callbacks with the
    /// backend's result (IErrorService.ProcessCallbacks); on failure it returns an empty list,
    /// null or false.
    /// </summary>
    public interface IUserTaskService
    {
        Task<List<Models.UserTask>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The list with the mergeQueries URL parameter set as given.
        /// </summary>
        Task<List<Models.UserTask>> Get(bool mergeQueries, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<long?> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<Models.UserTask?> Create(Models.UserTask userTask, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Sends the fields that differ between the original and the edited task, less the excluded
        /// ones; returns the task as the backend stored it.
        /// </summary>
        Task<Models.UserTask?> Update(int entryId, Models.UserTask original, Models.UserTask edited, IEnumerable<Expression<Func<Models.UserTask, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> Delete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> ManualUserTaskComplete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> ManualUserTaskCompleteMultiple(List<int> entryIds, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Reopens a completed task.
        /// </summary>
        Task<bool> UserTaskUncomplete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> EditRemark(int entryId, string remark, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
