/*
 * Shows backend event log entries at /eventlog in a server-paged data grid, with a refresh button
 * and a collapsible filter panel in the toolbar. Each filter control writes a private field
 * through ChangeFilter, which then asks the grid to reload. The grid calls back into QueryEntities
 * and CountEntities, which add the current field values to the grid's own query in
 * CreateFilteredQueryObject before asking the log reader service for rows or a count. All markup
 * is built in code with RenderTreeBuilder. When the page is not rendered in the current scope, it
 * redirects to the index page instead.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Logging;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.Logging;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using MudBlazor;

namespace Velranex.Core.Views.Pages;

[Authorize]
[Route("/eventlog")]
[Layout(typeof(AuthorizedLayout))]
public class BackendEventLogReader : UiElement
{
    /// <summary>
    /// Filter key added with value true only in QueryEntities, so it rides along with row requests
    /// but never with the count request.
    /// </summary>
    private const string QUERY_PARAM_INCLUDE_USER_BASE_DATA = "IncludeUserBaseData";

    /// <summary>
    /// Inline SVG path markup passed as the Icon parameter of MudBlazor components, like the two
    /// icon constants below.
    /// </summary>
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.690-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

    private const string FilterPanelIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 7.5V2H9v5.5l3 3 3-3zM7.5 9H2v6h5.5l3-3-3-3zM9 16.5V22h6v-5.5l-3-3-3 3zM16.5 9l-3 3 3 3H22V9h-5.5z\"/>";

    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.990 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    [Inject]
    NavigationManager navigationManager { get; set; }

    [Inject]
    ILogReaderService logReaderService { get; set; }

    [Inject]
    PopupService popupService { get; set; }

    [Inject]
    ILocalizationService localization { get; set; }

    /// <summary>
    /// Selects the Logs section of CoreUiSettingsModel; the null-conditional yields null when no
    /// core settings are present.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Logs);

    /// <summary>
    /// Assigned by the component reference capture in BuildRenderTree, so it is null until the grid
    /// has rendered once; ChangeFilter guards for that, RefreshData does not.
    /// </summary>
    private IDataGrid<BackendEventLogEntry> dataGrid = default!;

    /// <summary>
    /// Read once at initialization and shared by the user filter's search and the user column's
    /// summary cards.
    /// </summary>
    private List<UserDisplayProperty> userDisplayProperties;

    /// <summary>
    /// Null or empty both mean no level filter; a selection is matched with a Contains filter on
    /// Level.
    /// </summary>
    private IEnumerable<LogLevel> selectedLogLevels;

    /// <summary>
    /// Null means no owner filter.
    /// </summary>
    private int? selectedUserId;

    /// <summary>
    /// Applied only when both Start and End are set; a half-filled range adds no filter.
    /// </summary>
    private DateRange selectedDateRange;

    /// <summary>
    /// Only null skips the source filter, so an empty string left after clearing the field is still
    /// sent as a StringContains value.
    /// </summary>
    private string sourceText;

    private string messageText;

    protected override void OnInitialized()
    {
        base.OnInitialized();

        userDisplayProperties = GetUiParameter<CoreUiSettingsModel, List<UserDisplayProperty>>(x => x.Logs?.UserProperties);
    }

    /// <summary>
    /// Mutates and returns the same query instance, adding one filter per active selection on top
    /// of whatever the grid already put in it; both QueryEntities and CountEntities go through
    /// here, so rows and count see the same constraints.
    /// </summary>
    private QueryObject CreateFilteredQueryObject(QueryObject query)
    {
        if (selectedLogLevels?.Any() == true)
        {
            query.AddFilter(nameof(BackendEventLogEntry.Level), selectedLogLevels, FilterType.Contains, false);
        }

        if (selectedUserId is not null)
        {
            query.AddFilter(nameof(BackendEventLogEntry.OwnerId), selectedUserId, FilterType.Equals, false);
        }

        if (sourceText is not null)
        {
            query.AddFilter(nameof(BackendEventLogEntry.Source), sourceText, FilterType.StringContains, false);
        }

        if (messageText is not null)
        {
            query.AddFilter(nameof(BackendEventLogEntry.Message), messageText, FilterType.StringContains, false);
        }

        // End is cut to its date and moved one day on, so a range ending on day 5 becomes Lower
        // than day 6 at midnight, and entries at any time on day 5 still match.
        if (selectedDateRange?.Start is not null && selectedDateRange.End is not null)
        {
            query.AddFilter(nameof(BackendEventLogEntry.CreatedAt), selectedDateRange.Start, FilterType.Greater, false);
            query.AddFilter(nameof(BackendEventLogEntry.CreatedAt), selectedDateRange.End.Value.Date.AddDays(1), FilterType.Lower, false);
        }

        return query;
    }

    /// <summary>
    /// Row query: page filters, then the user-data flag; sorting, offset and limit come from the
    /// grid's query.
    /// </summary>
    private async Task<IEnumerable<BackendEventLogEntry>> QueryEntities(QueryObject query) =>
        await logReaderService.Get(CreateFilteredQueryObject(query).AddFilter(QUERY_PARAM_INCLUDE_USER_BASE_DATA, true, FilterType.Equals, false));

    /// <summary>
    /// The service's count is cast to int, as the grid's FilteredItemsCount delegate expects.
    /// </summary>
    private async Task<int> CountEntities(QueryObject query) =>
        (int)await logReaderService.GetCount(CreateFilteredQueryObject(query));

    /// <summary>
    /// Runs the update first so the reload reads the new field value; the null-conditional covers
    /// filter changes arriving before the grid reference is captured.
    /// </summary>
    private void ChangeFilter(Action update)
    {
        update();
        dataGrid?.RefreshData();
    }

    public async Task RefreshData() => await dataGrid.RefreshData();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Outside the current scope the user is sent to the index page and nothing is rendered.
        if (!RenderInCurrentScope)
        {
            navigationManager.NavigateTo("./index", false, false);
            return;
        }

        (Expression<Func<BackendEventLogEntry, object>>, SortDirection)? defaultSorting = (u => u.CreatedAt, SortDirection.Descending);

        // The grid is given a default sort of CreatedAt descending, so newest entries come first
        // until the user sorts otherwise.
        builder.OpenComponent<DataGrid<BackendEventLogEntry, BackendEventLogEntry>>(0);
        builder.AddAttribute(1, "Header", localization.GetString<CoreLanguageModel>(x => x.Menu.EventLog));
        // The grid supplies its column filters, a (field, direction) sort pair, offset and limit;
        // these become a QueryObject that QueryEntities extends with the page filters.
        builder.AddAttribute(2, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<BackendEventLogEntry>>>(
            (filters, sorting, offset, limit) => QueryEntities(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        // Count requests pass null for sorting, offset and limit, so the total covers all filtered
        // entries rather than one page.
        builder.AddAttribute(3, "FilteredItemsCount", new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(
            filters => CountEntities(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(4, "PageSizeOptions", new[] { 10, 50, 70, 100 });
        builder.AddAttribute(5, "MultiSelection", false);
        builder.AddAttribute(6, "DefaultSorting", defaultSorting);
        builder.AddAttribute(7, "Class", "mt-3");
        builder.AddAttribute(8, "UserPreferenceStorageKey", "BackendEventLogEntryDataGrid");
        builder.AddAttribute(9, "Striped", true);
        builder.AddAttribute(10, "DataGridToolBarContent", (RenderFragment)BuildToolBarContent);
        // Sequence numbers only have to be unique within one builder frame; the fragments above
        // number their own content, and 103 and 145 stay above those ranges.
        builder.AddAttribute(103, "DataGridColumns", (RenderFragment)BuildColumns);
        // Stores the grid so ChangeFilter and RefreshData can trigger reloads; the cast needs the
        // component to be exactly this DataGrid type.
        builder.AddComponentReferenceCapture(145, value => dataGrid = (DataGrid<BackendEventLogEntry, BackendEventLogEntry>)value);
        builder.CloseComponent();
    }

    private void BuildToolBarContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudIconButton>(11);
        builder.AddAttribute(12, "Color", Color.Primary);
        builder.AddAttribute(13, "Variant", Variant.Filled);
        builder.AddAttribute(14, "DropShadow", false);
        builder.AddAttribute(15, "Icon", RefreshIcon);
        // Reloads with the current filters unchanged.
        builder.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshData));
        builder.CloseComponent();

        // The expansion panel holds every filter control; its title is a button-styled localized
        // label.
        builder.OpenComponent<MudExpansionPanel>(18);
        builder.AddAttribute(19, "Icon", FilterPanelIcon);
        builder.AddAttribute(20, "Gutters", false);
        builder.AddAttribute(21, "Dense", true);
        builder.AddAttribute(22, "Class", "mt-3");
        builder.AddAttribute(23, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(24);
            title.AddAttribute(25, "Typo", Typo.button);
            title.AddAttribute(26, "ChildContent", (RenderFragment)(text =>
                text.AddContent(27, localization.GetString<CoreLanguageModel>(x => x.Filtering.Filter))));
            title.CloseComponent();
        }));
        builder.AddAttribute(28, "ChildContent", (RenderFragment)BuildFilters);
        builder.CloseComponent();
    }

    private void BuildFilters(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(29);
        builder.AddAttribute(30, "Spacing", 2);
        builder.AddAttribute(31, "Class", "pa-2");
        builder.AddAttribute(32, "Justify", Justify.FlexStart);
        builder.AddAttribute(33, "ChildContent", (RenderFragment)(grid =>
        {
            // AddFilterItem uses sequence through sequence+4 for its MudItem, so the starting
            // values leave room; each content fragment then numbers its own frames, such as 39
            // onward for the level select.
            AddFilterItem(grid, 34, BuildLogLevelFilter);
            AddFilterItem(grid, 47, BuildUserFilter);
            // Source and message share BuildTextFilter, each passing its current value and a
            // setter that writes back its own field.
            AddFilterItem(grid, 59, item => BuildTextFilter(item, 64,
                localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.LogSource),
                sourceText, value => sourceText = value));
            AddFilterItem(grid, 75, item => BuildTextFilter(item, 80,
                localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.LogMessage),
                messageText, value => messageText = value));
            AddFilterItem(grid, 91, BuildDateRangeFilter);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out each filter full width on extra-small screens, half width on small and one third
    /// from medium up.
    /// </summary>
    private static void AddFilterItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        builder.OpenComponent<MudItem>(sequence);
        builder.AddAttribute(sequence + 1, "xs", 12);
        builder.AddAttribute(sequence + 2, "sm", 6);
        builder.AddAttribute(sequence + 3, "md", 4);
        builder.AddAttribute(sequence + 4, "ChildContent", content);
        builder.CloseComponent();
    }

    private void BuildLogLevelFilter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NullableEnumSelect<LogLevel, CoreLanguageModel>>(39);
        builder.AddAttribute(40, "Class", "mt-2");
        // With multi-selection, every change replaces the whole selected set and reloads the grid.
        builder.AddAttribute(41, "MultiSelection", true);
        builder.AddAttribute(42, "Variant", Variant.Outlined);
        builder.AddAttribute(43, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.LogLevels));
        builder.AddAttribute(44, "SelectedValuesList", selectedLogLevels);
        builder.AddAttribute(45, "SelectedValuesListChanged", EventCallback.Factory.Create<IEnumerable<LogLevel>>(this,
            value => ChangeFilter(() => selectedLogLevels = value)));
        builder.CloseComponent();
    }

    private void BuildUserFilter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<VelranexUserSelector>(52);
        builder.AddAttribute(53, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
        builder.AddAttribute(54, "SelectedUserId", selectedUserId);
        builder.AddAttribute(55, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.ExecutingUser));
        // Selecting or clearing a user replaces selectedUserId and reloads; a cleared selection
        // arrives as null and removes the owner filter.
        builder.AddAttribute(56, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this,
            value => ChangeFilter(() => selectedUserId = value)));
        builder.AddAttribute(57, "UserSearchDisplayProperties", userDisplayProperties);
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses sequence through sequence+9, so two calls need starting numbers at least ten apart
    /// within one frame.
    /// </summary>
    private void BuildTextFilter(RenderTreeBuilder builder, int sequence, string placeholder, string value, Action<string> setValue)
    {
        builder.OpenComponent<MudTextField<string>>(sequence);
        builder.AddAttribute(sequence + 1, "Margin", Margin.Dense);
        builder.AddAttribute(sequence + 2, "Placeholder", placeholder);
        // Immediate makes TextChanged fire while typing, so the grid reloads on each keystroke
        // rather than on blur.
        builder.AddAttribute(sequence + 3, "Immediate", true);
        builder.AddAttribute(sequence + 4, "AdornmentIcon", SearchIcon);
        builder.AddAttribute(sequence + 5, "Variant", Variant.Outlined);
        builder.AddAttribute(sequence + 6, "TextChanged", EventCallback.Factory.Create<string>(this,
            text => ChangeFilter(() => setValue(text))));
        builder.AddAttribute(sequence + 7, "IconSize", Size.Small);
        builder.AddAttribute(sequence + 8, "Value", value);
        // ValueChanged only stores the text; the reload comes from TextChanged, so one edit writes
        // the field twice but refreshes once.
        builder.AddAttribute(sequence + 9, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
    }

    private void BuildDateRangeFilter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDateRangePicker>(96);
        builder.AddAttribute(97, "Margin", Margin.Dense);
        builder.AddAttribute(98, "DateRange", selectedDateRange);
        builder.AddAttribute(99, "Variant", Variant.Outlined);
        // A cleared or partial range still replaces the field, and CreateFilteredQueryObject then
        // drops the date filter until both ends are set.
        builder.AddAttribute(100, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this,
            value => ChangeFilter(() => selectedDateRange = value)));
        builder.AddAttribute(101, "Label", localization.GetString<CoreLanguageModel>(x => x.General.DateRange));
        builder.AddAttribute(102, "Clearable", true);
        builder.CloseComponent();
    }

    /// <summary>
    /// Only EntryId and CreatedAt are marked sortable; the other columns show values without sort
    /// controls.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGridColumn<BackendEventLogEntry>>(104);
        builder.AddAttribute(105, "ModelProperty", (Expression<Func<BackendEventLogEntry, object>>)(t => t.EntryId));
        builder.AddAttribute(106, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.General.EntryId));
        builder.AddAttribute(107, "Sortable", true);
        // Renders the entry id in bold inside h6 text so it stands out from the other cells.
        builder.AddAttribute(108, "DisplayTemplate", (RenderFragment<BackendEventLogEntry>)(context => cell =>
        {
            cell.OpenComponent<MudText>(109);
            cell.AddAttribute(110, "Typo", Typo.h6);
            cell.AddAttribute(111, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(112, "b");
                text.AddContent(113, context.EntryId);
                text.CloseElement();
            }));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<BackendEventLogEntry>>(115);
        builder.AddAttribute(116, "ModelProperty", (Expression<Func<BackendEventLogEntry, object>>)(t => t.Level));
        builder.AddAttribute(117, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.LogLevel));
        builder.AddAttribute(118, "DisplayTemplate", (RenderFragment<BackendEventLogEntry>)(context => cell =>
        {
            cell.OpenComponent<MudText>(119);
            cell.AddAttribute(120, "Typo", Typo.body2);
            cell.AddAttribute(121, "ChildContent", (RenderFragment)(text =>
                text.AddContent(122, localization.GetEnumAsString<CoreLanguageModel>(typeof(LogLevel), context.Level))));
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<BackendEventLogEntry>>(124);
        builder.AddAttribute(125, "ModelProperty", (Expression<Func<BackendEventLogEntry, object>>)(t => t.Source));
        builder.AddAttribute(126, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.LogSource));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<BackendEventLogEntry>>(128);
        builder.AddAttribute(129, "ModelProperty", (Expression<Func<BackendEventLogEntry, object>>)(t => t.Message));
        builder.AddAttribute(130, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.LogMessage));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<BackendEventLogEntry>>(132);
        // Binds to UserData but renders a summary card built from UserData, OwnerId and the
        // configured display properties.
        builder.AddAttribute(133, "ModelProperty", (Expression<Func<BackendEventLogEntry, object>>)(t => t.UserData));
        builder.AddAttribute(134, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.EventLog.ExecutingUser));
        builder.AddAttribute(135, "DisplayTemplate", (RenderFragment<BackendEventLogEntry>)(context => cell =>
        {
            cell.OpenComponent<UserSummaryCard>(136);
            cell.AddAttribute(137, "UserBaseData", context.UserData);
            // The cast to int? matches the card's UserId parameter type, which the renderer needs
            // for attribute binding.
            cell.AddAttribute(138, "UserId", (int?)context.OwnerId);
            cell.AddAttribute(139, "DisplayProperties", userDisplayProperties);
            cell.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DataGridColumn<BackendEventLogEntry>>(141);
        // The timestamp column is the field behind both the default sort and the date range
        // filter.
        builder.AddAttribute(142, "ModelProperty", (Expression<Func<BackendEventLogEntry, object>>)(t => t.CreatedAt));
        builder.AddAttribute(143, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.General.Timestamp));
        builder.AddAttribute(144, "Sortable", true);
        builder.CloseComponent();
    }
}
