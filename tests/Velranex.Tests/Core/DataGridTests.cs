/*
 * Exercises the DataGrid component against an in-memory Source that acts as the backend. The grid
 * calls Read and Count with its filters, sort and page window. Source records these, so tests can
 * assert on the request as well as the rendered rows. RenderGrid mounts the popover, dialog and
 * text providers used by the grid's menus and dialogs, then one grid over Person with three
 * columns, row actions and row details. Preferences are stored in local storage under one key, so
 * a second grid rendered in the same TestApp starts from what the first one saved.
 */
using System.Linq.Expressions;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Newtonsoft.Json.Linq;
using Velranex.Core.Views.Components.DataGrid;

namespace Velranex.Tests.Core;

/// <summary>
/// The data grid as the lists use it: a DataSource over a small list, with string and enum
/// columns, in the app's own registration. Not run beside other tests, as the grid texts are
/// process-wide and the app's start sets them.
/// </summary>
[Collection(nameof(DataGridTests))]
[CollectionDefinition(nameof(DataGridTests), DisableParallelization = true)]
public class DataGridTests
{
    /// <summary>
    /// Bound for each wait, since rows arrive through async DataSource calls.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    public enum Kind { Adult, Child }

    /// <summary>
    /// Row type with an int key, a string column and an enum column, so both text and enum cells
    /// are shown.
    /// </summary>
    public class Person
    {
        public int EntryId { get; set; }

        public string Name { get; set; } = "";

        public Kind Kind { get; set; }
    }

    /// <summary>
    /// Answers the grid as a backend would, and keeps what it was asked last.
    /// </summary>
    private sealed class Source
    {
        /// <summary>
        /// Twenty-five people with two-digit names, so name order equals id order, and every fifth
        /// person is a Child. At the first page size option of ten, that makes pages of 10, 10 and
        /// 5.
        /// </summary>
        public readonly List<Person> People = Enumerable.Range(1, 25)
            .Select(i => new Person { EntryId = i, Name = $"Name {i:00}", Kind = i % 5 == 0 ? Kind.Child : Kind.Adult }).ToList();

        /// <summary>
        /// The last filters the grid sent, keyed by property name, each holding a sequence of
        /// (operator, value) pairs.
        /// </summary>
        public Dictionary<string, IEnumerable<(string, string)>> Filters = new();

        public (string Field, string Direction) Sorting;

        public int Offset;

        public List<Person> Selected = new();

        /// <summary>
        /// Applies every filter entry. A Contains operator tests the name case-insensitively, and
        /// any other operator compares the keyed property's string form for equality. For example,
        /// ExactMatch on Name with "Name 02" keeps only person 2.
        /// </summary>
        private IEnumerable<Person> Filtered(Dictionary<string, IEnumerable<(string, string)>> filters)
            => People.Where(p => filters.All(f => f.Value.All(v => v.Item1 == "Contains"
                ? p.Name.Contains(v.Item2, StringComparison.OrdinalIgnoreCase)
                : typeof(Person).GetProperty(f.Key)!.GetValue(p)!.ToString() == v.Item2)));

        public Task<IEnumerable<Person>> Read(Dictionary<string, IEnumerable<(string, string)>> filters, (string, string) sorting, int offset, int limit)
        {
            (Filters, Sorting, Offset) = (filters.ToDictionary(x => x.Key, x => x.Value), sorting, offset);
            var rows = Filtered(filters);
            // Only the Name field is sorted here, and any other field keeps the filtered order.
            // Descending reverses the order, and any other direction sorts ascending.
            if (sorting.Item1 == nameof(Person.Name))
                rows = sorting.Item2 == "Descending" ? rows.OrderByDescending(p => p.Name) : rows.OrderBy(p => p.Name);
            // Offset and limit form the page window. Page two at size ten asks for offset 10 and
            // limit 10, which yields ids 11 to 20.
            return Task.FromResult(rows.Skip(offset).Take(limit).ToList().AsEnumerable());
        }

        /// <summary>
        /// Uses the same filter logic as Read, so the pager total agrees with the rows.
        /// </summary>
        public Task<int> Count(Dictionary<string, IEnumerable<(string, string)>> filters) => Task.FromResult(Filtered(filters).Count());
    }

