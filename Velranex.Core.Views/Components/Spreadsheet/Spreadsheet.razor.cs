/*
 * Builds a server-paged MudBlazor table from a SpreadsheetModel, writing the render tree by hand
 * instead of in markup. When MudTable needs a page, it calls ServerReload. That method asks the
 * caller's OnReloadRequested for the page and stores the result in a shared field, which the
 * header and row fragments then read. Each cell is turned into text by looking up its column's
 * type name in a table of localized formatters. UpdateTable works only after the first render,
 * because that render is what captures the table reference.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Velranex.Core.Views.Components.DataGrid;
using MudBlazor;

namespace Velranex.Core.Views.Components.Spreadsheet;

public class Spreadsheet : ComponentBase {
	/// <summary>
	/// Receives the page index and page size as MudBlazor's TableState reports them.
	/// </summary>
	public delegate Task<SpreadsheetModel> ReloadMethod (int pageNumber, int pageSize);

	/// <summary>
	/// Keys must match the TypeName values in the model's header. Each formatter casts the value
	/// directly, so the value's runtime type must fit its key. The DateTimeOffset entry also
	/// accepts a plain DateTime.
	/// </summary>
	private Dictionary<string, Func<object, ILocalizationService, string>> dataProcessors = new () {
		{ "Char",           (value, localization) => ((char) value).ToString(provider: localization.ChoseLanguage())                 },
		{ "String",         (value, localization) => (string)value                                                                   },
		{ "Int",            (value, localization) => ((int) value).ToString(provider: localization.ChoseLanguage())                  },
		{ "Long",           (value, localization) => ((long) value).ToString(provider: localization.ChoseLanguage())                 },
		{ "Float",          (value, localization) => ((float) value).ToString(provider: localization.ChoseLanguage())                },
		{ "Double",         (value, localization) => ((double) value).ToString(provider: localization.ChoseLanguage())               },
		{ "Date",           (value, localization) => localization.GetDateTimeAsString (value: (DateTime) value, DateTimeType.Date)   },
		{ "Time",           (value, localization) => localization.GetDateTimeAsString (value: (DateTime) value, DateTimeType.Time)   },
		{ "DateTime",       (value, localization) => localization.GetDateTimeAsString (value: (DateTime) value, DateTimeType.DateTime)},
		{ "DateTimeOffset", (value, localization) => localization.GetDateTimeAsString (value: value is DateTimeOffset offset ? offset.DateTime : (DateTime) value, DateTimeType.DateTime)},
		{ "Object",         (value, localization) => value?.ToString()                ?? string.Empty                                },
	};

	private MudTable<List<object>> table;
	/// <summary>
	/// Null until the first ServerReload finishes; the header and row renderers return early until
	/// then.
	/// </summary>
	private SpreadsheetModel       data;

	[Parameter] public bool Dense    { get; set; }
	[Parameter] public bool Bordered { get; set; }
	[Parameter] public bool Striped   { get; set; } = true;

	/// <summary>
	/// Also decides whether page numbers are shown; when it is null, the table is told there are
	/// zero items in total.
	/// </summary>
	[Parameter] public long? TotalRowCount { get; set; }
	[Parameter] public long CurrentPage    { get; set; }

	[Parameter][EditorRequired] public ReloadMethod OnReloadRequested { get; set; }

	[Inject] private ILocalizationService localization { get; set; }

	public int[] PageSizeOptions { get; } = new[] { 2, 25, 50, 100 };

	/// <summary>
	/// Reload table data
	/// </summary>
	public async Task UpdateTable() {
		// The table field is set by the reference capture in BuildRenderTree, so this must run
		// after the first render.
		await table.ReloadServerData();
	}

	protected override void BuildRenderTree (RenderTreeBuilder builder) {
		// Sequence numbers are unique across the helper methods (7–9 header, 11–13 row, 15–20
		// pager), so the diffing can match frames between renders.
		builder.OpenComponent<MudTable<List<object>>>(0);
		builder.AddAttribute(1,  "Dense",         Dense);
		builder.AddAttribute(2,  "Bordered",      Bordered);
		builder.AddAttribute(3,  "Striped",       Striped);
		builder.AddAttribute(4,  "Items",         data?.Rows);
		builder.AddAttribute(5,  "ServerData",    new Func<TableState, Task<TableData<List<object>>>>(ServerReload));
		builder.AddAttribute(6,  "HeaderContent", new RenderFragment(RenderHeader));
		builder.AddAttribute(10, "RowTemplate",   new RenderFragment<List<object>>(RenderRow));
		builder.AddAttribute(14, "PagerContent",  new RenderFragment(RenderPager));
		builder.AddComponentReferenceCapture(21, reference => table = (MudTable<List<object>>) reference);
		builder.CloseComponent();
	}

	private void RenderHeader (RenderTreeBuilder builder) {
		if ( data == null ) return;
		foreach ( var headerCell in data.Header ) {
			builder.OpenComponent<MudTh>(7);
			builder.AddAttribute(8, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(9, localization.GetString(headerCell.Name))));
			builder.CloseComponent();
		}
	}

	private RenderFragment RenderRow (List<object> context) => builder => {
		if ( data == null ) return;
		for ( int i = 0; i < context.Count; i++ ) {
			// Cell i is read with column i's type, so a row must have no more cells than the
			// header has columns.
			string value = ProcessCell(data.Header[i].TypeName, context[i]);
			builder.OpenComponent<MudTd>(11);
			builder.AddAttribute(12, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(13, value)));
			builder.CloseComponent();
		}
	};

	private void RenderPager (RenderTreeBuilder builder) {
		builder.OpenComponent<MudTablePager>(15);
		builder.AddAttribute(16, "InfoFormat",        "{first_item}-{last_item} / {all_items}");
		builder.AddAttribute(17, "PageSizeOptions",   PageSizeOptions);
		builder.AddAttribute(18, "CurrentPage",       CurrentPage);
		builder.AddAttribute(19, "HidePageNumber",    !TotalRowCount.HasValue);
		builder.AddAttribute(20, "RowsPerPageString", DataGridLocalizationSettings.RowsPerPageText);
		builder.CloseComponent();
	}

	private string ProcessCell (string type, object value) {
		// A null value or a type name with no formatter renders as an empty cell.
		if ( value == null || !dataProcessors.ContainsKey(type) ) return string.Empty;
		// Collections are formatted item by item and joined; for example, a list holding 1 and 2
		// in an "Int" column becomes "1, 2". A string is not an IEnumerable<object>, so it takes
		// the single-value path.
		if ( value is IEnumerable<object> listValue ) return string.Join(", ", listValue.Select(x => dataProcessors[type].Invoke(x, localization)));
		return dataProcessors[type].Invoke(value, localization);
	}

	private async Task<TableData<List<object>>> ServerReload (TableState state) {
		data = await OnReloadRequested.Invoke(state.Page, state.PageSize);
		return new TableData<List<object>>() {
			Items      = data.Rows,
			TotalItems = (int) (TotalRowCount ?? 0)
		};
	}
}
