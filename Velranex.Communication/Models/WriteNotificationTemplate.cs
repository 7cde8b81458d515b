/*
 * Pairs a notification template with its NotificationTemplateValidation result.
 */
namespace Velranex.Communication.Models
{
    public class WriteNotificationTemplate
    {
        public NotificationTemplateValidation ValidationResponse { get; set; }
        public NotificationTemplateModel NotificationTemplate { get; set; }
    }
}
