/*
 * Declares the notification operations the client calls: sending a template to users or to
 * external contacts, resending, reading sent notifications and their parts, counting them, and
 * marking parts as seen. Every method returns a Task and takes four optional backend result
 * callbacks, each defaulting to null. The list and count methods take an optional QueryObject, so
 * a call without one passes null for the query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Communication.Models;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Communication.Interfaces.Services
{
    /// <summary>
    /// Sends template notifications to users and external contacts, resends them, and reads the
    /// sent notifications and their per-recipient parts.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Takes the id of one sent notification and returns its parts. GetSentNotificationParts
        /// below selects parts by query instead.
        /// </summary>
        Task<List<SentNotificationPart>> GetSentNotificationPartsForSentNotification(int sentNotificationId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<List<SentNotificationPart>> GetSentNotificationParts(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<List<SentNotification>> GetSentNotifications(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Returns the SentNotification record for the send. SendNotificationTemplateToExternal
        /// below takes external contacts rather than a user template send.
        /// </summary>
        Task<SentNotification> SendNotificationTemplateToUsers(SendTemplateNotification sendTemplate, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<SentNotification> SendNotificationTemplateToExternal(SendExternalTemplateNotification extNoti, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Reports the outcome as a bool and does not return a new SentNotification.
        /// </summary>
        Task<bool> ResendNotification(ResendNotification resend, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Marks the caller's parts of the sent notification (its id, not a part's) as seen.
        /// </summary>
        Task<bool> NotificationSetSeen(OpenType openType, int entryId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Marks every part of the user (the caller when targetId is null) as seen.
        /// </summary>
        Task<bool> MarkAllAsRead(OpenType openType, int? targetId = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Counts come back as long. The DataGrid's FilteredItemsCount expects an int, so a caller
        /// feeding that grid has to narrow this value.
        /// </summary>
        Task<long> GetSentCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Also long. It counts parts, not the sent notifications that GetSentCount counts.
        /// </summary>
        Task<long> GetNotificationPartsCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
