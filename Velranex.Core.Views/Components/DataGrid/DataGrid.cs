using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.Helper;

namespace Velranex.Core.Views.Components.DataGrid;

/// <summary>
/// A server-paged list: its DataGridColumns register through the cascading IDataGrid, and every
/// page is read through DataSource with the column filters, the sorting, the offset and the page
/// size. TEntity is the type of the row key that KeySelector picks (the row itself when the two
/// types are the same and no KeySelector is given); selection and opened row details follow that
/// key across reloads. Sorting, page size and hidden columns are kept as the user's preference
/// under UserPreferenceStorageKey.
/// </summary>
public partial class DataGrid<TRow, TEntity>
{
    #region Parameters

    [Parameter] public string? Header { get; set; }

    /// <summary>
    /// Reads one page: (filters by property, (sorted property, "Ascending"/"Descending"), offset, limit).
    /// </summary>
    [Parameter, EditorRequired]
    public Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<TRow>>> DataSource { get; set; } = null!;

    /// <summary>
    /// Counts the rows that pass the filters; without it the pager offers a next page while a page
    /// comes back full.
    /// </summary>
    [Parameter] public Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>? FilteredItemsCount { get; set; }

    [Parameter] public int[] PageSizeOptions { get; set; } = { 10, 50, 100 };

    [Parameter] public (Expression<Func<TRow, object>> ModelProperty, SortDirection SortDirection)? DefaultSorting { get; set; }

    [Parameter] public string? Class { get; set; }

    [Parameter] public bool Striped { get; set; }

    [Parameter] public int Elevation { get; set; } = 1;

    /// <summary>
    /// Hides the pager; the first page size option still sets how many rows are read.
    /// </summary>
    [Parameter] public bool HideFooter { get; set; }

    [Parameter] public bool MultiSelection { get; set; }

    [Parameter] public TRow? SelectedItem { get; set; }

    [Parameter] public EventCallback<TRow> SelectedItemChanged { get; set; }

    [Parameter] public List<TRow>? SelectedElements { get; set; }

    [Parameter] public EventCallback<List<TRow>> SelectedElementsChanged { get; set; }

    [Parameter] public Expression<Func<TRow, TEntity>>? KeySelector { get; set; }

    [Parameter] public RenderFragment? DataGridToolBarContent { get; set; }

    [Parameter] public RenderFragment? DataGridColumns { get; set; }

    [Parameter] public RenderFragment<TRow>? DataGridRowActions { get; set; }

    [Parameter] public RenderFragment<TRow>? RowDetailsTemplate { get; set; }

    [Parameter] public bool HideRowDetails { get; set; }

    [Parameter] public bool VerticalAlginTop { get; set; }

    #endregion

    #region State

    private bool initialized;
    private MudTable<TRow>? table;
    private readonly List<IDataGridColumn<TRow>> columns = new();
    private readonly Dictionary<IDataGridColumn<TRow>, Func<TRow, object>> cellValueGetters = new();
    private readonly Dictionary<string, IEnumerable<(string, string)>> filters = new();
    private DataGridUserPreference preference = new();
    private (Expression<Func<TRow, object>> ModelProperty, SortDirection SortDirection)? preferredSorting;
    private (string Field, SortDirection Direction)? currentSorting;
    private int rowsPerPage;
    private IEqualityComparer<TRow> comparer = EqualityComparer<TRow>.Default;
    private HashSet<TRow> selectedItems = new();
    private List<TRow>? lastSelectedElements;
    private HashSet<TRow> openDetails = new();

    private IEnumerable<IDataGridColumn<TRow>> VisibleColumns => columns.Where(x => x.Visible);

    private bool ShowRowDetails => RowDetailsTemplate != null && !HideRowDetails;

    private bool HasActionColumn => DataGridRowActions != null || ShowRowDetails;

    private int ColumnCount => VisibleColumns.Count() + (HasActionColumn ? 1 : 0) + (MultiSelection ? 1 : 0);

