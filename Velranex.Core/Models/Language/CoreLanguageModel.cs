namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the Core module. Every text defaults to its own property name, so a missing
    /// translation shows the key.
    /// </summary>
    public class CoreLanguageModel : LanguageModelBase
    {
        public CoreAuthorizedLayoutLM AuthorizedLayout { get; set; } = new();
        public LocalizedTextDictionary Bases { get; set; } = new();
        public CoreCommonWizardStepLM CommonWizardStep { get; set; } = new();
        public CoreDataGridLM DataGrid { get; set; } = new();
        public CoreDialogsLM Dialogs { get; set; } = new();
        public CoreErrorHandlerMessagesLM ErrorHandlerMessages { get; set; } = new();
        public CoreFilteringLM Filtering { get; set; } = new();
        public CoreGeneralLM General { get; set; } = new();
        public CoreLanguageSelectorLM LanguageSelector { get; set; } = new();
        public CoreMenuLM Menu { get; set; } = new();
        public CorePagesLM Pages { get; set; } = new();
        public CorePopupsLM Popups { get; set; } = new();
    }
}
