/*
 * Defines the text keys for the incoming-notifications screen as a tree of nested objects rooted
 * in IncomingNotificationLanguageModel. Each string defaults to its own property name through
 * nameof, so an untranslated entry shows its key. Each nested object is created up front, so no
 * branch of the tree is null after construction.
 */
using Velranex.Core.Models.Language;

namespace Velranex.Communication.Models.Language
{
    public class IncomingNotificationLanguageModel : LanguageModelBase
    {
        public IncomingNotificationComponents Components { get; set; } = new IncomingNotificationComponents();
        public Widgets Widgets { get; set; } = new Widgets();
    }

    public class IncomingNotificationComponents
    {
        public IncomingNotificationList NotificationList { get; set; } = new IncomingNotificationList();
        /// <summary>
        /// Renaming any of these properties also changes its default text, because that value comes
        /// from nameof.
        /// </summary>
        public string MarkAllAsRead { get; set; } = nameof(MarkAllAsRead);
    }

    public class Widgets
    {
        public string YouHave { get; set; } = nameof(YouHave);
        public string UnReadNotifications { get; set; } = nameof(UnReadNotifications);
    }

    public class IncomingNotificationList
    {
        public string EntryId { get; set; } = nameof(EntryId);
        public string Seen { get; set; } = nameof(Seen);
        public string Email { get; set; } = nameof(Email);
        public string EmailRead { get; set; } = nameof(EmailRead);
        public string Sms { get; set; } = nameof(Sms);
        public string SmsRead { get; set; } = nameof(SmsRead);
        public string Push { get; set; } = nameof(Push);
        public string PushRead { get; set; } = nameof(PushRead);
        public string IncomingAt { get; set; } = nameof(IncomingAt);
        public string UnRead { get; set; } = nameof(UnRead);
        public string Read { get; set; } = nameof(Read);
        public string Subject { get; set; } = nameof(Subject);
        public string NoSubject { get; set; } = nameof(NoSubject);
    }
}