    private string? CellStyle => VerticalAlginTop ? "vertical-align: top" : null;

    #endregion

    #region Life-cycle

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        preference = await LoadUserPreference<DataGridUserPreference>() ?? new DataGridUserPreference();
        rowsPerPage = preference.PageSize ?? PageSizeOptions.FirstOrDefault(10);

        if (preference.Sorting is { } stored)
        {
            currentSorting = stored;
            // The columns take their initial sort arrow from DefaultSorting, so the stored sorting
            // replaces it when its field is a property path of the row.
            if (CreatePropertyExpression(stored.FieldName) is { } expression)
                preferredSorting = (expression, stored.Direction);
        }
        else if (DefaultSorting is { } defaultSorting)
        {
            currentSorting = (ExpressionHelper.GetPropertyName(defaultSorting.ModelProperty), defaultSorting.SortDirection);
        }

        if (preferredSorting != null)
            DefaultSorting = preferredSorting;

        initialized = true;
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        if (preferredSorting != null)
            DefaultSorting = preferredSorting;

        // The key selector is read once: callers build a new expression on every render.
        if (KeySelector != null && comparer is not KeyComparer)
        {
            comparer = new KeyComparer(KeySelector.Compile());
            selectedItems = new HashSet<TRow>(selectedItems, comparer);
            openDetails = new HashSet<TRow>(openDetails, comparer);
        }

