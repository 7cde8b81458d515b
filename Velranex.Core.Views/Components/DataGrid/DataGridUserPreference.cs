/*
 * Stores one grid's user preference: an optional sort field with direction, an optional page size
 * and hidden column names.
 */
using Velranex.Core.Views.Components.Base;
using MudBlazor;

namespace Velranex.Core.Views.Components.DataGrid;

internal class DataGridUserPreference : UserPreference
{
    public (string FieldName, SortDirection Direction)? Sorting { get; set; } = null;
    public int? PageSize { get; set; }

    public List<string> HideColumns { get; set; } = new();
}
