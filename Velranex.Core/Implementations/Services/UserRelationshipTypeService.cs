/*
 * Builds on CrudService, pointed at user_relationship_type for UserRelationshipType, and adds a
 * list call. The list is a GET with an optional QueryObject turned into query parameters, mapped
 * from UserRelationshipTypeResponse to UserRelationshipType.
 */
using AutoMapper;
using Velranex.Core.Dtos.UserRelationship;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserRelationship;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's user relationship type endpoints ("user_relationship_type").
    /// </summary>
    public class UserRelationshipTypeService : CrudService<UserRelationshipType, UserRelationshipTypeRequest, UserRelationshipTypeResponse>, IUserRelationshipTypeService
    {
        private const string USER_RELATIONSHIP_TYPE_PATH = "user_relationship_type";

        /// <summary>
        /// One entry only: UserRelationshipType is the model type given a path.
        /// </summary>
        protected override Dictionary<Type, string> ModelsToPaths { get; } = new() { [typeof(UserRelationshipType)] = USER_RELATIONSHIP_TYPE_PATH };

        public UserRelationshipTypeService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper)
            : base(authenticatedApiClientService, errorService, mapper)
        {
        }

        public async Task<List<UserRelationshipType>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Uses the client and error service kept by the base class; a null query sends no
            // parameters.
            var result = await AuthenticatedApiClientService.SendAuthenticatedRequest<List<UserRelationshipTypeResponse>, List<UserRelationshipType>>(
                HttpMethod.Get, new List<string> { USER_RELATIONSHIP_TYPE_PATH }, null, query?.GetQueryParams());
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure or missing data gives an empty list, never null.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<UserRelationshipType>();
        }
    }
}
