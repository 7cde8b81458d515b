using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.MdpFinance;

namespace Velranex.Prescription.Views.Components.Report
{
    /// <summary>
    /// The prescriptions of the selector's period whose financing data is complete, to pick for a
    /// report: those not reported yet, or (IsReportedPrescriptionList) those already in a report.
    /// The selector's filters (period, id, EESZT and NEAK id) arrive as cascading values. Opened
    /// from a report (WarningCurrentReportedItems), the rows already in that report (ReportId)
    /// are marked, and choosing one is an error.
    /// </summary>
    public partial class ReportValidPrescriptionList
    {
        [Inject] private IFinanceService financeService { get; set; } = null!;
        [Inject] private ILocalizationService localization { get; set; } = null!;

        [Parameter] public EventCallback ComponentLoaded { get; set; }

        [Parameter] public bool IsReportedPrescriptionList { get; set; }

        [Parameter] public List<FinancedProductIds>? SelectedPrescriptionIds { get; set; }

        [Parameter] public EventCallback<List<FinancedProductIds>?> SelectedPrescriptionIdsChanged { get; set; }

        [CascadingParameter(Name = "FilterDispenseDateRange")] public DateRange? FilterDispenseDateRange { get; set; }

        [CascadingParameter(Name = "FilterId")] public string? FilterId { get; set; }

        [CascadingParameter(Name = "FilterEeszt")] public string? FilterEeszt { get; set; }

        [CascadingParameter(Name = "FilterNeak")] public string? FilterNeak { get; set; }

        [CascadingParameter(Name = "WarningCurrentReportedItems")] public bool WarningCurrentReportedItems { get; set; }

        [CascadingParameter(Name = "ReportId")] public int ReportId { get; set; }

        /// <summary>
        /// True when a chosen prescription is already in the report the selection is for.
        /// </summary>
        public bool IsErrorPrescriptionSelected => selectedRows.Any(IsInCurrentReport);

        private DataGrid<ValidPrescriptionForFinanceReport, int>? dataGrid;
        private List<ValidPrescriptionForFinanceReport> selectedRows = new();
        private (DateRange?, string?, string?, string?) shownFilters;

        protected override async Task OnParametersSetAsync()
        {
            // A changed filter reloads the list from its first page.
            var filters = (FilterDispenseDateRange, FilterId, FilterEeszt, FilterNeak);
            if (filters != shownFilters)
            {
                shownFilters = filters;
                if (dataGrid != null)
                    await dataGrid.RefreshData();
            }
        }

        private bool IsInCurrentReport(ValidPrescriptionForFinanceReport row)
            => WarningCurrentReportedItems && row.ReportIds?.Contains(ReportId) == true;

        private async Task<IEnumerable<ValidPrescriptionForFinanceReport>> ReadData(Dictionary<string, IEnumerable<(string, string)>> filters, (string, string) sorting, int offset, int limit)
        {
            var rows = new List<ValidPrescriptionForFinanceReport>();
            if (FilterDispenseDateRange?.Start is { } start && FilterDispenseDateRange.End is { } end)
            {
                var query = QueryObject.FromBasicParts(filters, sorting, offset, limit);
                if (int.TryParse(FilterId, out var id))
                    query.AddFilter(nameof(ValidPrescriptionForFinanceReport.PrescriptionId), id);
                if (!string.IsNullOrEmpty(FilterEeszt))
                    query.AddFilter(nameof(ValidPrescriptionForFinanceReport.EesztId), FilterEeszt, FilterType.Contains);
                if (!string.IsNullOrEmpty(FilterNeak))
                    query.AddFilter(nameof(ValidPrescriptionForFinanceReport.NeakId), FilterNeak, FilterType.Contains);

                rows = await financeService.GetValidFinanceProducts(start, end, IsReportedPrescriptionList, query);
            }

            await ComponentLoaded.InvokeAsync();
            return rows;
        }

        /// <summary>
        /// Each chosen prescription is reported with all its dispensed products.
        /// </summary>
        private async Task SelectionChanged(List<ValidPrescriptionForFinanceReport> rows)
        {
            selectedRows = rows;
            SelectedPrescriptionIds = rows.Select(x => new FinancedProductIds
            {
                PrescriptionId = x.PrescriptionId,
                ProductIds = (x.Products ?? new()).Select(p => p.EntryId).ToList()
            }).ToList();
            await SelectedPrescriptionIdsChanged.InvokeAsync(SelectedPrescriptionIds);
        }
    }
}
