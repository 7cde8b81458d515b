/*
 * Defines the text keys for template management: one page object, the list component, one editor
 * per channel next to a general editor, and the messages of template services. Every string
 * defaults to its own property name through nameof. Every nested object is built on construction,
 * so no branch is null unless it is later set to null.
 */
using Velranex.Core.Models.Language;

namespace Velranex.Communication.Models.Language
{
    public class NotificationTemplateLanguageModel : LanguageModelBase
    {
        public NotificationTemplatePages Pages { get; set; } = new NotificationTemplatePages();
        public NotificationTemplateComponents Components { get; set; } = new NotificationTemplateComponents();
        /// <summary>
        /// TemplateServices holds strings for the outcomes of create, edit and delete and for the
        /// delete confirmation.
        /// </summary>
        public TemplateServices Services { get; set; } = new TemplateServices();
    }

    public class NotificationTemplatePages
    {
        /// <summary>
        /// The property is named Template but its type is TemplateComponent, which holds a single
        /// key.
        /// </summary>
        public TemplateComponent Template { get; set; } = new TemplateComponent();
    }

    public class NotificationTemplateComponents
    {
        /// <summary>
        /// The email, SMS and push editors sit beside TemplateEditor, which has its own keys for
        /// the name, description and language fields and for each channel's template.
        /// </summary>
        public TemplateListComponent TemplateList { get; set; } = new TemplateListComponent();
        public TemplateEditor TemplateEditor { get; set; } = new TemplateEditor();
        public EmailTemplateEditor EmailTemplateEditor { get; set; } = new EmailTemplateEditor();
        public SmsTemplateEditor SmsTemplateEditor { get; set; } = new SmsTemplateEditor();
        public PushTemplateEditor PushTemplateEditor { get; set; } = new PushTemplateEditor();
    }

    public class TemplateServices
    {
        public string SuccessCreateResponse { get; set; } = nameof(SuccessCreateResponse);
        public string SuccessEditResponse { get; set; } = nameof(SuccessEditResponse);
        public string ConfirmDelete { get; set; } = nameof(ConfirmDelete);
        public string SuccessDeleteResponse { get; set; } = nameof(SuccessDeleteResponse);
    }

    public class TemplateComponent
    {
        public string CreateNewTemplate { get; set; } = nameof(CreateNewTemplate);
    }

    public class TemplateListComponent
    {
        public string NewTemplate { get; set; } = nameof(NewTemplate);
        public string Identifier { get; set; } = nameof(Identifier);
        public string Name { get; set; } = nameof(Name);
        public string Description { get; set; } = nameof(Description);
        public string Languages { get; set; } = nameof(Languages);
        public string Elements { get; set; } = nameof(Elements);
        public string AddedAt { get; set; } = nameof(AddedAt);
        public string NotSupportedLanguage { get; set; } = nameof(NotSupportedLanguage);
    }

    public class TemplateEditor
    {
        public string EmailTemplate { get; set; } = nameof(EmailTemplate);
        public string SmsTemplate { get; set; } = nameof(SmsTemplate);
        public string PushTemplate { get; set; } = nameof(PushTemplate);
        public string TemplateName { get; set; } = nameof(TemplateName);
        public string TemplateDescription { get; set; } = nameof(TemplateDescription);
        public string TemplateLanguage { get; set; } = nameof(TemplateLanguage);
        public string TemplateLanguageDescription { get; set; } = nameof(TemplateLanguageDescription);
        /// <summary>
        /// TemplateAddToProject shows the literal text "TemplateAddToProject" until a translation
        /// replaces it.
        /// </summary>
        public string TemplateAddToProject { get; set; } = nameof(TemplateAddToProject);
    }

    public class EmailTemplateEditor
    {
        public string Subject { get; set; } = nameof(Subject);
    }

    public class SmsTemplateEditor
    {
        public string Text { get; set; } = nameof(Text);
    }

    public class PushTemplateEditor
    {
        /// <summary>
        /// Type, Title and Content repeat in SentPushDialog as separate keys with their own
        /// translations.
        /// </summary>
        public string Type { get; set; } = nameof(Type);
        public string Title { get; set; } = nameof(Title);
        public string Content { get; set; } = nameof(Content);
    }
}
