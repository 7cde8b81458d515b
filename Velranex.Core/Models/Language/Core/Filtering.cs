/*
 * Holds the texts of the data grid filter controls as flat strings. Each starts as its own
 * property name, so AddFilter reads "AddFilter" until it is assigned.
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the data grid filters.
    /// </summary>
    public class CoreFilteringLM
    {
        public string AddFilter { get; set; } = nameof(AddFilter);
        public string Filter { get; set; } = nameof(Filter);
        public string FilterAlreadyUsed { get; set; } = nameof(FilterAlreadyUsed);
        public string FilterOperator { get; set; } = nameof(FilterOperator);
        public string RemoveFilter { get; set; } = nameof(RemoveFilter);
    }
}
