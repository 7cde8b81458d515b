namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// The answer to a template create or edit: the stored template and the checks of its texts.
    /// </summary>
    public class WriteNotificationTemplateResponse
    {
        public NotificationTemplateValidationResponse ValidationResponse { get; set; }
        public NotificationTemplateResponse NotificationTemplate { get; set; }
    }
}