    private static IRenderedComponent<IComponent> RenderGrid(TestApp app, Source source, bool multiSelection = false) => app.Context.Render(builder =>
    {
        builder.OpenComponent<MudPopoverProvider>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudDialogProvider>(1);
        builder.CloseComponent();
        builder.OpenComponent<GridLocalizationTextProvider>(2);
        // Each filter type's text is its own enum name.
        builder.AddAttribute(3, "FilterTypeTexts", Enum.GetNames<GridFilterType>().ToDictionary(x => x, x => x));
        builder.CloseComponent();

        builder.OpenComponent<DataGrid<Person, int>>(4);
        builder.AddAttribute(5, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<Person>>>(source.Read));
        builder.AddAttribute(6, "FilteredItemsCount", new Func<Dictionary<string, IEnumerable<(string, string)>>, Task<int>>(source.Count));
        builder.AddAttribute(7, "PageSizeOptions", new[] { 10, 20 });
        builder.AddAttribute(8, "KeySelector", (Expression<Func<Person, int>>)(x => x.EntryId));
        builder.AddAttribute(9, "MultiSelection", multiSelection);
        builder.AddAttribute(10, "SelectedElements", source.Selected);
        builder.AddAttribute(11, "SelectedElementsChanged", EventCallback.Factory.Create<List<Person>>(source, x => source.Selected = x));
        // Sort, filters and hidden columns go to local storage under this key, and the tests below
        // read it back.
        builder.AddAttribute(12, "UserPreferenceStorageKey", "PersonGrid");
        // Each column uses five sequence numbers from its start, 14 to 18, 20 to 24 and 26 to 30,
        // so the next free number is 32.
        builder.AddAttribute(13, "DataGridColumns", (RenderFragment)(columns =>
        {
            AddColumn(columns, 14, x => x.EntryId, "Id", false);
            AddColumn(columns, 20, x => x.Name, "Person", true);
            AddColumn(columns, 26, x => x.Kind, "Kind", false);
        }));
        // Actions and details print the row's id or name, so tests can tell which row's content
        // appeared.
        builder.AddAttribute(32, "DataGridRowActions", (RenderFragment<Person>)(person => actions => actions.AddContent(33, "act-" + person.EntryId)));
        builder.AddAttribute(34, "RowDetailsTemplate", (RenderFragment<Person>)(person => details => details.AddContent(35, "details-" + person.Name)));
        builder.CloseComponent();
    });

    /// <summary>
    /// Adds one column on sequence numbers start to start+4. A column is either both sortable and
    /// filterable or neither.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, int sequence, Expression<Func<Person, object>> property, string title, bool sortableAndFilterable)
    {
        builder.OpenComponent<DataGridColumn<Person>>(sequence);
        builder.AddAttribute(sequence + 1, "ModelProperty", property);
        builder.AddAttribute(sequence + 2, "ColumnTitle", title);
        builder.AddAttribute(sequence + 3, "Sortable", sortableAndFilterable);
        builder.AddAttribute(sequence + 4, "Filterable", sortableAndFilterable);
        builder.CloseComponent();
    }

    /// <summary>
    /// The text of each row's first labelled cell. That is the id while the Id column shows, and
    /// the name once it is hidden.
    /// </summary>
    private static List<string> FirstCells(IRenderedComponent<IComponent> grid)
        => grid.FindAll("tbody tr.mud-table-row").Select(x => x.QuerySelector("td[data-label]")!.TextContent.Trim()).ToList();

    private static IElement Header(IRenderedComponent<IComponent> grid, string title)
        => grid.FindAll("th").First(x => x.TextContent.Contains(title));

    /// <summary>
    /// Opens the header's column menu, then clicks the item once the menu's list has rendered.
    /// </summary>
    private static void OpenColumnMenuItem(IRenderedComponent<IComponent> grid, string title, string item)
    {
        Header(grid, title).QuerySelector(".mud-menu button")!.Click();
        ClickMenuItem(grid, item);
    }

    private static void ClickMenuItem(IRenderedComponent<IComponent> grid, string item)
        => grid.WaitForAssertion(() => grid.FindAll(".mud-list-item").First(x => x.TextContent.Contains(item)).Click(), Timeout);

