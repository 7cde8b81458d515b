/*
 * Declares the client calls for user relationships: a query-driven read that includes both users'
 * base data, a matching count, and create, update and delete by entry id. Each of the five calls
 * takes four optional callbacks, one each for success, logic error, syntax error and unspecified
 * error, and all of them default to null.
 */
using System.Linq.Expressions;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserRelationship;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user relationship endpoints.
    /// </summary>
    public interface IUserRelationshipService
    {
        /// <summary>
        /// The relationships the query selects, each with its type and the base data of both users.
        /// </summary>
        Task<List<UserRelationship>> GetWithUserData(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Counts the entries a QueryObject selects and returns the count as a long.
        /// </summary>
        Task<long> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The result is a nullable UserRelationship, so callers have to handle a null return.
        /// </summary>
        Task<UserRelationship?> Create(UserRelationship entry, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Takes the entry both before and after editing. excludedProperties names the properties
        /// to leave out as expressions, additionalExcludedProps names them as strings, and both
        /// default to null.
        /// </summary>
        Task<bool> Update(int entryId, UserRelationship oldEntry, UserRelationship newEntry, IEnumerable<Expression<Func<UserRelationship, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Identifies the entry only by its id and reports the outcome as a bool.
        /// </summary>
        Task<bool> Delete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
