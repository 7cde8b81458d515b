using Velranex.Core.Models.Language;

namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Texts of the UserTask module. Every text defaults to its own property name, so a missing
    /// translation shows the key.
    /// </summary>
    public class UserTaskLanguageModel : LanguageModelBase
    {
        public UserTaskMenuLM Menu { get; set; } = new();
        public UserTaskWidgetsLM Widgets { get; set; } = new();
        public UserTaskColumnNamesLM ColumnNames { get; set; } = new();
        public UserTaskFilterLM Filter { get; set; } = new();
        public UserTaskRowDetailsLM RowDetails { get; set; } = new();
        public UserTaskPagesLM Pages { get; set; } = new();
    }
}