    [Fact]
    public async Task PagesSortsAndKeepsThePreference()
    {
        await using var app = new TestApp();
        var source = new Source();
        var grid = RenderGrid(app, source);

        // The first page shows ids 1 to 10 of 25, as the pager text confirms.
        grid.WaitForAssertion(() => Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), FirstCells(grid)), Timeout);
        Assert.Contains("1-10 / 25", grid.Find(".mud-table-pagination").TextContent);

        grid.Find("button[aria-label='Next page']").Click();
        grid.WaitForAssertion(() => Assert.Equal("11", FirstCells(grid)[0]), Timeout);
        // Moving to the next page made the grid ask the source for offset 10.
        Assert.Equal(10, source.Offset);

        // The first click sorts ascending and the second turns it to descending, after which
        // person 25 leads.
        Header(grid, "Person").QuerySelector(".mud-table-sort-label")!.Click();
        Header(grid, "Person").QuerySelector(".mud-table-sort-label")!.Click();
        grid.WaitForAssertion(() => Assert.Equal(("Name", "Descending"), source.Sorting), Timeout);
        grid.WaitForAssertion(() => Assert.Equal("25", FirstCells(grid)[0]), Timeout);

        // The sort is persisted as JSON whose Sorting.Item1 holds the field name.
        Assert.Equal("Name", (string?)JObject.Parse(app.Storage.Local["PersonGrid"])["Sorting"]!["Item1"]);
    }

    [Fact]
    public async Task AddsAndRemovesAColumnFilter()
    {
        await using var app = new TestApp();
        var source = new Source();
        var grid = RenderGrid(app, source);
        grid.WaitForAssertion(() => Assert.Equal(10, FirstCells(grid).Count), Timeout);

        // Adds a name filter through the column menu's dialog. The editable input takes the value
        // and is blurred before Ok.
        OpenColumnMenuItem(grid, "Person", "AddFilterText");
        var value = grid.WaitForElement(".mud-dialog input:not([readonly])", Timeout);
        value.Input("Name 02");
        value.Blur();
        grid.FindAll(".mud-dialog button").First(x => x.TextContent.Contains("OkText")).Click();

        // The value reaches the source as an exact match, so only person 2 remains.
        grid.WaitForAssertion(() => Assert.Equal(new[] { ("ExactMatch", "Name 02") }, source.Filters["Name"]), Timeout);
        grid.WaitForAssertion(() => Assert.Equal(new[] { "2" }, FirstCells(grid)), Timeout);

        // Removing the filter from the header sends an empty filter set, and the first page of ten
        // returns.
        Header(grid, "Person").QuerySelector("button[title='RemoveFilterText']")!.Click();
        grid.WaitForAssertion(() => Assert.Equal(10, FirstCells(grid).Count), Timeout);
        Assert.Empty(source.Filters);
    }

    [Fact]
    public async Task HidesAColumnForGoodAndUnhidesIt()
    {
        await using var app = new TestApp();
        var grid = RenderGrid(app, new Source());
        grid.WaitForAssertion(() => Assert.Equal(10, FirstCells(grid).Count), Timeout);

        // Hiding the Id column makes the name the first labelled cell.
        OpenColumnMenuItem(grid, "Id", "HideColumnText");
        grid.WaitForAssertion(() => Assert.DoesNotContain(grid.FindAll("th"), x => x.TextContent.Contains("Id")), Timeout);
        Assert.Equal("Name 01", FirstCells(grid)[0]);

        // A grid opened later with the same key starts without the column.
        var later = RenderGrid(app, new Source());
        later.WaitForAssertion(() => Assert.Equal("Name 01", FirstCells(later)[0]), Timeout);

        // The unhide menu lists the hidden columns. Choosing Id restores the column, and the saved
        // preference no longer names EntryId.
        later.Find(".velranex-unhide-columns button").Click();
        ClickMenuItem(later, "Id");
        later.WaitForAssertion(() => Assert.Equal("1", FirstCells(later)[0]), Timeout);
        Assert.DoesNotContain("EntryId", app.Storage.Local["PersonGrid"]);
    }

    [Fact]
    public async Task SelectsRowsAcrossPagesAndOpensRowDetails()
    {
        await using var app = new TestApp();
        var source = new Source();
        var grid = RenderGrid(app, source, multiSelection: true);
        grid.WaitForAssertion(() => Assert.Equal(10, FirstCells(grid).Count), Timeout);

        // Checkboxes 1 and 2 belong to rows 2 and 3 of the first page. The selection comes back
        // into source.Selected through SelectedElementsChanged.
        grid.FindAll("tbody tr.mud-table-row input[type=checkbox]")[1].Change(true);
        grid.FindAll("tbody tr.mud-table-row input[type=checkbox]")[2].Change(true);
        grid.WaitForAssertion(() => Assert.Equal(new[] { 2, 3 }, source.Selected.Select(x => x.EntryId).Order()), Timeout);

        grid.Find("button[aria-label='Next page']").Click();
        grid.WaitForAssertion(() => Assert.Equal("11", FirstCells(grid)[0]), Timeout);
        // Paging away and back must leave row 2 checked, showing that the selection outlives the
        // page.
        grid.Find("button[aria-label='Previous page']").Click();
        grid.WaitForAssertion(() => Assert.True(grid.FindAll("tbody tr.mud-table-row input[type=checkbox]")[1].IsChecked()), Timeout);

        // The third row carries its action content, and clicking its details toggle shows that
        // person's details template.
        Assert.Contains("act-3", grid.FindAll("tbody tr.mud-table-row")[2].TextContent);
        grid.FindAll(".velranex-row-details")[2].Click();
        grid.WaitForAssertion(() => Assert.Contains("details-Name 03", grid.Find("tbody").TextContent), Timeout);
    }
}
