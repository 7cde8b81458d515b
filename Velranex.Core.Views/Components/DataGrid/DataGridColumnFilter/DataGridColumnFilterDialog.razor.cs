/*
 * Dialog that edits the filter rows for a grid's columns and returns the column settings when it
 * closes. Init makes sure there is at least one row, then sets each row's operator, logical
 * operator and 1-based position. Each parameter set copies the grid columns into Columns. Add,
 * remove and clear change Filter.Filters in place. Apply replaces the rows with OrderedFilters,
 * saves them through _COREGRIDFILTERService as a cookie, reloads the current URI and closes.
 */
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General.DynamicInput;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SmartFormat;
using Velranex.Core.Shared.Helpers;

namespace Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter
{
    public partial class DataGridColumnFilterDialog<T> : UiElement
    {
        [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }
        [Parameter] public FilterFormModel? Filter { get; set; }
        [Parameter] public ColumnFilterSettings? ColumnFilterSettings { get; set; }
        protected List<DataGridFilterRow> OrderedFilters { get; set; } = new();

        protected override async Task OnInitializedAsync()
        {
            base.OnInitialized();

            // With no filter passed in, one row is created on the first column with a string
            // Contains operator, so the dialog does not open empty.
            if (Filter is null)
            {
                Filter = new FilterFormModel();
                Filter.Filters.Add(
                    new DataGridFilterRow
                    {
                        Field = Columns.FirstOrDefault(),
                        Operator = FilterOperator.String.Contains(),
                        LogicalOperator = LogicalOperator.And
                    }
                );
            }

            // Example: three rows come back with Position 1, 2 and 3. Each row's operator becomes
            // the first of its field's FilterOperators, which also replaces the Contains default
            // set just above.
            Filter.Filters = Filter.Filters.Select((item, index) =>
            {
                item.Operator = item.Field.FilterOperators.FirstOrDefault();
                item.LogicalOperator = LogicalOperator.And;
                item.Position = (index + 1);

                return item;
            }).ToList();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Each grid column gets the shared settings before it joins Columns; this runs on
            // every parameter set, so a column already in Columns is not added again.
            foreach (DataGridColumn<T> column in ColumnFilterSettings?.GridColumns ?? Enumerable.Empty<DataGridColumn<T>>())
            {
                column.ColumnFilterSettings = ColumnFilterSettings;

                if (!Columns.Contains(column))
                    Columns.Add(column);
            }

            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// Enter on the main keyboard or the numeric keypad closes the dialog, but only when the
        /// row reports a value through HaveValue.
        /// </summary>
        protected async Task FilterKeyDown(KeyboardEventArgs e, DataGridFilterRow filter)
        {
            if ((e.Code == "Enter" || e.Code == "NumpadEnter") && filter.HaveValue())
                Close();
        }

        protected async Task RemoveFilter(DataGridFilterRow filter)
        {
            // The last row is never removed, so at least one row stays. Renumbering runs either
            // way and sets every row's logical operator back to And.
            if (Filter.Filters.Count > 1)
                Filter.Filters.Remove(filter);

            Filter.Filters = Filter.Filters.Select((item, index) =>
            {
                item.LogicalOperator = LogicalOperator.And;
                item.Position = (index + 1);

                return item;
            }).ToList();

            _COREGRIDFILTERService.OrderedFilters = OrderedFilters;
        }

        /// <summary>
        /// Appends a row with the same defaults as the init fallback; no renumbering runs, so
        /// Position is not set here.
        /// </summary>
        protected async Task AddFilter() => Filter.Filters.Add(
            new DataGridFilterRow
            {
                Field = Columns.FirstOrDefault(),
                Operator = FilterOperator.String.Contains(),
                LogicalOperator = LogicalOperator.And
            }
        );

        /// <summary>
        /// Replaces all rows with a single Contains row on the first column; LogicalOperator and
        /// Position are not set here.
        /// </summary>
        protected async Task ClearFilters()
        {
            Filter.Filters = new List<DataGridFilterRow>
            {
                new DataGridFilterRow
                {
                    Field = Columns.FirstOrDefault(),
                    Operator = FilterOperator.String.Contains()
                }
            };

            _COREGRIDFILTERService.OrderedFilters = OrderedFilters;
        }

        protected async Task ApplyFilters()
        {
            // The rows are taken from OrderedFilters, not from the rows edited in place, and the
            // value SaveAsCookie returns becomes the new Filter.
            Filter.Filters = OrderedFilters;

            Filter = await _COREGRIDFILTERService.SaveAsCookie(Filter);

            // Navigates to the current URI with forceLoad false, which reaches the same page
            // without a full reload before the dialog closes.
            _navMgr.NavigateTo(_navMgr.Uri, false);

            Close();
        }

        /// <summary>
        /// Accepts every element.
        /// </summary>
        protected bool FilterFunc1(T element)
        {
            return true;
        }

        protected void Cancel() => MudDialog.Cancel();

        /// <summary>
        /// Returns the ColumnFilterSettings as an Ok result, while Cancel returns no settings.
        /// </summary>
        protected void Close()
        {
            MudDialog.Close(DialogResult.Ok<ColumnFilterSettings>(ColumnFilterSettings));
        }
    }
}
