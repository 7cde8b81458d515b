/*
 * Shows a list of invalid prescription products for a finance report, filtered by a dispense date
 * range and, optionally, an entry id, both passed in as cascading parameters. A change to either
 * filter asks the grid to reload its data. The data comes from a query delegate that starts as an
 * empty result and is pointed at the finance-service reader when the component initializes. That
 * reader keeps the incoming sorting and paging, adds the id filter, and passes the date range to
 * the service.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinance;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq.Expressions;


namespace Velranex.Prescription.Views.Components.Report
{
    public partial class ReportInvalidPrescriptionList : ComponentBase
    {
        private DateRange _filterDispenseDateRange;
        private string _filterId;
        #region Parameters

        [CascadingParameter(Name = "FilterDispenseDateRange"), EditorRequired] public DateRange FilterDispenseDateRange
        {
            get => this._filterDispenseDateRange;
            set
            {
                // Skips the reload when the cascaded range equals the stored one, so a re-render
                // that passes the same value does not query again.
                if (this._filterDispenseDateRange == value)
                    return;

                this._filterDispenseDateRange = value;
                this.RefreshList();
            }
        }

        [CascadingParameter(Name = "FilterId")] public string FilterId
        {
            get => this._filterId;
            set
            {
                if (this._filterId == value)
                    return;

                this._filterId = value;
                this.RefreshList();
            }
        }
        #endregion

        #region Controls
        private Velranex.Core.Views.Components.DataGrid.IDataGrid<InvalidPrescriptionForFinanceReport>? invalidPrescriptionListGrid = null;
        #endregion

        #region Methods
        /// <summary>
        /// Until this runs, the delegate returns an empty list, so the component yields no rows
        /// before initialization.
        /// </summary>
        protected override void OnInitialized() => this.queryMethod = this.ReadInvalidPrescripitonProductsList;

        private async Task<IEnumerable<InvalidPrescriptionForFinanceReport>> ReadInvalidPrescripitonProductsList(QueryObject query)
        {
            // Builds a new query, so only sorting, offset and limit carry over and any other
            // filters on the incoming query are dropped. For example, offset 20 and limit 10 with
            // FilterId set gives offset 20, limit 10 and one EntryId equality filter.
            QueryObject newQuery = new QueryObject();

            if (query.Sorting != null) newQuery.Sorting = query.Sorting;
            if (query.Offset != null) newQuery.AddOffset(query.Offset.OffsetValue);
            if (query.Limit != null) newQuery.AddLimit(query.Limit.LimitValue);
            // A null or empty FilterId adds no filter, so every invalid product in the date range
            // is returned.
            if (!string.IsNullOrEmpty(FilterId)) 
                newQuery.AddFilter(propertyName: nameof(Core.Models.Db.PrescriptionRecord.EntryId), value: FilterId, filterType: Core.Models.Technical.Query.FilterType.Equals);

            // Get all the invalid prescription products (recipe/dispense items) from the finance service.
            var data = await this.financeService.GetInvalidFinanceProducts(this.FilterDispenseDateRange.Start.Value, this.FilterDispenseDateRange.End.Value, newQuery);

            // Both ends of the date range must be set, because reading Value on a null end throws
            // InvalidOperationException.
            return data;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Refresh the list of invalid prescriptions depending on the filter starting and ending date range
        /// </summary>
        private async Task RefreshList()
        {
            // Reload the grid data source
            await this.invalidPrescriptionListGrid.RefreshData();
        }
        #endregion

        #region Injects
        [Inject] private PopupService popupService { get; set; }
        [Inject] private IFinanceService financeService { set; get; }
        [Inject] private ILocalizationService localization { set; get; }
        #endregion

        #region Variables
        /// <summary>
        /// A DataGrid query method object that will be used to retrieve the data to be displayed in the grid
        /// </summary>
        private Func<QueryObject, Task<IEnumerable<InvalidPrescriptionForFinanceReport>>> queryMethod = (QueryObject _) 
            => Task.FromResult(new List<InvalidPrescriptionForFinanceReport>().AsEnumerable());
        #endregion
    }
}
