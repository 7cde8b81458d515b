/*
 * Declares the contracts shared by a data grid and its columns. A column exposes its visibility,
 * bound property name, templates and title. A grid refreshes data, sorts, adds, reads and removes
 * per-column filters, toggles column visibility and clears selection. The grid is generic over the
 * same row type as its columns.
 */
using Velranex.Core.Models.General;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Interfaces;
using MudBlazor.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components.DataGrid
{
    public enum GridFilterType { ExactMatch, From, To, Not, Contains }

    public interface IDataGridColumn<TModel>
    {
        bool Visible { get; set; }
        string BindProperty { get; }
        RenderFragment HeaderTemplate { get; }
        RenderFragment<TModel> DisplayTemplate { get; }
        string ColumnTitle { get; }
    }

    public interface IDataGrid<T>
    {
        (Expression<Func<T, object>> ModelProperty, SortDirection SortDirection)? DefaultSorting { get; set; }

        Task RefreshData();
        Task RefreshPageData();
        Task SortChanged((string, SortDirection) sorting);
        /// <summary>
        /// Filters are keyed by property name and carried as string pairs of type and value, the
        /// same shape AddColumnFilter accepts.
        /// </summary>
        IEnumerable<(string type, string accessoryValue)> GetFilterForColumn(string propertyName);
        Task ToogleColumnVisible(IDataGridColumn<T> column);
        void AddColumn(IDataGridColumn<T> column);
        Task AddColumnFilter(string propertyName, IEnumerable<(string type, string filter)> filters);
        Task RemoveColumnFilter(string propertyName);
        Task ClearSelection();
    }
}
