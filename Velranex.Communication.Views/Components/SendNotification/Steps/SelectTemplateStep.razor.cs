/*
 * Shows notification templates in a paged, sortable data grid so the user can pick one template,
 * filter the list by name and open a template in a dialog. The grid fetches rows through a
 * data-source delegate that packs its filter, sort and paging arguments into a QueryObject and
 * passes it to queryMethod, which OnInitialized points at ReadNotificationTemplates. The name
 * filter text is kept in SearchByNameValue; each change is reported to the parent and then the
 * captured grid reference is told to reload, which adds a Contains filter on Name to the next
 * query. Row selection flows back to the parent through SelectedTemplateChanged.
 */
using System.Globalization;
using System.Linq.Expressions;
using AutoMapper;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Communication.Views.Components.NotificationTemplate;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SendNotification.Steps;

/// <summary>
/// Builds its whole UI in code through BuildRenderTree and RenderFragment helpers, so all markup
/// lives in this class.
/// </summary>
public class SelectTemplateStep : FendaRaComponentBase
{
    #region Inject

    [Inject] private INotificationTemplateService templateService { get; set; }
    [Inject] private PopupService popupService { get; set; }
    [Inject] private ILocalizationService localization { get; set; }

    #endregion
    #region Parameters

    /// <summary>
    /// Paired with SelectedTemplateChanged for two-way binding; SelectTemplate also writes it
    /// locally before notifying the parent.
    /// </summary>
    [Parameter] public NotificationTemplateModel? SelectedTemplate { get; set; }

    [Parameter] public EventCallback<NotificationTemplateModel?> SelectedTemplateChanged { get; set; }

    /// <summary>
    /// Paired with SearchByNameValueChanged; ComplexQueryBuilder reads it on every grid query, so
    /// its value at reload time decides the name filter.
    /// </summary>
    [Parameter] public string SearchByNameValue { get; set; }

    [Parameter] public EventCallback<string> SearchByNameValueChanged { get; set; }

    #endregion Parameters


    /// <summary>
    /// Starts as a stub that returns an empty sequence, so the field is never null before
    /// OnInitialized swaps in the real service query.
    /// </summary>
    private Func<QueryObject, Task<IEnumerable<NotificationTemplateModel>>> queryMethod =
        (_) => Task.FromResult(new List<NotificationTemplateModel>().AsEnumerable());
    /// <summary>
    /// Assigned by the component reference capture in BuildRenderTree after the grid renders;
    /// SearchStringChanged uses it to force a reload.
    /// </summary>
    private IDataGrid<NotificationTemplateModel>? dataGrid;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The lambda reads queryMethod each time it is invoked rather than copying it, so
        // replacing the field in OnInitialized takes effect for every grid request.
        var dataSource = new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<NotificationTemplateModel>>>(
            (filters, sorting, offset, limit) => queryMethod(QueryObject.FromBasicParts(filters, sorting, offset, limit)));

        (Expression<Func<NotificationTemplateModel, object>>, SortDirection)? defaultSorting =
            ((Expression<Func<NotificationTemplateModel, object>>)(u => u.EntryId), SortDirection.Descending);

