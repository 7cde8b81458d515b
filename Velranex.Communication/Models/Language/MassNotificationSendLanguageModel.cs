/*
 * Defines the text keys for the mass-notification send flow, grouped by wizard step under Pages
 * and by dialog under Components. Every string starts as its own property name through nameof, and
 * every nested object is created on construction, so a missing translation shows the key rather
 * than null.
 */
using Velranex.Core.Models.Language;

namespace Velranex.Communication.Models.Language
{
    public class MassNotificationSendLanguageModel : LanguageModelBase
    {
        public MassNotificationPages Pages { get; set; } = new MassNotificationPages();
        public MassNotificationComponents Components { get; set; } = new MassNotificationComponents();
    }

    public class MassNotificationPages
    {
        /// <summary>
        /// Three steps have their own classes, while the filter step and the manual-parameter step
        /// have only a title string each.
        /// </summary>
        public SelectTemplateStep SelectTemplateStep { get; set; } = new SelectTemplateStep();
        public SummaryStep SummaryStep { get; set; } = new SummaryStep();
        public SelectUserStep SelectUserStep { get; set; } = new SelectUserStep();
        public string FilterStepTitle { get; set; } = nameof(FilterStepTitle);
        public string ManualParameterStepTitle { get; set; } = nameof(ManualParameterStepTitle);
    }

    public class SelectTemplateStep
    {
        public string Title { get; set; } = nameof(Title);
        public string SelectedTemplateCount { get; set; } = nameof(SelectedTemplateCount);
    }

    public class SelectUserStep
    {
        public string Title { get; set; } = nameof(Title);
        public string ExternalContacts { get; set; } = nameof(ExternalContacts);
        public string SelectedExternalCount { get; set; } = nameof(SelectedExternalCount);
        public string NoSendNotificationForSelectedUsers { get; set; } = nameof(NoSendNotificationForSelectedUsers);
        public string MassSendSummaryText { get; set; } = nameof(MassSendSummaryText);
    }

    public class SummaryStep
    {
        public string Title { get; set; } = nameof(Title);
        public string SendModes { get; set; } = nameof(SendModes);
        public string NotificationCount { get; set; } = nameof(NotificationCount);
        /// <summary>
        /// OverrideCommChannels and TrackingRequired share their names with the flags of
        /// SendTemplateNotification, but here they are display strings only.
        /// </summary>
        public string OverrideCommChannels { get; set; } = nameof(OverrideCommChannels);
        public string TrackingRequired { get; set; } = nameof(TrackingRequired);
        public string SelectedUsers { get; set; } = nameof(SelectedUsers);
        public string Id { get; set; } = nameof(Id);
        public string Name { get; set; } = nameof(Name);
        public string Email { get; set; } = nameof(Email);
        public string BirthDate { get; set; } = nameof(BirthDate);
        public string Phone { get; set; } = nameof(Phone);
        /// <summary>
        /// ExternalContacts also appears in SelectUserStep and ExternalContactDialogLM; each copy
        /// is a separate property with its own translation.
        /// </summary>
        public string ExternalContacts { get; set; } = nameof(ExternalContacts);
        public string ExternalLanguage { get; set; } = nameof(ExternalLanguage);
    }

    public class MassNotificationComponents
    {
        /// <summary>
        /// The dialog and parameter classes carry an LM suffix, unlike the step classes, but their
        /// strings follow the same nameof default.
        /// </summary>
        public ExternalContactDialogLM ExternalContactDialog { get; set; } = new ExternalContactDialogLM();
        public ManualParameterLM ManualParameter { get; set; } = new ManualParameterLM();
    }

    public class ExternalContactDialogLM
    {
        public string ExternalContacts { get; set; } = nameof(ExternalContacts);
        public string ContactCounter { get; set; } = nameof(ContactCounter);
        public string Email { get; set; } = nameof(Email);
        public string Phone { get; set; } = nameof(Phone);
    }

    public class ManualParameterLM
    {
        public string Title { get; set; } = nameof(Title);
        public string NewParameter { get; set; } = nameof(NewParameter);
        public string ParameterKey { get; set; } = nameof(ParameterKey);
        public string ParameterKeyHelper { get; set; } = nameof(ParameterKeyHelper);
        public string ParameterType { get; set; } = nameof(ParameterType);
        public string ParameterName { get; set; } = nameof(ParameterName);
        public string ParameterDescription { get; set; } = nameof(ParameterDescription);
        public string KeyAlreadyUsed { get; set; } = nameof(KeyAlreadyUsed);
        /// <summary>
        /// The default text is exactly "MaxCountHasRached", so changing the property name also
        /// changes both the key and its fallback text.
        /// </summary>
        public string MaxCountHasRached { get; set; } = nameof(MaxCountHasRached);
    }
}
