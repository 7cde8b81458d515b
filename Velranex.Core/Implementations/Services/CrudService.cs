using System.Linq.Expressions;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Base of a service client whose model is one backend collection: get by id, count, create,
    /// update (a PATCH of the changed properties only) and delete under the path that
    /// <see cref="ModelsToPaths"/> gives for the model. Models travel as TRequest and come back as
    /// TResponse, mapped by AutoMapper.
    /// </summary>
    public abstract class CrudService<TModel, TRequest, TResponse> where TModel : EntityBase
    {
        protected const string COUNT_PATH = "count";
        protected const string QUERY_PARAM_INCLUDE_USER_BASE_DATA = "IncludeUserBaseData";

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() }
        });

        protected IAuthenticatedApiClientServiceV2 AuthenticatedApiClientService { get; }
        protected IErrorService ErrorService { get; }
        protected IMapper Mapper { get; }

        /// <summary>
        /// The collection path of each model type this service handles.
        /// </summary>
        protected abstract Dictionary<Type, string> ModelsToPaths { get; }

        protected CrudService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper)
        {
            AuthenticatedApiClientService = authenticatedApiClientService;
            ErrorService = errorService;
            Mapper = mapper;
        }

        private string ModelPath => ModelsToPaths[typeof(TModel)];

        /// <summary>
        /// One entry, or null when the call fails; with includeUserBaseData the backend fills the
        /// users' base data in the entry.
        /// </summary>
        public virtual async Task<TModel?> GetById(int entryId, bool includeUserBaseData = false,
            BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await AuthenticatedApiClientService.SendAuthenticatedRequest<TResponse, TModel>(
                HttpMethod.Get, new List<string> { ModelPath, entryId.ToString() }, null,
                includeUserBaseData ? new Dictionary<string, string> { { QUERY_PARAM_INCLUDE_USER_BASE_DATA, "true" } } : null);
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : default;
        }

        /// <summary>
        /// The number of entries the query's filters match; 0 when the call fails.
        /// </summary>
        public virtual async Task<long> GetCount(QueryObject query,
            BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await AuthenticatedApiClientService.SendAuthenticatedRequest<long, long>(
                HttpMethod.Get, new List<string> { ModelPath, COUNT_PATH }, null, query?.GetQueryParams());
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : 0;
        }

        /// <summary>
        /// Creates the entry; returns it as stored (with its EntryId), or null when the call fails.
        /// </summary>
        public virtual async Task<TModel?> Create(TModel entry,
            BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await AuthenticatedApiClientService.SendAuthenticatedJsonRequest<TResponse, TModel>(
                HttpMethod.Post, new List<string> { ModelPath }, Mapper.Map<TRequest>(entry));
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : default;
        }

        /// <summary>
        /// Sends the properties in which newEntry differs from oldEntry, except the excluded ones
        /// (given as selectors or by name). Nothing changed counts as a successful update and sends
        /// nothing.
        /// </summary>
        public virtual async Task<bool> Update(int entryId, TModel oldEntry, TModel newEntry,
            IEnumerable<Expression<Func<TModel, object>>>? excludedProperties = null,
            IEnumerable<string>? additionalExcludedProps = null,
            BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var excluded = new HashSet<string>(
                (excludedProperties ?? Enumerable.Empty<Expression<Func<TModel, object>>>()).Select(PropertyName)
                .Concat(additionalExcludedProps ?? Enumerable.Empty<string>()), StringComparer.OrdinalIgnoreCase);

            var oldValues = JObject.FromObject(Mapper.Map<TRequest>(oldEntry)!, serializer);
            var newValues = JObject.FromObject(Mapper.Map<TRequest>(newEntry)!, serializer);
            var changes = new JObject();
            foreach (var property in newValues.Properties())
            {
                if (!excluded.Contains(property.Name) && !JToken.DeepEquals(property.Value, oldValues[property.Name]))
                    changes[property.Name] = property.Value;
            }

            if (!changes.HasValues)
                return true;

            var result = await AuthenticatedApiClientService.SendAuthenticatedJsonRequest(
                HttpMethod.Patch, new List<string> { ModelPath, entryId.ToString() }, changes);
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public virtual async Task<bool> Delete(int entryId,
            BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null,
            BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await AuthenticatedApiClientService.SendAuthenticatedRequest(
                HttpMethod.Delete, new List<string> { ModelPath, entryId.ToString() });
            await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        private static string PropertyName(Expression<Func<TModel, object>> selector)
        {
            var body = selector.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : selector.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
