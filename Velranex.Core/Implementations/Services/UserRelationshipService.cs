/*
 * Builds on CrudService, given the same client, error service and AutoMapper mapper, and points it
 * at the user_relationship path for UserRelationship. GetWithUserData adds a list call that asks
 * the backend to include both users' base data.
 */
using AutoMapper;
using Velranex.Core.Dtos.UserRelationship;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserRelationship;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user relationship endpoints ("user_relationship").
    /// </summary>
    public class UserRelationshipService : CrudService<UserRelationship, UserRelationshipRequest, UserRelationshipResponse>, IUserRelationshipService
    {
        private const string USER_RELATIONSHIP_PATH = "user_relationship";

        /// <summary>
        /// The map holds one entry, so UserRelationship is the only model type given a path here.
        /// </summary>
        protected override Dictionary<Type, string> ModelsToPaths { get; } = new() { [typeof(UserRelationship)] = USER_RELATIONSHIP_PATH };

        public UserRelationshipService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper)
            : base(authenticatedApiClientService, errorService, mapper)
        {
        }

        /// <summary>
        /// With IncludeUserBaseData the backend answers with the relationship model itself: the
        /// ids, the type and both users' base data.
        /// </summary>
        public async Task<List<UserRelationship>> GetWithUserData(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // A null query starts from an empty dictionary, and the include flag is set to true
            // whatever the query held.
            var queryParams = query?.GetQueryParams() ?? new Dictionary<string, string>();
            queryParams[QUERY_PARAM_INCLUDE_USER_BASE_DATA] = "true";
            // Both type arguments are UserRelationship, so the answer is read straight into the
            // model with no response type in between.
            var result = await AuthenticatedApiClientService.SendAuthenticatedRequest<List<UserRelationship>, List<UserRelationship>>(
                HttpMethod.Get, new List<string> { USER_RELATIONSHIP_PATH }, null, queryParams);
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure or missing data gives an empty list, never null.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<UserRelationship>();
        }
    }
}
