/*
 * Client-side wrapper for the notification backend: each public method builds a path from the
 * segment constants, sends an authenticated request through the API client, and hands the result
 * and the caller's four callbacks to the error service. List readers fall back to an empty list
 * when a call fails. Two readers follow up with a second user-service lookup so each returned item
 * carries its user records. Send and count methods return the result data without checking
 * success, while resend, set-seen and mark-all-as-read report only the success flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Velranex.Communication.Dtos.Request;
using Velranex.Communication.Dtos.Response;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Shared;
using Velranex.Core.Dtos.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Communication.Implementations.Services
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Path segments passed to the API client as ordered lists. For example, {
        /// NOTIFICATION_PATH_PART, SENT_PATH_PART, COUNT_PATH } addresses notification/sent/count.
        /// </summary>
        public const string NOTIFICATION_PATH_PART = "notification";
        public const string SENT_PATH_PART = "sent";
        public const string SEND_PATH_PART = "send";
        public const string RESEND_PATH_PART = "resend";
        public const string TEMPLATE_PATH_PART = "template";
        public const string EXTERNAL_PATH_PART = "external";
        public const string NOTIFICATIONPARTS_PATH_PART = "notificationparts";
        public const string SET_SEEN = "set_seen";
        public const string MARK_ALL_AS_READ = "mark_all_as_read";
        public const string COUNT_PATH = "count";

        private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;
        private readonly IUserService userService;
        private readonly IErrorService errorService;
        private readonly IMapper mapper;

        public NotificationService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IUserService userService, IErrorService errorService, IMapper mapper)
        {
            this.authenticatedApiClientService = authenticatedApiClientService;
            this.userService = userService;
            this.errorService = errorService;
            this.mapper = mapper;
        }

        /// <summary>
        /// Loads the parts of one sent notification and attaches each part's user. The same
        /// callback set is passed to both the parts request and the user lookup, so callers'
        /// handlers see two backend results.
        /// </summary>
        public async Task<List<SentNotificationPart>> GetSentNotificationPartsForSentNotification(int sentNotificationId, BackendResultDelegate onSuccess = null,
                                      BackendResultDelegate onLogicError = null,
                                      BackendResultDelegate onSyntaxError = null,
                                      BackendResultDelegate onUnspecifiedError = null)
        {      
            var queryObject = new QueryObject() { };
            queryObject.AddFilter("SentNotificationEntryId", sentNotificationId);

            var notificationParts = await GetSentNotificationParts(queryObject, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // Returning early skips the user lookup, so no request is sent with an empty In
            // filter.
            if (notificationParts.Count == 0)
            {
                return new List<SentNotificationPart>();
            }

            // Builds one In filter over distinct non-null user ids. For example, parts with
            // UserIds 5, 5, null and 8 produce EntryId In {5, 8}, so the users come back in a
            // single request.
            var query = QueryObject.CreateNew()
                .AddFilter("EntryId",
                    notificationParts.Where(x => x.UserId != null).Select(x => x.UserId).Distinct(), FilterType.In);
            var result = await userService.GetUserBaseData(query, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);


            // Parts whose UserId is null or missing from the lookup get a null User, because
            // FirstOrDefault yields the default when nothing matches.
            notificationParts.ForEach(x => x.User = result.FirstOrDefault(y => y.EntryId == x.UserId));


            return notificationParts;
        }

        /// <summary>
        /// Returns an empty list, never null, when the call fails or carries no data. Callers can
        /// iterate the result without a null check.
        /// </summary>
        public async Task<List<SentNotificationPart>> GetSentNotificationParts(QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // A null query sends no query parameters, so the backend's unfiltered listing is
            // requested.
            var result =
                await authenticatedApiClientService
                    .SendAuthenticatedRequest<List<SentNotificationPartResponse>, List<SentNotificationPart>>(
                        method: HttpMethod.Get,
                        path: new List<string> { NOTIFICATION_PATH_PART, NOTIFICATIONPARTS_PATH_PART },
                        queryParams: query?.GetQueryParams());

            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            if (result.IsSuccessful && result.Data != null)
            {
                return result.Data;
            }

            return new List<SentNotificationPart>();
        }

        /// <summary>
        /// Fetches the sent notifications matching the query definitions
        /// </summary>
        public async Task<List<SentNotification>> GetSentNotifications(QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var result =
                await authenticatedApiClientService
                    .SendAuthenticatedRequest<List<SentNotificationResponse>, List<SentNotification>>(
                        method: HttpMethod.Get,
                        path: new List<string> { NOTIFICATION_PATH_PART, SENT_PATH_PART },
                        queryParams: query?.GetQueryParams());

            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);


            // Failure, null data and an empty page all end here. This also keeps the user lookup
            // below from running with no ids.
            if (!result.IsSuccessful || result.Data == null || result.Data.Count == 0)
            {
                return new List<SentNotification>();
            }

            // Sender and owner ids are merged before deduplication. For example, notifications
            // (sender 3, owner 7) and (sender 3, owner 3) produce EntryId In {3, 7}.
            var userIdsQuery = QueryObject.CreateNew()
                .AddFilter("EntryId", result.Data.SelectMany(x => new List<int> { x.SenderId, x.OwnerId }).Distinct(), FilterType.In);
            // Unlike the parts method, this lookup receives no callbacks, so its errors do not
            // reach the caller's handlers.
            var userIds = await userService.GetUserBaseData(userIdsQuery);

            // Sender and Owner stay null for ids the user lookup did not return.
            result.Data.ForEach(x =>
            {
                x.Sender = userIds.FirstOrDefault(y => y.EntryId == x.SenderId);
                x.Owner = userIds.FirstOrDefault(y => y.EntryId == x.OwnerId);
            });

            return result.Data;
        }

        /// <summary>
        /// Maps the domain object to its request DTO with AutoMapper and posts it as JSON to
        /// notification/send/template.
        /// </summary>
        public async Task<SentNotification> SendNotificationTemplateToUsers(SendTemplateNotification sendTemplate,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var sendRequest = mapper.Map<SendTemplateNotificationRequest>(sendTemplate);

            var result =
                await authenticatedApiClientService
                    .SendAuthenticatedJsonRequest<SentNotificationResponse, SentNotification>(
                        method: HttpMethod.Post,
                        path: new List<string> { NOTIFICATION_PATH_PART, SEND_PATH_PART, TEMPLATE_PATH_PART },
                        postParams: sendRequest
                    );

            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // Data is returned without checking IsSuccessful, unlike the list readers. On failure
            // the caller gets whatever Data holds and should rely on the callbacks.
            return result.Data;
        }
        
        /// <summary>
        /// Same flow as the user-targeted send, but the request type and the extra external segment
        /// select the backend endpoint for external recipients.
        /// </summary>
        public async Task<SentNotification> SendNotificationTemplateToExternal(SendExternalTemplateNotification extNoti,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = mapper.Map<SendExternalTemplateNotificationRequest>(extNoti);

            var result =
                await authenticatedApiClientService
                    .SendAuthenticatedJsonRequest<SentNotificationResponse, SentNotification>(
                        method: HttpMethod.Post,
                        path: new List<string> { NOTIFICATION_PATH_PART, SEND_PATH_PART, TEMPLATE_PATH_PART,EXTERNAL_PATH_PART },
                        postParams: request);

            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.Data;
        }

        /// <summary>
        /// Uses the non-generic request overload, so no response body is mapped and only the
        /// success flag is returned.
        /// </summary>
        public async Task<bool> ResendNotification(ResendNotification resend,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var request = mapper.Map<ResendNotificationRequest>(resend);

            var result = await authenticatedApiClientService.SendAuthenticatedJsonRequest(HttpMethod.Post,
                new List<string> { NOTIFICATION_PATH_PART, RESEND_PATH_PART },
                postParams: request);

            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        /// <summary>
        /// The entry id is a path segment and the enum's ToString name is sent as the openType
        /// query parameter. For example, entry 12 posts to notification/set_seen/12.
        /// </summary>
        public async Task<bool> NotificationSetSeen(OpenType openType, int entryId,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var result =
                await authenticatedApiClientService.SendAuthenticatedRequest(HttpMethod.Post,
                    new List<string> { NOTIFICATION_PATH_PART, SET_SEEN, entryId.ToString() },
                    queryParams: new Dictionary<string, string> { { "openType", openType.ToString() } }
                );

            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        /// <summary>
        /// With no targetId, the current user's id is used instead. The own-user lookup receives
        /// the same callbacks, so a failure there is reported before this method returns false.
        /// </summary>
        public async Task<bool> MarkAllAsRead(OpenType openType, int? targetId = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            if (targetId == null)
            {
                var user = await userService.GetOwnUser(onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
                targetId = user?.EntryId;
            }

            // Still null means the own-user lookup gave no user or no id. No request is sent and
            // false is returned.
            if (targetId == null)
            {
                return false;
            }

            var result =
                await authenticatedApiClientService.SendAuthenticatedRequest(HttpMethod.Post,
                    new List<string> { NOTIFICATION_PATH_PART, MARK_ALL_AS_READ, targetId.ToString() },
                    queryParams: new Dictionary<string, string> { { "openType", openType.ToString() } }
                );


            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return result.IsSuccessful;
        }

        /// <summary>
        /// Calls the backend endpoint to get the count of the sent notification query
        /// </summary>
        public async Task<long> GetSentCount(QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            var response = await authenticatedApiClientService.SendAuthenticatedRequest<long, long>(
                method: HttpMethod.Get,
                path: new List<string> { NOTIFICATION_PATH_PART, SENT_PATH_PART, COUNT_PATH },
                queryParams: query?.GetQueryParams());

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            // The count is returned without checking IsSuccessful, so on failure it is whatever
            // Data holds.
            return response.Data;
        }

        /// <summary>
        /// Calls the backend endpoint to get the count of the notification parts query
        /// </summary>
        public async Task<long> GetNotificationPartsCount(QueryObject query = null,
            BackendResultDelegate onSuccess = null,
            BackendResultDelegate onLogicError = null,
            BackendResultDelegate onSyntaxError = null,
            BackendResultDelegate onUnspecifiedError = null)
        {
            // Same request shape as GetSentCount but under the notificationparts segment. The
            // query should use the filters of the matching list call so the count agrees with it.
            var response = await authenticatedApiClientService.SendAuthenticatedRequest<long, long>
            (
                method: HttpMethod.Get,
                    path: new List<string> { NOTIFICATION_PATH_PART, NOTIFICATIONPARTS_PATH_PART, COUNT_PATH },
                    queryParams: query?.GetQueryParams()
            );

            await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

            return response.Data;
        }
    }
}
