/*
 * Defines the text keys for the notification manager's pages, menu and user table. Each string
 * defaults to its property name through nameof, and each nested object is created on construction.
 */
using Velranex.Core.Models.Language;

namespace Velranex.Communication.Models.Language
{
    public class NotificationManagerLanguageModel : LanguageModelBase
    {
        public NotificationManagerPages Pages { get; set; } = new NotificationManagerPages();
        /// <summary>
        /// The property is named UserTable but its type is NotificationManagerTable, so look up
        /// that type when adding a column key.
        /// </summary>
        public NotificationManagerMenu Menu { get; set; } = new NotificationManagerMenu();
        public NotificationManagerTable UserTable { get; set; } = new NotificationManagerTable();
    }

    public class NotificationManagerPages
    {
        public NotificationManager NotificationManager { get; set; } = new NotificationManager();
    }

    public class NotificationManagerMenu
    {
        /// <summary>
        /// ManageTemplates, MassNotificationsSend, SentNotifications, IncomingNotifications and
        /// SendNotifications repeat in the NotificationManager class, and each copy is translated
        /// on its own.
        /// </summary>
        public string NotificationTemplateManager { get; set; } = nameof(NotificationTemplateManager);
        public string ManageTemplates { get; set; } = nameof(ManageTemplates);
        public string MassNotificationsSend { get; set; } = nameof(MassNotificationsSend);
        public string SentNotifications { get; set; } = nameof(SentNotifications);
        public string IncomingNotifications { get; set; } = nameof(IncomingNotifications);
        public string SendNotifications { get; set; } = nameof(SendNotifications);
    }

    public class NotificationManagerTable
    {
        public string User { get; set; } = nameof(User);
        public string Email { get; set; } = nameof(Email);
        public string PhoneNumber { get; set; } = nameof(PhoneNumber);
        public string Actions { get; set; } = nameof(Actions);
        public string InternalContactList { get; set; } = nameof(InternalContactList);
        public string ExternalContactList { get; set; } = nameof(ExternalContactList);
    }

    /// <summary>
    /// The class named NotificationManager holds only page strings, and it is reached through
    /// NotificationManagerPages.NotificationManager.
    /// </summary>
    public class NotificationManager
    {
        public string ManageTemplates { get; set; } = nameof(ManageTemplates);
        public string MassNotificationsSend { get; set; } = nameof(MassNotificationsSend);
        public string SentNotifications { get; set; } = nameof(SentNotifications);
        public string IncomingNotifications { get; set; } = nameof(IncomingNotifications);
        public string SendNotifications { get; set; } = nameof(SendNotifications);
        public string Subject { get; set; } = nameof(Subject);
    }
}
