/*
 * Lists user relationships in a paged, sortable data grid that requests its rows from the
 * relationship service on demand. Four nullable ids held on the component (upper user, lower user,
 * relationship type and a plugin-supplied tag) are set by the toolbar controls. AddFilter turns
 * them into query filters, and both the row query and the count query call it, so totals and pages
 * are filtered the same way. Column plugins, filter-field plugins and cascading model plugins
 * extend the grid. UI settings decide which create, view, edit and delete buttons appear, and
 * dialogs and deletions end by reloading the current page through the captured grid reference.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Plugin;
using Velranex.Core.Views.Plugin.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.UserRelationship;

using UserRelationship = Velranex.Core.Models.UserRelationship.UserRelationship;

/// <summary>
/// Component for displaying all user relations
/// </summary>
public class RelationshipList : UiElement
{
    #region Dependencies (injected)
    
    /// <summary>
    /// PopupService for calling dialog and notification components
    /// </summary>
    [Inject] private PopupService popupService { get; set; } = null!;

    /// <summary>
    /// LocalizationService to get the translation for text parts
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; } = null!;

    /// <summary>
    /// Service for user management
    /// </summary>
    [Inject] private IUserService userService { get; set; } = null!;
    
    /// <summary>
    /// Service for user relation type management
    /// </summary>
    [Inject] private IUserRelationshipTypeService typeService { get; set; } = null!;
    
    /// <summary>
    /// Service for user relation management
    /// </summary>
    [Inject] private IUserRelationshipService relationService { get; set; } = null!;

    /// <summary>
    /// If there are plugins that are able to get the expanded model from the inferface <see cref="IModelPlugin{T}"/> 
    /// </summary>
    [CascadingParameter]
    private IReadOnlyList<IModelPlugin<UserRelationship>>? ModelPlugins { get; set; }

    #endregion
    
    /// <inheritdoc />
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Users?.Relationships);

    #region Rendering

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The root DataGrid lists UserRelationship rows keyed by an int. Every frame below uses a
        // fixed literal sequence number, which Blazor's diffing uses to match frames between
        // renders, so any new frame needs its own literal number rather than a computed one.
        builder.OpenComponent<DataGrid<UserRelationship, int>>(0);
        builder.AddAttribute(1, "Header",
            localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.Relationship));
        builder.AddAttribute(2, "KeySelector", (Expression<Func<UserRelationship, int>>)(x => x.EntryId));
        // The grid calls this delegate with its column filters, a (column, direction) sort pair,
        // an offset and a limit. FromBasicParts packs them into one QueryObject, and
        // ReadFilteredData then adds the toolbar filters before querying the service.
        builder.AddAttribute(3, "DataSource",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<UserRelationship>>>(
                (filters, sorting, offset, limit) =>
                    ReadFilteredData(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        // Until the user picks another sort, rows come in descending EntryId order, so the highest
        // id is listed first.
        builder.AddAttribute(4, "DefaultSorting",
            ((Expression<Func<UserRelationship, object>>, SortDirection)?)(
                (Expression<Func<UserRelationship, object>>)(x => x.EntryId), SortDirection.Descending));
        builder.AddAttribute(5, "PageSizeOptions", new[] { 10, 50, 70, 100 });
        // The count query passes null for sorting, offset and limit, so it counts the whole
        // filtered set rather than one page. It goes through the same AddFilter as the rows, so
        // toolbar filters reduce the total as well.
        builder.AddAttribute(6, "FilteredItemsCount",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(
                filters => ReadFilteredDataCount(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(7, "MultiSelection", false);
        builder.AddAttribute(8, "Class", "mt-3");
        builder.AddAttribute(9, "Striped", true);
        // The grid stores this user's layout preferences under this key, so renaming it makes the
        // grid look them up under a different key.
        builder.AddAttribute(10, "UserPreferenceStorageKey", "RelationshipListDataGrid");
        // The toolbar holds a button row followed by a collapsible filter panel.
        builder.AddAttribute(11, "DataGridToolBarContent", (RenderFragment)(toolBar =>
        {
            toolBar.OpenComponent<MudGrid>(12);
            toolBar.AddAttribute(13, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(14);
                grid.AddAttribute(15, "xs", 12);
                grid.AddAttribute(16, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudIconButton>(17);
                    item.AddAttribute(18, "Variant", Variant.Filled);
                    item.AddAttribute(19, "Color", Color.Primary);
                    item.AddAttribute(20, "DropShadow", false);
                    item.AddAttribute(21, "Icon", Icons.Material.Filled.Refresh);
                    // The refresh button calls DataGridRefresh, which reloads the current page and
                    // leaves all filter fields unchanged.
                    item.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DataGridRefresh));
                    item.CloseComponent();

                    // The create button is only emitted when the relationship UI settings allow
                    // Create. The check runs on every render, so a settings change shows or hides
                    // the button on the next render.
                    if (IsOperationAvailable<CoreUiSettingsModel>(
                            x => x.Users?.Relationships?.Relationships?.Operations, UiOperation.Create))
                    {
                        item.OpenComponent<MudIconButton>(23);
                        item.AddAttribute(24, "Variant", Variant.Filled);
                        item.AddAttribute(25, "Class", "ml-2");
                        item.AddAttribute(26, "Color", Color.Tertiary);
                        item.AddAttribute(27, "DropShadow", false);
                        item.AddAttribute(28, "Icon", Icons.Material.Filled.Add);
                        item.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenCreateDialog));
                        item.CloseComponent();
                    }
                }));
                grid.CloseComponent();
            }));
            toolBar.CloseComponent();

            toolBar.OpenComponent<MudExpansionPanel>(30);
            toolBar.AddAttribute(31, "Icon", Icons.Material.Filled.Gamepad);
            toolBar.AddAttribute(32, "Gutters", false);
            toolBar.AddAttribute(33, "Dense", true);
            toolBar.AddAttribute(34, "Class", "mt-3");
            toolBar.AddAttribute(35, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(36);
                title.AddAttribute(37, "Typo", Typo.caption);
                title.AddAttribute(38, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(39, localization.GetString<CoreLanguageModel>(x => x.Filtering.Filter))));
                title.CloseComponent();
            }));
            toolBar.AddAttribute(40, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<MudGrid>(41);
                panel.AddAttribute(42, "Spacing", 2);
                panel.AddAttribute(43, "Class", "pa-2");
                panel.AddAttribute(44, "Justify", Justify.FlexStart);
                panel.AddAttribute(45, "ChildContent", (RenderFragment)(filterGrid =>
                {
                    filterGrid.OpenComponent<MudItem>(46);
                    filterGrid.AddAttribute(47, "xs", 12);
                    filterGrid.AddAttribute(48, "sm", 6);
                    filterGrid.AddAttribute(49, "md", 4);
                    filterGrid.AddAttribute(50, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<VelranexUserSelector>(51);
                        item.AddAttribute(52, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                        // The selector displays upperUserId. A change goes to
                        // SelectedUpperUserChanged, which stores the id and reloads the grid.
                        item.AddAttribute(53, "SelectedUserId", upperUserId);
                        item.AddAttribute(54, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.UpperUser));
                        item.AddAttribute(55, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, SelectedUpperUserChanged));
                        // This is the same display-property list the upper-user cards in the
                        // Participants column use. It is null when the setting is absent.
                        item.AddAttribute(56, "UserSearchDisplayProperties", showUpperUserBaseDataPropertiesNames);
                        item.CloseComponent();
                    }));
                    filterGrid.CloseComponent();

                    filterGrid.OpenComponent<MudItem>(57);
                    filterGrid.AddAttribute(58, "xs", 12);
                    filterGrid.AddAttribute(59, "sm", 6);
                    filterGrid.AddAttribute(60, "md", 4);
                    filterGrid.AddAttribute(61, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<VelranexUserSelector>(62);
                        item.AddAttribute(63, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                        item.AddAttribute(64, "SelectedUserId", lowerUserId);
                        item.AddAttribute(65, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.LowerUser));
                        item.AddAttribute(66, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, SelectedLowerUserChanged));
                        item.AddAttribute(67, "UserSearchDisplayProperties", showLowerUserBaseDataPropertiesNames);
                        item.CloseComponent();
                    }));
                    filterGrid.CloseComponent();

                    filterGrid.OpenComponent<MudItem>(68);
                    filterGrid.AddAttribute(69, "xs", 12);
                    filterGrid.AddAttribute(70, "sm", 6);
                    filterGrid.AddAttribute(71, "md", 4);
                    filterGrid.AddAttribute(72, "ChildContent", (RenderFragment)(item =>
                    {
                        // The type filter's values are type EntryIds, and names are shown through
                        // localization. Options come from SearchType, which returns at most ten
                        // types.
                        item.OpenComponent<Autocomplete<int?, UserRelationshipType>>(73);
                        item.AddAttribute(74, "ValuePropertySelector", new Func<UserRelationshipType, int?>(x => x.EntryId));
                        item.AddAttribute(75, "ToStringFunc", new Func<UserRelationshipType, string>(e => localization.GetString(e.Name)));
                        item.AddAttribute(76, "SelectionMode", VelranexSelectionMode.Single);
                        item.AddAttribute(77, "SearchFunc", new Func<string, Task<IEnumerable<UserRelationshipType>>>(SearchType));
                        item.AddAttribute(78, "SelectedValue", typeId);
                        // The lambda hands SetChangedFilter a reference to the typeId field, so
                        // the write lands on the component and the next ReadFilteredData call sees
                        // it. Because the field is clearable, it can hold no type, and AddFilter
                        // then adds no type filter.
                        item.AddAttribute(79, "SelectedValueChanged",
                            EventCallback.Factory.Create<int?>(this, value => SetChangedFilter(ref typeId, value)));
                        item.AddAttribute(80, "Variant", Variant.Outlined);
                        item.AddAttribute(81, "Margin", Margin.Dense);
                        item.AddAttribute(82, "Clearable", true);
                        item.AddAttribute(83, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.Type));
                        item.AddAttribute(84, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                        item.CloseComponent();
                    }));
                    filterGrid.CloseComponent();

                    // Every filter plugin's callback writes the single tagId field, and each one
                    // is rendered with that same current value, so with several plugins the most
                    // recent change is the one that filters. The callback is reassigned on every
                    // render, and every iteration reuses sequence numbers 85 to 90.
                    foreach (var plugin in filterPlugins)
                    {
                        plugin.SelectElementIdChanged =
                            EventCallback.Factory.Create<int?>(this, id => SetChangedFilter(ref tagId, id));

                        filterGrid.OpenComponent<MudItem>(85);
                        filterGrid.AddAttribute(86, "xs", 12);
                        filterGrid.AddAttribute(87, "sm", 6);
                        filterGrid.AddAttribute(88, "md", 4);
                        filterGrid.AddAttribute(89, "ChildContent", (RenderFragment)(item =>
                            item.AddContent(90, plugin.FilterFieldRenderer(tagId))));
                        filterGrid.CloseComponent();
                    }
                }));
                panel.CloseComponent();
            }));
            toolBar.CloseComponent();
        }));
        builder.AddAttribute(91, "DataGridColumns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<DataGridColumn<UserRelationship>>(92);
            // The identifier column shows the row's EntryId in bold.
            columns.AddAttribute(93, "ModelProperty", (Expression<Func<UserRelationship, object>>)(x => x.EntryId));
            columns.AddAttribute(94, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.Identifier));
            columns.AddAttribute(95, "DisplayTemplate", (RenderFragment<UserRelationship>)(context => cell =>
            {
                cell.OpenComponent<MudText>(96);
                cell.AddAttribute(97, "Typo", Typo.subtitle1);
                cell.AddAttribute(98, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenElement(99, "b");
                    text.AddContent(100, context.EntryId);
                    text.CloseElement();
                }));
                cell.CloseComponent();
            }));
            columns.CloseComponent();

            columns.OpenComponent<DataGridColumn<UserRelationship>>(101);
            // This column is bound to UpperId even though it shows both participants. Each half
            // shows the type's localized role name for that side above a UserSummaryCard.
            columns.AddAttribute(102, "ModelProperty", (Expression<Func<UserRelationship, object>>)(x => x.UpperId));
            columns.AddAttribute(103, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.Participants));
            columns.AddAttribute(104, "DisplayTemplate", (RenderFragment<UserRelationship>)(context => cell =>
            {
                cell.OpenComponent<MudGrid>(105);
                cell.AddAttribute(106, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(107);
                    grid.AddAttribute(108, "xs", 12);
                    grid.AddAttribute(109, "sm", 6);
                    grid.AddAttribute(110, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(111);
                        item.AddAttribute(112, "Typo", Typo.body1);
                        item.AddAttribute(113, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(114, localization.GetStringOrDefault(context.Type?.UpperName, ""))));
                        item.CloseComponent();

                        item.OpenComponent<UserSummaryCard>(115);
                        // The card receives both the row's UpperUser object and its UpperId, cast
                        // to int? to match the card's parameter type.
                        item.AddAttribute(116, "UserBaseData", context.UpperUser);
                        item.AddAttribute(117, "UserId", (int?)context.UpperId);
                        item.AddAttribute(118, "DisplayProperties", showUpperUserBaseDataPropertiesNames);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(119);
                    grid.AddAttribute(120, "xs", 12);
                    grid.AddAttribute(121, "sm", 6);
                    grid.AddAttribute(122, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(123);
                        item.AddAttribute(124, "Typo", Typo.body1);
                        item.AddAttribute(125, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(126, localization.GetStringOrDefault(context.Type?.LowerName, ""))));
                        item.CloseComponent();

                        item.OpenComponent<UserSummaryCard>(127);
                        // This mirrors the upper side, with the lower user, LowerId and the lower
                        // display-property list.
                        item.AddAttribute(128, "UserBaseData", context.LowerUser);
                        item.AddAttribute(129, "UserId", (int?)context.LowerId);
                        item.AddAttribute(130, "DisplayProperties", showLowerUserBaseDataPropertiesNames);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            columns.CloseComponent();

            columns.OpenComponent<DataGridColumn<UserRelationship>>(131);
            columns.AddAttribute(132, "ModelProperty", (Expression<Func<UserRelationship, object>>)(x => x.TypeId));
            columns.AddAttribute(133, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.Type));
            columns.AddAttribute(134, "DisplayTemplate", (RenderFragment<UserRelationship>)(context => cell =>
            {
                // The whole Type object goes to TypeColumnCard, which decides how to present it.
                cell.OpenComponent<TypeColumnCard>(135);
                cell.AddAttribute(136, "RelationshipType", context.Type);
                cell.CloseComponent();
            }));
            columns.CloseComponent();

            // Plugin columns come after the three built-in columns, in the order QueryUIPlugin
            // returned them. They all share sequence number 137, and each contributes its own
            // GridColumnRenderer fragment.
            foreach (var columnPlugin in columnPlugins)
            {
                columns.AddContent(137, columnPlugin.GridColumnRenderer);
            }
        }));
        // Each row gets up to three buttons, and each is emitted only if the UI settings allow its
        // operation. View opens the dialog with IsEditing false, Edit opens it with true, and
        // Delete asks for confirmation first.
        builder.AddAttribute(138, "DataGridRowActions", (RenderFragment<UserRelationship>)(context => actions =>
        {
            actions.OpenComponent<MudStack>(139);
            actions.AddAttribute(140, "Class", "my-1");
            actions.AddAttribute(141, "Spacing", 1);
            actions.AddAttribute(142, "Row", true);
            actions.AddAttribute(143, "ChildContent", (RenderFragment)(stack =>
            {
                if (IsOperationAvailable<CoreUiSettingsModel>(
                        x => x.Users?.Relationships?.Relationships?.Operations, UiOperation.View))
                {
                    stack.OpenComponent<MudIconButton>(144);
                    stack.AddAttribute(145, "Icon", Icons.Material.Filled.Visibility);
                    stack.AddAttribute(146, "Size", Size.Small);
                    stack.AddAttribute(147, "Color", Color.Success);
                    stack.AddAttribute(148, "Variant", Variant.Outlined);
                    stack.AddAttribute(149, "Title", localization.GetString<CoreLanguageModel>(x => x.General.View));
                    // The lambda captures this row's object, and that same instance is passed to
                    // the dialog as its Value.
                    stack.AddAttribute(150, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(context, false)));
                    stack.CloseComponent();
                }

                if (IsOperationAvailable<CoreUiSettingsModel>(
                        x => x.Users?.Relationships?.Relationships?.Operations, UiOperation.Edit))
                {
                    stack.OpenComponent<MudIconButton>(151);
                    stack.AddAttribute(152, "Icon", Icons.Material.Filled.Edit);
                    stack.AddAttribute(153, "Variant", Variant.Outlined);
                    stack.AddAttribute(154, "Color", Color.Info);
                    stack.AddAttribute(155, "Size", Size.Small);
                    stack.AddAttribute(156, "Title", localization.GetString<CoreLanguageModel>(x => x.General.Edit));
                    stack.AddAttribute(157, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(context, true)));
                    stack.CloseComponent();
                }

                if (IsOperationAvailable<CoreUiSettingsModel>(
                        x => x.Users?.Relationships?.Relationships?.Operations, UiOperation.Delete))
                {
                    stack.OpenComponent<MudIconButton>(158);
                    stack.AddAttribute(159, "Icon", Icons.Material.Filled.Delete);
                    stack.AddAttribute(160, "Variant", Variant.Outlined);
                    stack.AddAttribute(161, "Color", Color.Error);
                    stack.AddAttribute(162, "Size", Size.Small);
                    stack.AddAttribute(163, "Title", localization.GetString<CoreLanguageModel>(x => x.General.Delete));
                    // Only the row's EntryId goes to Delete; the row object itself is not passed.
                    stack.AddAttribute(164, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.EntryId)));
                    stack.CloseComponent();
                }
            }));
            actions.CloseComponent();
        }));
        // The rendered grid instance is stored in dataGrid once it exists. Until the first render
        // has produced it, the field is unassigned, which is why it is declared with null!.
        builder.AddComponentReferenceCapture(165, value => dataGrid = (DataGrid<UserRelationship, int>)value);
        builder.CloseComponent();
    }

    #endregion
    
    /// <summary>
    /// The id is stored before RefreshData is called, because ReadFilteredData reads the field when
    /// the grid re-queries. Calling them in the opposite order would fetch rows with the old
    /// filter.
    /// </summary>
    private async Task SelectedUpperUserChanged(int? userId)
    {
        upperUserId = userId;
        await dataGrid.RefreshData();
    }

    /// <summary>
    /// This is the lower-user counterpart of SelectedUpperUserChanged, with the same ordering
    /// requirement.
    /// </summary>
    private async Task SelectedLowerUserChanged(int? userId)
    {
        lowerUserId = userId;
        await dataGrid.RefreshData();
    }

    #region Life-cycle

    /// <summary>
    /// Both plugin lists start empty, so the foreach loops in BuildRenderTree have a list to
    /// iterate until OnInitialized replaces them.
    /// </summary>
    private IReadOnlyList<UIDataGridColumnPluginBase<UserRelationship>> columnPlugins =
        new List<UIDataGridColumnPluginBase<UserRelationship>>();

    private IReadOnlyList<UIDataGridFilterFieldPluginBase<UserRelationship>> filterPlugins =
        new List<UIDataGridFilterFieldPluginBase<UserRelationship>>();

    /// <summary>
    /// The field is set only by the reference capture in BuildRenderTree. It is typed as the grid
    /// interface, which exposes the RefreshData and RefreshPageData calls used here.
    /// </summary>
    private DataGrid.IDataGrid<UserRelationship> dataGrid = null!;

    /// <summary>
    /// For each of these filter ids, null means no filter on that property. A non-null value
    /// becomes an EqualTo filter in AddFilter, except tagId, which uses ContainsInList.
    /// </summary>
    private int? upperUserId = null;
    private int? lowerUserId = null;
    private int? typeId = null;
    /// <summary>
    /// Only filter plugins set tagId, through the callback assigned in the render loop.
    /// </summary>
    private int? tagId = null;

    /// <summary>
    /// These display-property lists come from UI settings in OnInitialized and are null when a
    /// setting is missing. They are forwarded unchanged to both the filter selectors and the
    /// summary cards.
    /// </summary>
    private List<UserDisplayProperty>? showUpperUserBaseDataPropertiesNames;
    private List<UserDisplayProperty>? showLowerUserBaseDataPropertiesNames;
    
    
    /// <inheritdoc />
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // QueryUIPlugin may return null, and the ?? fallback keeps an empty list in that case so
        // rendering never iterates null.
        columnPlugins = UIPluginContainer.QueryUIPlugin<UserRelationship, UIDataGridColumnPluginBase<UserRelationship>>() ?? 
                    new List<UIDataGridColumnPluginBase<UserRelationship>>();
        filterPlugins = UIPluginContainer.QueryUIPlugin<UserRelationship, UIDataGridFilterFieldPluginBase<UserRelationship>>() ?? 
                    new List<UIDataGridFilterFieldPluginBase<UserRelationship>>();
        
        // load further configurations
        showUpperUserBaseDataPropertiesNames =
            GetUiParameter<CoreUiSettingsModel, List<UserDisplayProperty>>(x =>
                x.Users?.Relationships?.Relationships?.UpperProperties);

        showLowerUserBaseDataPropertiesNames =
            GetUiParameter<CoreUiSettingsModel, List<UserDisplayProperty>>(x =>
                x.Users?.Relationships?.Relationships?.LowerProperties);
    }

    /// <summary>
    /// DataSource for getting the data
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    private async Task<IEnumerable<UserRelationship>> ReadFilteredData(QueryObject query)
    {
        // AddFilter runs before the service call, so the grid's own column filters from
        // FromBasicParts and the toolbar filters end up in the same query.
        AddFilter(ref query);
        var relationships = await relationService.GetWithUserData(query);
        
        // ModelPlugins is a cascading value, so it is null when no ancestor supplies it. Each
        // plugin is awaited in list order and works on the same collection before it is returned
        // to the grid.
        if (ModelPlugins != null)
        {
            foreach (var plugin in ModelPlugins)
            {
                await plugin.AddPluginDataToModel(relationships);
            }
        }
        
        return relationships;
    }

    /// <summary>
    /// Add filter for data
    /// </summary>
    /// <param name="query"></param>
    private void AddFilter(ref QueryObject query)
    {
        // Each non-null id adds its own filter to the same query. For example, upper user 5 and
        // type 2 add UpperId EqualTo 5 and TypeId EqualTo 2, and the lower-user and tag filters
        // are skipped.
        if (upperUserId != null)
        {
            query.AddFilter(nameof(UserRelationship.UpperId), upperUserId, FilterType.EqualTo);
        }
        
        if (lowerUserId != null)
        {
            query.AddFilter(nameof(UserRelationship.LowerId), lowerUserId, FilterType.EqualTo);
        }
        
        if (typeId != null)
        {
            query.AddFilter(nameof(UserRelationship.TypeId), typeId, FilterType.EqualTo);
        }

        if (tagId != null)
        {
            // The tag filter uses ContainsInList because TagIds holds several ids, so a row
            // matches when its list includes tagId.
            query.AddFilter(nameof(UserRelationship.TagIds), tagId, FilterType.ContainsInList);
        }
    }

    /// <summary>
    /// Set filter and update datagrid
    /// </summary>
    /// <param name="filterProperty"></param>
    /// <param name="value"></param>
    /// <typeparam name="T"></typeparam>
    private void SetChangedFilter<T>(ref T filterProperty, T value)
    {
        // The value is written through the ref before the refresh, so the reload reads the new
        // filter. The ?. skips the refresh if the grid has not been captured yet.
        filterProperty = value;
        dataGrid?.RefreshData();
    }

    /// <summary>
    /// Refresh DataGrid
    /// </summary>
    /// <returns></returns>
    private async Task DataGridRefresh()
    {
        // RefreshPageData reloads the page currently shown, which is different from the
        // RefreshData call used by the filter changes.
        await dataGrid.RefreshPageData();
    }

    #endregion

    #region Filtered DataSource
    
    private async Task<int> ReadFilteredDataCount(QueryObject query)
    {
        AddFilter(ref query);
        // The count is cast to int because the grid's count delegate returns Task<int>.
        return (int) await relationService.GetCount(query);
    }
    
    /// <summary>
    /// Search for user relation types by their name.
    /// </summary>
    /// <param name="input">Search input string</param>
    /// <returns></returns>
    private async Task<IEnumerable<UserRelationshipType>> SearchType(string input)
    {
        var query = new QueryObject();
            
        // With empty or null input no name filter is added, so the search returns the first ten
        // types the service gives back.
        if (!string.IsNullOrEmpty(input))
        {
            // A non-empty input keeps only types whose Name contains the typed text.
            query.AddFilter(nameof(UserRelationshipType.Name), input, FilterType.Contains);
        }

        query.AddLimit(10);
        return await typeService.Get(query);
    }

    #endregion

    #region Data changes
    /// <summary>
    /// Open the create/edit dialog
    /// </summary>
    /// <param name="data"></param>
    /// <param name="IsEditing"></param>
    private async Task OpenDialog(UserRelationship data, bool IsEditing = false)
    {
        // The dialog receives the row as Value and IsEditing as IsEditable. The current page is
        // reloaded once the awaited ShowDialog returns, so changes made in the dialog show up in
        // the grid.
        await popupService.ShowDialog<RelationshipDialog>(parameters: new Dictionary<string, object?>
        {
            { nameof(RelationshipDialog.Value), data },
            { nameof(RelationshipDialog.IsEditable), IsEditing },
        });
        await dataGrid.RefreshPageData();
    }

    /// <summary>
    /// Start process of data creation
    /// </summary>
    private async Task OpenCreateDialog()
    {
        // The create path passes only IsEditable and no Value, so the dialog starts without an
        // existing relationship.
        await popupService.ShowDialog<RelationshipDialog>(parameters: new Dictionary<string, object?>
        {
            { nameof(RelationshipDialog.IsEditable), false },
        });
        await dataGrid.RefreshPageData();
    }
    
    /// <summary>
    /// Delete the data after a confirmation dialog
    /// </summary>
    /// <param name="entryId"></param>
    private async Task Delete(int entryId)
    {
        // A yes/no confirmation built from the localized delete message comes before any delete
        // call.
        var result = await popupService.ShowMessageDialog<CoreLanguageModel>(
            DialogType.YesNo, 
            x => x.Popups.ConfirmDeleteMessage);
            
        // Only an explicit Yes continues; No or any other result leaves the data and the grid
        // untouched.
        if (result is PopupDialogResult.Yes)
        {
            // Delete returns a bool and hands its service result to the callback, which shows the
            // default delete success message. The page is reloaded only when Delete returns true.
            if (await relationService.Delete(entryId, 
                    result => DefaultErrorProvider.ShowDefaultDeleteSuccessMessage(result, popupService)))
            {
                await dataGrid.RefreshPageData();
            }
        }
    }
    #endregion
}