        // Sequence numbers are fixed constants so Blazor's diffing can match attributes between
        // renders; keep them stable and unique within this builder.
        builder.OpenComponent<DataGrid<NotificationTemplateModel, NotificationTemplateModel>>(0);
        builder.AddAttribute(1, "DataSource", dataSource);
        builder.AddAttribute(2, "PageSizeOptions", new[] { 10, 50, 70, 100 });
        builder.AddAttribute(3, "DefaultSorting", defaultSorting);
        builder.AddAttribute(4, "Class", "mt-3");
        builder.AddAttribute(5, "Striped", true);
        builder.AddAttribute(6, "MultiSelection", false);
        builder.AddAttribute(7, "UserPreferenceStorageKey", "SelectTemplateStepDataGrid");
        // Passing the bound parameter lets the grid highlight the template the parent already
        // holds.
        builder.AddAttribute(8, "SelectedItem", SelectedTemplate);
        builder.AddAttribute(9, "SelectedItemChanged", EventCallback.Factory.Create<NotificationTemplateModel>(this, SelectTemplate));
        builder.AddAttribute(10, "DataGridToolBarContent", (RenderFragment)BuildToolBar);
        builder.AddAttribute(11, "DataGridColumns", (RenderFragment)BuildColumns);
        builder.AddAttribute(12, "DataGridRowActions", (RenderFragment<NotificationTemplateModel>)BuildRowActions);
        // The cast assumes the rendered DataGrid implements IDataGrid for the same model type.
        builder.AddComponentReferenceCapture(13, reference => dataGrid = (IDataGrid<NotificationTemplateModel>)reference);
        builder.CloseComponent();
    }

    private void BuildToolBar(RenderTreeBuilder builder)
    {
        // Looked up once per toolbar build and reused as the expansion panel title.
        var filterText = localization.GetString<CoreLanguageModel>(x => x.Filtering.Filter);

        builder.OpenComponent<MudExpansionPanel>(0);
        builder.AddAttribute(1, "Icon", Icons.Material.Filled.Games);
        builder.AddAttribute(2, "Gutters", false);
        builder.AddAttribute(3, "Dense", true);
        builder.AddAttribute(4, "Expanded", true);
        builder.AddAttribute(5, "Class", "mt-3");
        builder.AddAttribute(6, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(7);
            title.AddAttribute(8, "Typo", Typo.input);
            title.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, filterText)));
            title.CloseComponent();
        }));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudGrid>(12);
            content.AddAttribute(13, "Spacing", 2);
            content.AddAttribute(14, "Class", "pa-2");
            content.AddAttribute(15, "Justify", Justify.FlexStart);
            content.AddAttribute(16, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(17);
                grid.AddAttribute(18, "xs", 12);
                grid.AddAttribute(19, "sm", 6);
                grid.AddAttribute(20, "md", 4);
                grid.AddAttribute(21, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudTextField<string>>(22);
                    item.AddAttribute(23, "Margin", Margin.Dense);
                    item.AddAttribute(24, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.Filtering.Filter));
                    item.AddAttribute(25, "Adornment", Adornment.Start);
                    // Immediate makes the field report text on each keystroke, so every keystroke
                    // triggers a grid reload through TextChanged.
                    item.AddAttribute(26, "Immediate", true);
                    item.AddAttribute(27, "Converter", InputConverters.StringToStingNullableConverter);
                    item.AddAttribute(28, "Label", localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Name));
                    item.AddAttribute(29, "AdornmentIcon", Icons.Material.Filled.Search);
                    item.AddAttribute(30, "Variant", Variant.Outlined);
                    // TextChanged routes to SearchStringChanged, which notifies the parent and
                    // reloads the grid.
                    item.AddAttribute(31, "TextChanged", EventCallback.Factory.Create<string>(this, SearchStringChanged));
                    item.AddAttribute(32, "IconSize", Size.Small);
                    item.AddAttribute(33, "Value", SearchByNameValue);
                    // ValueChanged only updates the local field and does not trigger a reload.
                    item.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchByNameValue = value));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        // Arguments after the cell template are sortable, filterable and hideable, in that order;
        // the identifier column can be sorted and hidden but not filtered.
        AddColumn(builder, t => t.EntryId,
            localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Identifier),
            context => cell => cell.AddContent(0, context.EntryId),
            true, false, true);

        AddColumn(builder, t => t.Name,
            localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Name),
            context => cell => cell.AddContent(0, localization.GetStringOrDefault(context.Name)),
            true, true, true);

        AddColumn(builder, t => t.SupportedLanguages,
            localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Languages),
            context => cell =>
            {
                cell.OpenComponent<MudGrid>(0);
                cell.AddAttribute(1, "Class", "justify-end justify-md-start");
                cell.AddAttribute(2, "ChildContent", (RenderFragment)(flags =>
                {
                    // Only languages found in AvailableLanguages get a flag; others are skipped
                    // without any marker. new CultureInfo throws CultureNotFoundException for a
                    // name .NET does not recognise.
                    foreach (var lang in context.SupportedLanguages)
                    {
                        if (localization.AvailableLanguages.Contains(new CultureInfo(lang)))
                        {
                            flags.OpenComponent<MudImage>(3);
                            flags.AddAttribute(4, "Class", "d-inline-flex ml-1 mr-3");
                            flags.AddAttribute(5, "Src", localization.GetLanguageFlagImagePath(new CultureInfo(lang)));
                            flags.AddAttribute(6, "Width", (int?)20);
                            // The tooltip text comes from the CultureNames lookup keyed by the raw
                            // language string.
                            flags.AddAttribute(7, "title", localization.GetString<CoreLanguageModel>(x => x.LanguageSelector.Language.CultureNames[lang]));
                            flags.AddAttribute(8, "Height", (int?)20);
                            flags.AddAttribute(9, "Elevation", 0);
                            flags.CloseComponent();
                        }
                    }
                }));
                cell.CloseComponent();
            },
            true, true, false);

        // No hideable argument is passed, so the Hideable attribute is left out and the column
        // keeps the grid's own default.
        AddColumn(builder, t => t.ContainsElements,
            localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.Elements),
            context => cell => cell.AddContent(0, string.Join<NotificationType>(" | ", context.ContainsElements)),
            true, false);

        // Creation time can be filtered and not sorted, and is formatted by the localization
        // service as date plus time.
        AddColumn(builder, t => t.CreatedAt,
            localization.GetString<NotificationTemplateLanguageModel>(x => x.Components.TemplateList.AddedAt),
            context => cell => cell.AddContent(0, localization.GetDateTimeAsString(context.CreatedAt, DateTimeType.DateTime)),
            false, true, false);
    }

    /// <summary>
    /// When hideable is null, the Hideable attribute is skipped entirely instead of being sent as
    /// false, so DataGridColumn's default applies; the unused sequence number 5 is harmless.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, Expression<Func<NotificationTemplateModel, object>> property, string title,
        RenderFragment<NotificationTemplateModel> cellTemplate, bool sortable, bool filterable, bool? hideable = null)
    {
        builder.OpenComponent<DataGridColumn<NotificationTemplateModel>>(0);
        builder.AddAttribute(1, "ModelProperty", property);
        builder.AddAttribute(2, "ColumnTitle", title);
        builder.AddAttribute(3, "Sortable", sortable);
        builder.AddAttribute(4, "Filterable", filterable);
        if (hideable.HasValue)
        {
            builder.AddAttribute(5, "Hideable", hideable.Value);
        }
        builder.AddAttribute(6, "DisplayTemplate", cellTemplate);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each row gets a single icon button that opens its own template, captured through the row
    /// context.
    /// </summary>
    private RenderFragment BuildRowActions(NotificationTemplateModel context) => builder =>
    {
        builder.OpenComponent<MudIconButton>(0);
        builder.AddAttribute(1, "Icon", Icons.Material.Filled.Visibility);
        builder.AddAttribute(2, "Size", Size.Small);
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenTemplateDialog(context)));
        builder.CloseComponent();
    };

    /// <summary>
    /// Runs before the first render, so the grid's first data request already reaches the template
    /// service.
    /// </summary>
    protected override void OnInitialized()
    {
        queryMethod = ReadNotificationTemplates;
    }

    private async Task<IEnumerable<NotificationTemplateModel>> ReadNotificationTemplates(QueryObject query)
    {
        // ComplexQueryBuilder changes the query in place; its return value is not needed here.
        ComplexQueryBuilder(query);
        var templates = (await templateService.GetNotificationTemplates(query));

        return templates;
    }

    private QueryObject ComplexQueryBuilder(QueryObject query)
    {
        // A null or empty search adds no filter, so all templates are returned.
        if (!string.IsNullOrEmpty(SearchByNameValue))
        {
            // Added on top of whatever filters the grid itself produced for this request.
            query.AddFilter("Name", SearchByNameValue, FilterType.Contains);
        }

        return query;
    }


    private async Task SelectTemplate(NotificationTemplateModel template)
    {
        SelectedTemplate = template;
        // The local field is set first so this component and the parent hold the same template
        // after the callback.
        await SelectedTemplateChanged.InvokeAsync(SelectedTemplate);
    }

    private async Task OpenTemplateDialog(NotificationTemplateModel? template)
    {
        // The create-new title is used only when null is passed; the row action always passes its
        // row's model.
        var dialogTitle = template is null
            ? localization.GetString<NotificationTemplateLanguageModel>(x => x.Pages.Template.CreateNewTemplate)
            : localization.GetStringOrDefault(template?.Name);

        // Disabled is passed as true to the editor dialog along with the template as Data.
        var parameters = new Dictionary<string, object>
        {
            { "Data", template }, { "Disabled", true }
        };

        await popupService.ShowDialog<NotificationTemplateEditorDialog>(dialogTitle, parameters);
    }

    /// <summary>
    /// The order matters: the field must hold the new text before RefreshData, because the reload
    /// calls ComplexQueryBuilder, which reads SearchByNameValue to build the name filter.
    /// </summary>
    private async Task SearchStringChanged(string value)
    {
        SearchByNameValue = value;
        await SearchByNameValueChanged.InvokeAsync(value);
        await dataGrid.RefreshData();
    }
}
