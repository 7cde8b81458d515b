/*
 * Declares the client calls for user relationship types: a query-driven read and count, a create,
 * and an update by entry id. Each call takes four optional outcome callbacks, and all of them
 * default to null.
 */
using System.Linq.Expressions;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserRelationship;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's user relationship type endpoints.
    /// </summary>
    public interface IUserRelationshipTypeService
    {
        /// <summary>
        /// The query decides which types are returned.
        /// </summary>
        Task<List<UserRelationshipType>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Returns the count as a long for the same kind of QueryObject that Get takes.
        /// </summary>
        Task<long> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The result is nullable, so callers have to handle a null return.
        /// </summary>
        Task<UserRelationshipType?> Create(UserRelationshipType entry, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Takes both the old and the new entry, plus optional exclusions given as expressions and
        /// as property-name strings.
        /// </summary>
        Task<bool> Update(int entryId, UserRelationshipType oldEntry, UserRelationshipType newEntry, IEnumerable<Expression<Func<UserRelationshipType, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
