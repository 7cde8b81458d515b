/*
 * Defines the text keys for the sent-notification screens: the notification list, the list of
 * parts for each recipient, a preview with one dialog per channel, and resend. Each string
 * defaults to its property name through nameof, and each nested object is created on construction.
 */
using Velranex.Core.Models.Language;

namespace Velranex.Communication.Models.Language
{
    public class SentNotificationLanguageModel : LanguageModelBase
    {
        public SentNotificationComponents Components { get; set; } = new SentNotificationComponents();
    }

    public class SentNotificationComponents
    {
        /// <summary>
        /// ErrorMessage is the only plain string at this level; the other properties are nested
        /// groups.
        /// </summary>
        public string ErrorMessage { get; set; } = nameof(ErrorMessage);
        public SentNotificationPreview SentPreview { get; set; } = new SentNotificationPreview();
        public SentNotificationPartList NotificationPartList { get; set; } = new SentNotificationPartList();
        public SentNotificationList NotificationList { get; set; } = new SentNotificationList();
        public ResendNotificationLM ResendNotification { get; set; } = new ResendNotificationLM();
    }

    public class SentNotificationPreview
    {
        /// <summary>
        /// SuccessSent and UnSuccessSent also exist in SentNotificationPartList, and the two pairs
        /// are separate keys.
        /// </summary>
        public string SuccessSent { get; set; } = nameof(SuccessSent);
        public string UnSuccessSent { get; set; } = nameof(UnSuccessSent);
        public SentEmailDialog SentEmailDialog { get; set; } = new SentEmailDialog();
        public SentSmsDialog SentSmsDialog { get; set; } = new SentSmsDialog();
        public SentPushDialog SentPushDialog { get; set; } = new SentPushDialog();
    }

    /// <summary>
    /// The three dialog classes label one sent email, SMS or push entry, but their names do not
    /// always match the fields of SentEmail, SentSms and SentPush; for example, the SMS dialog has
    /// Message where SentSms has Text.
    /// </summary>
    public class SentEmailDialog
    {
        public string SentEmail { get; set; } = nameof(SentEmail);
        public string Subject { get; set; } = nameof(Subject);
        public string Content { get; set; } = nameof(Content);
        public string RecipientEmailAddress { get; set; } = nameof(RecipientEmailAddress);
    }

    public class SentSmsDialog
    {
        public string SentSms { get; set; } = nameof(SentSms);
        public string Message { get; set; } = nameof(Message);
        public string RecipientPhoneNumber { get; set; } = nameof(RecipientPhoneNumber);
    }

    public class SentPushDialog
    {
        public string SentPush { get; set; } = nameof(SentPush);
        public string Type { get; set; } = nameof(Type);
        public string Title { get; set; } = nameof(Title);
        public string Content { get; set; } = nameof(Content);
        public string Image { get; set; } = nameof(Image);
    }

    public class SentNotificationPartList
    {
        public string Recipient { get; set; } = nameof(Recipient);
        public string SentStatus { get; set; } = nameof(SentStatus);
        public string SuccessSent { get; set; } = nameof(SuccessSent);
        public string UnSuccessSent { get; set; } = nameof(UnSuccessSent);
        public string Preview { get; set; } = nameof(Preview);
    }
}
