using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Tag.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's tag endpoints. Each call runs the given callbacks with the
    /// backend's result (IErrorService.ProcessCallbacks); on failure it returns an empty list,
    /// null or false.
    /// </summary>
    public interface ITagService
    {
        /// <summary>
        /// The tags the query selects; without a query, all tags.
        /// </summary>
        Task<List<Models.Tag>> Get(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<long?> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<Models.Tag?> Create(Models.Tag tag, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Sends the fields that differ between the original and the edited tag, less the excluded
        /// ones; true when the backend took them (or nothing changed).
        /// </summary>
        Task<bool> Update(int entryId, Models.Tag original, Models.Tag edited, IEnumerable<Expression<Func<Models.Tag, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> Delete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> AddTagToUser(int userId, int tagId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> RemoveTagFromUser(int userId, int tagId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
