/*
 * Declares the notification template operations: listing and counting by an optional query,
 * reading one template by id, creating, editing by id and deleting by id. Create and edit return a
 * WriteNotificationTemplate rather than the template model. Every method takes four optional
 * result callbacks, each defaulting to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Communication.Models;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Communication.Interfaces.Services
{
    /// <summary>
    /// Lists, counts, creates, edits and deletes notification templates.
    /// </summary>
    public interface INotificationTemplateService
    {
        /// <summary>
        /// The result type differs from the template model passed in, so a caller reads the saved
        /// template out of the returned object.
        /// </summary>
        Task<WriteNotificationTemplate> CreateNotificationTemplate(NotificationTemplateModel template, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<List<NotificationTemplateModel>> GetNotificationTemplates(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        Task<NotificationTemplateModel> GetNotificationTemplateById(int templateId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// The template's id is a separate argument next to the edited model.
        /// </summary>
        Task<WriteNotificationTemplate> EditNotificationTemplate(int templateId, NotificationTemplateModel template, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Reports the outcome only as a bool, so the deleted template is not handed back.
        /// </summary>
        Task<bool> DeleteNotificationTemplateById(int templateId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);

        /// <summary>
        /// Without a query, null is passed on.
        /// </summary>
        Task<long> GetCount(QueryObject query = null, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
