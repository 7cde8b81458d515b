/*
 * Sends user task operations to the backend as authenticated requests and passes each result to
 * IErrorService.ProcessCallbacks before returning a plain value. Both public Get overloads funnel
 * into one private Get that takes ready query parameters; the second overload adds a mergeQueries
 * flag. Update diffs the original and edited task as serialized UserTaskRequest objects and
 * patches only the changed fields. Completing, reopening and editing the remark each have their
 * own sub-path, because UserTaskRequest carries neither Status nor Remark.
 */
using System.Linq.Expressions;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Velranex.Core.Dtos.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.UserTask.Dtos.Request;
using Velranex.UserTask.Dtos.Response;
using Velranex.UserTask.Interfaces;

namespace Velranex.UserTask.Implementations.Services
{
    /// <summary>
    /// Client of the "user_task" endpoints: list and count with a query, create, patch, delete,
    /// completing manual tasks (one or several), reopening, and the remark.
    /// </summary>
    public class UserTaskService : IUserTaskService
    {
        /// <summary>
        /// Route segments, combined into lists such as [user_task, count], [user_task, id,
        /// complete], [user_task, complete] for several ids, [user_task, id, uncomplete] and
        /// [user_task, id, remark].
        /// </summary>
        private const string USER_TASK_PATH = "user_task";
        private const string COUNT_PATH = "count";
        private const string COMPLETE_PATH = "complete";
        private const string UNCOMPLETE_PATH = "uncomplete";
        private const string REMARK_PATH = "remark";
        /// <summary>
        /// Query parameter name that the mergeQueries overload of Get adds next to the query's own
        /// parameters.
        /// </summary>
        private const string MERGE_QUERIES_PARAM = "mergeQueries";

        /// <summary>
        /// Used only by Update's diff; enums such as Type and Priority serialize by name, so a
        /// patch carries the enum names rather than numbers.
        /// </summary>
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } });

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;
        private readonly IMapper mapper;

        public UserTaskService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService, IMapper mapper)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
            this.mapper = mapper;
        }

        /// <summary>
        /// A null query passes null parameters to the private Get.
        /// </summary>
        public Task<List<Models.UserTask>> Get(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
            => Get(query?.GetQueryParams(), onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

        public Task<List<Models.UserTask>> Get(bool mergeQueries, QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Starts from the query's parameters, or from an empty dictionary when there is no
            // query, so the flag can always be added.
            var parameters = query?.GetQueryParams() ?? new Dictionary<string, string>();
            // bool.ToString gives "True" or "False", which is lowered to "true" or "false". The
            // indexer overwrites a mergeQueries key the query may already hold, where Add would
            // throw.
            parameters[MERGE_QUERIES_PARAM] = mergeQueries.ToString().ToLowerInvariant();
            return Get(parameters, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
        }

        /// <summary>
        /// Shared by both public overloads; returns an empty list on failure or missing data, so
        /// only the callbacks tell an error apart from no tasks.
        /// </summary>
        private async Task<List<Models.UserTask>> Get(Dictionary<string, string>? parameters, BackendResultDelegate? onSuccess, BackendResultDelegate? onLogicError, BackendResultDelegate? onSyntaxError, BackendResultDelegate? onUnspecifiedError)
        {
            var result = await apiClient.SendAuthenticatedRequest<List<UserTaskResponse>, List<Models.UserTask>>(HttpMethod.Get, new List<string> { USER_TASK_PATH }, null, parameters);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<Models.UserTask>();
        }

        public async Task<long?> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest<long, long>(HttpMethod.Get, new List<string> { USER_TASK_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Null on failure, which keeps it apart from a count of 0.
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<Models.UserTask?> Create(Models.UserTask userTask, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Only UserTaskRequest's fields go into the POST body, so a Status or Remark set on
            // the model is not sent.
            var request = mapper.Map<UserTaskRequest>(userTask);
            var result = await apiClient.SendAuthenticatedJsonRequest<UserTaskResponse, Models.UserTask>(HttpMethod.Post, new List<string> { USER_TASK_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        /// <summary>
        /// Returns the task the backend sends back after a PATCH; returns the edited object itself,
        /// with no request and no callbacks, when nothing differs; returns null on failure.
        /// </summary>
        public async Task<Models.UserTask?> Update(int entryId, Models.UserTask original, Models.UserTask edited, IEnumerable<Expression<Func<Models.UserTask, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Same name extraction as for tags: x => x.Priority is boxed in a conversion whose
            // operand is the member, and a lambda that is not a member access adds null, which
            // matches no property.
            var excluded = (excludedProperties ?? Enumerable.Empty<Expression<Func<Models.UserTask, object>>>())
                .Select(x => ((x.Body as UnaryExpression)?.Operand ?? x.Body) is MemberExpression member ? member.Member.Name : null)
                .Concat(additionalExcludedProps ?? Enumerable.Empty<string>())
                .ToHashSet();

            // Both tasks pass through the same mapping and serializer, so only writable fields are
            // compared; edits to Status or Remark never show up in the diff.
            var before = JObject.FromObject(mapper.Map<UserTaskRequest>(original), serializer);
            var after = JObject.FromObject(mapper.Map<UserTaskRequest>(edited), serializer);
            // Example: raising Priority while Title and Deadline stay the same gives a patch that
            // holds only Priority, as its enum name.
            var changes = new JObject(after.Properties()
                .Where(x => !excluded.Contains(x.Name) && !JToken.DeepEquals(x.Value, before[x.Name]))
                .Select(x => new JProperty(x.Name, x.Value)));

            // Nothing to send: the task stays as it is.
            if (!changes.HasValues)
                return edited;

            // PATCH user_task/{entryId} with only the changed properties; the response is read
            // back as a task.
            var result = await apiClient.SendAuthenticatedJsonRequest<UserTaskResponse, Models.UserTask>(HttpMethod.Patch, new List<string> { USER_TASK_PATH, entryId.ToString() }, changes);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<bool> Delete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Delete, new List<string> { USER_TASK_PATH, entryId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> ManualUserTaskComplete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Completion has its own call because the request fields cannot set the status; the
            // POST has no body.
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Post, new List<string> { USER_TASK_PATH, entryId.ToString(), COMPLETE_PATH });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> ManualUserTaskCompleteMultiple(List<int> entryIds, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The ids go as a JSON array body in one request, and a single flag covers them all,
            // so false gives no outcome per task.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Post, new List<string> { USER_TASK_PATH, COMPLETE_PATH }, entryIds);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> UserTaskUncomplete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Counterpart of ManualUserTaskComplete; it uses the uncomplete sub-path, also with no
            // body.
            var result = await apiClient.SendAuthenticatedRequest(HttpMethod.Post, new List<string> { USER_TASK_PATH, entryId.ToString(), UNCOMPLETE_PATH });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> EditRemark(int entryId, string remark, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The remark is wrapped in a SingleStringDto on its own sub-path, since
            // UserTaskRequest has no Remark field and Update cannot change it.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { USER_TASK_PATH, entryId.ToString(), REMARK_PATH }, new SingleStringDto { String = remark });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }
    }
}
