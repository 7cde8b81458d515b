/*
 * Lists the catalogue models found by reflection and fetches the entries of one catalogue with GET
 * base/<name>. Entries come back either typed through a generic parameter or as EntityBase objects
 * for a Type known only at run time. The name in the path is looked up in the DTO assembly on each
 * call. A failed call or missing data gives an empty list, after the error service has handled the
 * callbacks.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the backend's base endpoints.
    /// </summary>
    public class BaseService : IBaseService
    {
        private const string BASE_PATH = "base";
        private const string RESPONSE_SUFFIX = "Response";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public BaseService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        /// <summary>
        /// Every catalogue model of Models.Bases (and its Eeszt and Neak folders).
        /// </summary>
        public List<Type> BaseTypes { get; } = typeof(EntityBase).Assembly.GetTypes()
            .Where(x => x.IsClass && !x.IsAbstract && typeof(EntityBase).IsAssignableFrom(x) && x.Namespace?.StartsWith("Velranex.Core.Models.Bases") == true)
            .OrderBy(x => x.Name)
            .ToList();

        public async Task<List<T>> GetBase<T>(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The query's filters become query parameters; with a null query no parameters are
            // sent.
            var result = await apiClient.SendAuthenticatedRequest<List<T>, List<T>>(HttpMethod.Get, new List<string> { BASE_PATH, GetBaseName(typeof(T)) }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<T>();
        }

        public async Task<List<EntityBase>> GetBase(Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The entries arrive as raw JSON objects, and each is converted to baseType with
            // Newtonsoft's default settings and then cast. A baseType that isn't an EntityBase
            // makes the cast throw.
            var result = await apiClient.SendAuthenticatedRequest<List<JObject>, List<JObject>>(HttpMethod.Get, new List<string> { BASE_PATH, GetBaseName(baseType) }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data.Select(x => (EntityBase)x.ToObject(baseType)!).ToList() : new List<EntityBase>();
        }

        /// <summary>
        /// The catalogue's name in the path: the BaseName of the model's response DTO (e.g.
        /// "Medicineagent" for MedicineAgent), else the model's type name.
        /// </summary>
        private static string GetBaseName(Type modelType)
        {
            // Searches the DTO assembly on every call for a type named after the model plus
            // Response, e.g. MedicineAgentResponse, whose namespace starts with
            // Velranex.Core.Dtos.Base. The first match wins. With no match, or a match that lacks
            // BaseNameAttribute, the model's own name is used.
            var dto = typeof(BaseNameAttribute).Assembly.GetTypes()
                .FirstOrDefault(x => x.Name == modelType.Name + RESPONSE_SUFFIX && x.Namespace?.StartsWith("Velranex.Core.Dtos.Base") == true);
            return dto?.GetCustomAttribute<BaseNameAttribute>()?.Name ?? modelType.Name;
        }
    }
}
