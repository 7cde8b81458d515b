/*
 * Shows a data grid of notification templates whose pages, sort order and filters are fetched from
 * the template service through a QueryObject. The parent supplies the toolbar and per-row actions
 * as render fragments. The grid instance is captured after render, so RefreshData and
 * RefreshPageData do nothing until then. BuildColumns adds five columns through AddColumn, each
 * with sortable and filterable flags. The languages column turns each code into a flag image, or
 * into the bare code when the program lacks that language.
 */
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.DataGrid;

namespace Velranex.Communication.Views.Components.NotificationTemplate;

/// <summary>
/// The server-paged grid of notification templates: id, name, languages, parts and creation
/// time. The caller supplies the toolbar and each row's buttons, and reloads the grid through
/// RefreshData (from the first page) or RefreshPageData (the current page).
/// </summary>
public class TemplateList : ComponentBase
{
    [Inject] private INotificationTemplateService templateService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;

    [Parameter] public RenderFragment? ToolBarContent { get; set; }

    [Parameter] public RenderFragment<NotificationTemplateModel>? RowActions { get; set; }

    private IDataGrid<NotificationTemplateModel>? dataGrid;

    /// <summary>
    /// Both methods return a completed task while the grid has not been captured yet, for example
    /// before the first render, so callers can always await them.
    /// </summary>
    public Task RefreshData() => dataGrid?.RefreshData() ?? Task.CompletedTask;

    public Task RefreshPageData() => dataGrid?.RefreshPageData() ?? Task.CompletedTask;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        (Expression<Func<NotificationTemplateModel, object>>, SortDirection)? defaultSorting = (x => x.EntryId, SortDirection.Descending);

        builder.OpenComponent<DataGrid<NotificationTemplateModel, NotificationTemplateModel>>(0);
        builder.AddAttribute(1, "Header",
            localization.GetString<NotificationManagerLanguageModel>(x => x.Menu.NotificationTemplateManager) + " - " +
            localization.GetString<NotificationManagerLanguageModel>(x => x.Pages.NotificationManager.ManageTemplates));
        // Each grid request becomes one QueryObject built from its filters, sort pair, offset and
        // limit.
        builder.AddAttribute(2, "DataSource",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<NotificationTemplateModel>>>(
                async (filters, sorting, offset, limit) => await templateService.GetNotificationTemplates(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        // Counts with the same filters but no sort or paging, giving the total across all pages.
        // The service's count is cast to int for the grid.
        builder.AddAttribute(3, "FilteredItemsCount",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(
                async filters => (int)await templateService.GetCount(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(4, "PageSizeOptions", new[] { 10, 50, 70, 100 });
        builder.AddAttribute(5, "DefaultSorting", defaultSorting);
        builder.AddAttribute(6, "Class", "mt-3");
        builder.AddAttribute(7, "Striped", true);
        // Keeps this grid's stored preferences apart from the incoming notification list, which
        // uses another key.
        builder.AddAttribute(8, "UserPreferenceStorageKey", "TemplateListDataGrid");
        builder.AddAttribute(9, "DataGridToolBarContent", ToolBarContent);
        builder.AddAttribute(10, "DataGridColumns", (RenderFragment)BuildColumns);
        // DataGridRowActions is set only when the caller provides RowActions. Without it the grid
        // receives no value for that parameter at all, rather than a null.
        if (RowActions != null)
            builder.AddAttribute(11, "DataGridRowActions", RowActions);
        // RefreshData and RefreshPageData forward to the grid captured here.
        builder.AddComponentReferenceCapture(12, value => dataGrid = (IDataGrid<NotificationTemplateModel>)value);
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        // Id, name and creation time are sortable and filterable. The languages and parts columns
        // are neither.
        AddColumn(builder, 0, x => x.EntryId, localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Identifier),
            true, true, context => cell => cell.AddContent(0, context.EntryId));
        // Name is a localized string. GetStringOrDefault is given an empty string as the fallback
        // text.
        AddColumn(builder, 1, x => x.Name, localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Name),
            true, true, context => cell => cell.AddContent(0, localization.GetStringOrDefault(context.Name, string.Empty)));
        AddColumn(builder, 2, x => x.SupportedLanguages, localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Languages),
            false, false, context => cell =>
            {
                foreach (var language in context.SupportedLanguages)
                {
                    // Each code becomes a CultureInfo so it can be compared with the available
                    // languages and then used to find its flag and display name.
                    var culture = new CultureInfo(language);
                    // A language the program does not offer shows as its code with a warning title.
                    if (!localization.AvailableLanguages.Contains(culture))
                    {
                        cell.OpenElement(0, "span");
                        cell.AddAttribute(1, "title", localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.NotSupportedLanguage));
                        cell.AddContent(2, language);
                        cell.CloseElement();
                        continue;
                    }
                    // The span branch uses sequence numbers 0 to 2 and the image branch uses 3 to
                    // 8. This lets Blazor tell the two branches apart when a cell's languages
                    // change.
                    cell.OpenComponent<MudImage>(3);
                    cell.AddAttribute(4, "Class", "d-inline-flex ml-1 mr-2");
                    cell.AddAttribute(5, "Src", localization.GetLanguageFlagImagePath(culture));
                    cell.AddAttribute(6, "Width", (int?)20);
                    cell.AddAttribute(7, "Height", (int?)20);
                    // The flag's tooltip is the culture's display name, looked up in the Core
                    // language model's culture names.
                    cell.AddAttribute(8, "title", localization.GetString<CoreLanguageModel>(x => x.LanguageSelector.Language.CultureNames[culture.DisplayName]));
                    cell.CloseComponent();
                }
            });
        // The part types are shown as their localized enum names joined by " | ". For example, a
        // template with two parts shows "first | second".
        AddColumn(builder, 3, x => x.ContainsElements, localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Elements),
            false, false, context => cell => cell.AddContent(0, string.Join(" | ",
                context.ContainsElements.Select(x => localization.GetEnumAsString<NotificationManagerLanguageModel, NotificationType>(x)))));
        AddColumn(builder, 4, x => x.CreatedAt, localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.AddedAt),
            true, true, context => cell => cell.AddContent(0, localization.GetDateTimeAsString(context.CreatedAt, DateTimeType.DateTime)));
    }

    private static void AddColumn(RenderTreeBuilder builder, int sequence, Expression<Func<NotificationTemplateModel, object>> property, string title,
        bool sortable, bool filterable, RenderFragment<NotificationTemplateModel> cellTemplate)
    {
        // The region gives each column its own sequence numbering, so every cell template can
        // start its numbers at 0.
        builder.OpenRegion(sequence);
        builder.OpenComponent<DataGridColumn<NotificationTemplateModel>>(0);
        builder.AddAttribute(1, "ModelProperty", property);
        builder.AddAttribute(2, "ColumnTitle", title);
        builder.AddAttribute(3, "Sortable", sortable);
        builder.AddAttribute(4, "Filterable", filterable);
        builder.AddAttribute(5, "DisplayTemplate", cellTemplate);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
