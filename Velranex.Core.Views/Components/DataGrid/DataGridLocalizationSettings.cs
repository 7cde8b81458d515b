/*
 * Holds the data grid's display texts as static settable properties, so every grid in the process
 * shares them and a change applies to all of them. Each text defaults to its own property name, so
 * a text that is never set shows as that name rather than as blank.
 */
using Velranex.Core.Models.Language;
using System.ComponentModel.DataAnnotations;

namespace Velranex.Core.Views.Components.DataGrid;

public static class DataGridLocalizationSettings
{
    public static string FilterText { get; set; } = nameof(FilterText);
    public static string AddFilterText { get; set; } = nameof(AddFilterText);
    public static string RemoveFilterText { get; set; } = nameof(RemoveFilterText);
    public static string RequiredText { get; set; } = nameof(RequiredText);
    public static string OkText { get; set; } = nameof(OkText);
    public static string CancelText { get; set; } = nameof(CancelText);
    public static string InvalidValueText { get; set; } = nameof(InvalidValueText);
    public static string FilterAlreadyUsedText { get; set; } = nameof(FilterAlreadyUsedText);
    public static string SortFieldText { get; set; } = nameof(SortFieldText);
    public static string FilterOperatorText { get; set; } = nameof(FilterOperatorText);
    public static string ValueText { get; set; } = nameof(ValueText);
    public static string NotFoundText { get; set; } = nameof(NotFoundText);
    public static string ActionText { get; set; } = nameof(ActionText);
    public static string RowsPerPageText { get; set; } = nameof(RowsPerPageText);
    public static string UnHideColumnsText { get; set; } = nameof(UnHideColumnsText);
    public static string HideColumnText { get; set; } = nameof(HideColumnText);

    /// <summary>
    /// Unlike the text properties, this mapping starts empty, so no filter-type text exists until
    /// callers add entries.
    /// </summary>
    public static Dictionary<string, string> FilterTypeTexts { get; set; } = new();
}