        // The caller's list is taken over only when the caller hands a new one.
        if (!ReferenceEquals(SelectedElements, lastSelectedElements))
        {
            lastSelectedElements = SelectedElements;
            selectedItems = new HashSet<TRow>(SelectedElements ?? new List<TRow>(), comparer);
        }
    }

    #endregion

    #region Data

    private async Task<TableData<TRow>> LoadServerData(TableState state, CancellationToken cancellationToken)
    {
        var offset = state.Page * state.PageSize;
        var sorting = currentSorting is { } sort && sort.Direction != SortDirection.None
            ? (sort.Field, sort.Direction.ToString())
            : (string.Empty, string.Empty);

        var items = (await DataSource(filters, sorting, offset, state.PageSize))?.ToList() ?? new List<TRow>();
        var total = FilteredItemsCount != null
            ? await FilteredItemsCount(filters)
            : offset + items.Count + (items.Count == state.PageSize ? 1 : 0);

        return new TableData<TRow> { Items = items, TotalItems = total };
    }

    /// <summary>
    /// Reloads from the first page, e.g. after the filters changed.
    /// </summary>
    public async Task RefreshData()
    {
        if (table == null)
            return;

        if (table.CurrentPage != 0)
            table.NavigateTo(0);

        await table.ReloadServerData();
        StateHasChanged();
    }

    /// <summary>
    /// Reloads the page shown, e.g. after a row was edited.
    /// </summary>
    public async Task RefreshPageData()
    {
        if (table == null)
            return;

        await table.ReloadServerData();
        StateHasChanged();
    }

    #endregion

    #region Columns, sorting and filters

    public void AddColumn(IDataGridColumn<TRow> column)
    {
        if (columns.Contains(column))
            return;

        if (preference.HideColumns.Contains(column.BindProperty))
            column.Visible = false;

        columns.Add(column);
        StateHasChanged();
    }

    public async Task ToogleColumnVisible(IDataGridColumn<TRow> column)
    {
        column.Visible = !column.Visible;

        preference.HideColumns.Remove(column.BindProperty);
        if (!column.Visible)
            preference.HideColumns.Add(column.BindProperty);

        await SaveUserPreference(preference);
        StateHasChanged();
    }

    /// <summary>
    /// Called by a column's sort label, which then reloads the table itself; a new sorting starts
    /// on the first page.
    /// </summary>
    public async Task SortChanged((string, SortDirection) sorting)
    {
        currentSorting = sorting;
        if (table?.CurrentPage > 0)
            table.NavigateTo(0);

        preference.Sorting = sorting;
        await SaveUserPreference(preference);
    }

    public IEnumerable<(string type, string accessoryValue)> GetFilterForColumn(string propertyName)
    {
        return filters.TryGetValue(propertyName, out var columnFilters) ? columnFilters : null!;
    }

    public async Task AddColumnFilter(string propertyName, IEnumerable<(string type, string filter)> columnFilters)
    {
        filters[propertyName] = columnFilters.ToList();
        await RefreshData();
    }

    public async Task RemoveColumnFilter(string propertyName)
    {
        filters.Remove(propertyName);
        await RefreshData();
    }

    private async Task PageSizeChanged(int size)
    {
        rowsPerPage = size;
        preference.PageSize = size;
        await SaveUserPreference(preference);
    }

    /// <summary>
    /// A column without a display template shows its property's value as text.
    /// </summary>
    private RenderFragment RenderCell(IDataGridColumn<TRow> column, TRow row)
    {
        if (column.DisplayTemplate != null)
            return column.DisplayTemplate(row);

        if (column is not DataGridColumn<TRow> { ModelProperty: not null } dataColumn)
            return _ => { };

        if (!cellValueGetters.TryGetValue(column, out var getter))
            cellValueGetters[column] = getter = dataColumn.ModelProperty.Compile();

        return builder => builder.AddContent(0, getter(row)?.ToString());
    }

    /// <summary>
    /// Builds x => x.A.B for the dotted path "A.B"; null when the row has no such property.
    /// </summary>
    private static Expression<Func<TRow, object>>? CreatePropertyExpression(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        var parameter = Expression.Parameter(typeof(TRow), "x");
        Expression body = parameter;
        foreach (var part in path.Split('.'))
        {
            if (body.Type.GetProperty(part) == null)
                return null;
            body = Expression.Property(body, part);
        }

        return Expression.Lambda<Func<TRow, object>>(Expression.Convert(body, typeof(object)), parameter);
    }

    #endregion

    #region Selection and row details

    public async Task ClearSelection()
    {
        selectedItems = new HashSet<TRow>(comparer);
        lastSelectedElements = new List<TRow>();
        SelectedItem = default;

        await SelectedElementsChanged.InvokeAsync(lastSelectedElements);
        await SelectedItemChanged.InvokeAsync(SelectedItem!);
        StateHasChanged();
    }

    private async Task SelectedItemsChanged(HashSet<TRow> items)
    {
        selectedItems = items;
        lastSelectedElements = items.ToList();
        await SelectedElementsChanged.InvokeAsync(lastSelectedElements);
    }

    private async Task RowClicked(TableRowClickEventArgs<TRow> args)
    {
        if (MultiSelection || !SelectedItemChanged.HasDelegate || args.Item == null)
            return;

        SelectedItem = args.Item;
        await SelectedItemChanged.InvokeAsync(args.Item);
    }

    private string GetRowStyle(TRow row, int index)
    {
        return !MultiSelection && SelectedItem != null && comparer.Equals(row, SelectedItem)
            ? "background-color: var(--mud-palette-primary-hover)"
            : string.Empty;
    }

    private void ToggleRowDetails(TRow row)
    {
        if (!openDetails.Remove(row))
            openDetails.Add(row);
    }

    /// <summary>
    /// Rows are the same when their keys are.
    /// </summary>
    private sealed class KeyComparer : IEqualityComparer<TRow>
    {
        private readonly Func<TRow, TEntity> key;

        public KeyComparer(Func<TRow, TEntity> key) => this.key = key;

        public bool Equals(TRow? x, TRow? y)
            => x == null || y == null ? x == null && y == null : EqualityComparer<TEntity>.Default.Equals(key(x), key(y));

        public int GetHashCode(TRow obj) => key(obj)?.GetHashCode() ?? 0;
    }

    #endregion
}
