namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the data grid.
    /// </summary>
    public class CoreDataGridLM
    {
        public string HideColumn { get; set; } = nameof(HideColumn);
        public string RowsPerPage { get; set; } = nameof(RowsPerPage);
        public string UnHideColumns { get; set; } = nameof(UnHideColumns);
    }
}
