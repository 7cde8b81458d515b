/*
 * Renders a paged, sortable grid of relationship types, built by hand in BuildRenderTree rather
 * than in markup. The grid pulls its pages and its counts from the relationship type service
 * through two delegates, and each delegate turns the grid's filters, sorting and paging into a
 * QueryObject. The toolbar has a refresh button and, when allowed, a create button. Each row has
 * view and edit buttons, shown as the operation settings allow. All three dialog buttons lead to
 * OpenDialog, which uses the grid reference captured at the end of the render tree to reload the
 * current page once the dialog closes.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.UserRelationship;

/// <summary>
/// Lists the relationship types with their localized names; creates, views and edits them in
/// RelationshipTypeDialog, as far as the relationship type operations of the current scope allow.
/// </summary>
public class RelationshipTypeList : UiElement
{
    [Inject] private PopupService popupService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;
    [Inject] private IUserRelationshipTypeService typeService { get; set; } = null!;

    /// <summary>
    /// Set by the component reference capture once the grid has rendered and null before that, so
    /// every use goes through a null check.
    /// </summary>
    private IDataGrid<UserRelationshipType>? dataGrid;

    /// <summary>
    /// Points the base class at the RelationshipTypes node of the core UI settings; the
    /// null-conditional chain yields null when Users, Relationships or RelationshipTypes is
    /// missing.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Users?.Relationships?.RelationshipTypes);

    /// <summary>
    /// Checks an operation against the Operations of the same settings node that UiSettingsSelector
    /// picks; it decides the create button and each row's view and edit buttons.
    /// </summary>
    private bool IsAvailable(UiOperation operation) =>
        IsOperationAvailable<CoreUiSettingsModel>(x => x.Users?.Relationships?.RelationshipTypes?.Operations, operation);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so that Blazor's diffing can match frames between
        // renders. The helpers below take a base number and add offsets, so their ranges within
        // one fragment (30-34, 40-44, 50-54, 60-64 and 75-81, 85-91) must not overlap.
        builder.OpenComponent<DataGrid<UserRelationshipType, int>>(0);
        builder.AddAttribute(1, "Header", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipTypeComp.RelationshipType));
        builder.AddAttribute(2, "KeySelector", (Expression<Func<UserRelationshipType, int>>)(x => x.EntryId));
        // The grid calls this with its filters, a (column, direction) sorting pair, an offset and
        // a page size; FromBasicParts packs them into one query for the service.
        builder.AddAttribute(3, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<UserRelationshipType>>>(
            async (filters, sorting, offset, limit) => await typeService.Get(QueryObject.FromBasicParts(filters, sorting, offset, limit))));
        // Counts with the same filters but with no sorting or paging, so the total covers every
        // matching row rather than one page; the service's result is cast to int.
        builder.AddAttribute(4, "FilteredItemsCount", new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(
            async filters => (int)await typeService.GetCount(QueryObject.FromBasicParts(filters, null, null, null))));
        builder.AddAttribute(5, "PageSizeOptions", new[] { 10, 50, 100 });
        builder.AddAttribute(6, "Class", "mt-3");
        builder.AddAttribute(7, "Striped", true);
        builder.AddAttribute(8, "UserPreferenceStorageKey", "RelationshipTypeListDataGrid");
        builder.AddAttribute(9, "DataGridToolBarContent", (RenderFragment)(toolBar =>
        {
            toolBar.OpenComponent<MudIconButton>(10);
            toolBar.AddAttribute(11, "Variant", Variant.Filled);
            toolBar.AddAttribute(12, "Color", Color.Primary);
            toolBar.AddAttribute(13, "DropShadow", false);
            toolBar.AddAttribute(14, "Icon", Icons.Material.Filled.Refresh);
            // Reloads only the current page. Before the grid reference has been captured, the
            // click does nothing and returns a completed task.
            toolBar.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => dataGrid?.RefreshPageData() ?? Task.CompletedTask));
            toolBar.CloseComponent();

            if (IsAvailable(UiOperation.Create))
            {
                toolBar.OpenComponent<MudIconButton>(16);
                toolBar.AddAttribute(17, "Variant", Variant.Filled);
                toolBar.AddAttribute(18, "Class", "ml-2");
                toolBar.AddAttribute(19, "Color", Color.Tertiary);
                toolBar.AddAttribute(20, "DropShadow", false);
                toolBar.AddAttribute(21, "Icon", Icons.Material.Filled.Add);
                toolBar.AddAttribute(22, "Title", localization.GetString<CoreLanguageModel>(x => x.General.Create));
                // A null type with editable set to true opens the dialog for a new relationship
                // type.
                toolBar.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDialog(null, true)));
                toolBar.CloseComponent();
            }
        }));
        builder.AddAttribute(24, "DataGridColumns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<DataGridColumn<UserRelationshipType>>(25);
            // EntryId is boxed to object so that it matches the column's ModelProperty type.
            columns.AddAttribute(26, "ModelProperty", (Expression<Func<UserRelationshipType, object>>)(x => x.EntryId));
            columns.AddAttribute(27, "ColumnTitle", localization.GetString<CoreLanguageModel>(x => x.General.EntryId));
            columns.AddAttribute(28, "Sortable", true);
            columns.CloseComponent();

            // Each localized column gets a base ten apart from the next, which leaves room for the
            // helper's offsets 0 to 4.
            LocalizedColumn(columns, 30, x => x.Name, x => x.Pages.UserRelationship.RelationshipTypeComp.Name);
            LocalizedColumn(columns, 40, x => x.Description, x => x.Pages.UserRelationship.RelationshipTypeComp.Description);
            LocalizedColumn(columns, 50, x => x.UpperName, x => x.Pages.UserRelationship.RelationshipTypeComp.UpperName);
            LocalizedColumn(columns, 60, x => x.LowerName, x => x.Pages.UserRelationship.RelationshipTypeComp.LowerName);
        }));
        // The grid supplies each row's item as the context, and the buttons pass that item on to
        // OpenDialog.
        builder.AddAttribute(70, "DataGridRowActions", (RenderFragment<UserRelationshipType>)(context => actions =>
        {
            actions.OpenComponent<MudStack>(71);
            actions.AddAttribute(72, "Row", true);
            actions.AddAttribute(73, "Spacing", 1);
            actions.AddAttribute(74, "ChildContent", (RenderFragment)(stack =>
            {
                // View opens the same dialog read-only and Edit opens it editable; a row with
                // neither operation allowed gets an empty stack.
                if (IsAvailable(UiOperation.View))
                    ActionButton(stack, 75, Icons.Material.Filled.Visibility, Color.Success, x => x.General.View, () => OpenDialog(context, false));
                if (IsAvailable(UiOperation.Edit))
                    ActionButton(stack, 85, Icons.Material.Filled.Edit, Color.Info, x => x.General.Edit, () => OpenDialog(context, true));
            }));
            actions.CloseComponent();
        }));
        // Blazor requires reference captures after all of a component's attributes, so this stays
        // just before CloseComponent. The cast throws unless the grid implements
        // IDataGrid<UserRelationshipType>.
        builder.AddComponentReferenceCapture(95, value => dataGrid = (IDataGrid<UserRelationshipType>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a column whose cells show a LocalizedString property in the current language. The
    /// expression is compiled once per render, outside the cell template. The value is cast with
    /// as, so anything that is not a LocalizedString reaches GetStringOrDefault as null, with an
    /// empty default.
    /// </summary>
    private void LocalizedColumn(RenderTreeBuilder builder, int sequence, Expression<Func<UserRelationshipType, object>> property, Expression<Func<CoreLanguageModel, string>> title)
    {
        var value = property.Compile();
        builder.OpenComponent<DataGridColumn<UserRelationshipType>>(sequence);
        builder.AddAttribute(sequence + 1, "ModelProperty", property);
        builder.AddAttribute(sequence + 2, "ColumnTitle", localization.GetString(title));
        builder.AddAttribute(sequence + 3, "DisplayTemplate", (RenderFragment<UserRelationshipType>)(context => cell =>
            cell.AddContent(sequence + 4, localization.GetStringOrDefault(value(context) as Shared.General.LocalizedString, ""))));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws a small outlined icon button with a localized title. It uses offsets 0 to 6 from
    /// sequence, so callers space their bases at least seven apart (75 and 85 here).
    /// </summary>
    private void ActionButton(RenderTreeBuilder builder, int sequence, string icon, Color color, Expression<Func<CoreLanguageModel, string>> title, Func<Task> onClick)
    {
        builder.OpenComponent<MudIconButton>(sequence);
        builder.AddAttribute(sequence + 1, "Icon", icon);
        builder.AddAttribute(sequence + 2, "Size", Size.Small);
        builder.AddAttribute(sequence + 3, "Color", color);
        builder.AddAttribute(sequence + 4, "Variant", Variant.Outlined);
        builder.AddAttribute(sequence + 5, "Title", localization.GetString(title));
        builder.AddAttribute(sequence + 6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.CloseComponent();
    }

    /// <summary>
    /// Without a type the dialog creates one; the page reloads when the dialog has closed.
    /// </summary>
    private async Task OpenDialog(UserRelationshipType? type, bool editable)
    {
        // The parameter names come from nameof, so renaming a dialog property breaks the build
        // instead of silently dropping the parameter.
        var parameters = new Dictionary<string, object> { { nameof(RelationshipTypeDialog.IsEditable), editable } };
        if (type != null)
            parameters.Add(nameof(RelationshipTypeDialog.Value), type);

        await popupService.ShowDialog<RelationshipTypeDialog>(parameters: parameters);
        // The page refreshes after every close, confirmed or cancelled, because the dialog result
        // is not checked.
        if (dataGrid != null)
            await dataGrid.RefreshPageData();
    }
}
