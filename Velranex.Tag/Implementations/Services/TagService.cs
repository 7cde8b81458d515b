/*
 * Sends tag operations to the backend as authenticated requests and hands each result to
 * IErrorService.ProcessCallbacks before returning a plain list, count, tag or flag. Create and
 * Update map the model to TagRequest first, so only writable fields leave the client. Update also
 * serializes the original and edited tag to JSON and patches only the fields that differ. Every
 * method that sends a request awaits the callbacks before it returns, so their work is done before
 * the caller goes on.
 */
using System.Linq.Expressions;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Tag.Dtos.Request;
using Velranex.Tag.Dtos.Response;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tag.Implementations.Services
{
    /// <summary>
    /// Client of the "tag" endpoints: list and count with a query, create, patch, delete, and
    /// putting a tag on a user or taking it off ("tag/user/{userId}/{tagId}").
    /// </summary>
    public class TagService : ITagService
    {
        /// <summary>
        /// Route segments; each call passes its own list, such as [tag, count] or [tag, user,
        /// userId, tagId].
        /// </summary>
        private const string TAG_PATH = "tag";
        private const string COUNT_PATH = "count";
        private const string USER_PATH = "user";

        /// <summary>
        /// Used by Update's diff and shared by all instances; StringEnumConverter writes enums by
        /// name, so Type is compared and patched as "Patient" rather than as a number.
        /// </summary>
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } });

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;
        private readonly IMapper mapper;

        public TagService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService, IMapper mapper)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
            this.mapper = mapper;
        }

        /// <summary>
        /// Returns an empty list both on failure and when the backend sends no data, so only the
        /// callbacks tell an error apart from no matching tags; a null query passes null
        /// parameters.
        /// </summary>
        public async Task<List<Models.Tag>> Get(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<List<TagResponse>, List<Models.Tag>>(HttpMethod.Get, new List<string> { TAG_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<Models.Tag>();
        }

        /// <summary>
        /// Null means the call failed, which keeps it apart from a real count of 0.
        /// </summary>
        public async Task<long?> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<long, long>(HttpMethod.Get, new List<string> { TAG_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<Models.Tag?> Create(Models.Tag tag, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The POST body holds only what TagRequest carries, not the whole model.
            var request = mapper.Map<TagRequest>(tag);
            var result = await apiClient.SendAuthenticatedJsonRequest<TagResponse, Models.Tag>(HttpMethod.Post, new List<string> { TAG_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // On success this is the tag the backend returned, not the object passed in; null on
            // failure.
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<bool> Update(int entryId, Models.Tag original, Models.Tag edited, IEnumerable<Expression<Func<Models.Tag, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Turns each excluded lambda into a property name: x => x.Type is wrapped in a boxing
            // conversion whose operand holds the member, while x => x.ColorCode is the member
            // itself. Any other body adds null, which matches no property.
            var excluded = (excludedProperties ?? Enumerable.Empty<Expression<Func<Models.Tag, object>>>())
                .Select(x => ((x.Body as UnaryExpression)?.Operand ?? x.Body) is MemberExpression member ? member.Member.Name : null)
                .Concat(additionalExcludedProps ?? Enumerable.Empty<string>())
                .ToHashSet();

            // Both sides use the same mapping and serializer, so the diff sees only writable
            // fields, in their JSON form.
            var before = JObject.FromObject(mapper.Map<TagRequest>(original), serializer);
            var after = JObject.FromObject(mapper.Map<TagRequest>(edited), serializer);
            // Example: ColorCode changed from "#ffffff" to "#000000" with Name and Type unchanged
            // gives {"ColorCode":"#000000"}.
            var changes = new JObject(after.Properties()
                .Where(x => !excluded.Contains(x.Name) && !JToken.DeepEquals(x.Value, before[x.Name]))
                .Select(x => new JProperty(x.Name, x.Value)));

            // Nothing to send: the tag stays as it is.
            if (!changes.HasValues)
                return true;

            // PATCH tag/{entryId} with just the changed properties; no tag is read back, so Update
            // reports only success.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { TAG_PATH, entryId.ToString() }, changes);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> Delete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, new List<string> { TAG_PATH, entryId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> AddTagToUser(int userId, int tagId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // POST puts the tag on the user; RemoveTagFromUser sends DELETE to the same segments.
            // Neither call has a body.
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Post, new List<string> { TAG_PATH, USER_PATH, userId.ToString(), tagId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> RemoveTagFromUser(int userId, int tagId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, new List<string> { TAG_PATH, USER_PATH, userId.ToString(), tagId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }
    }
}
