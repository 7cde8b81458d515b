/*
 * Code-behind for a Blazor list of Excel import results. Four nullable filter fields hold the
 * user's current filter choices. Each time the grid loads data, every filter that has a value is
 * added to the grid's query. Each filter setter stores its value and then asks the grid to
 * refresh, so the new filter takes effect at once. SearchPlan and GetPlansCount serve plan
 * lookups, matching plan names that contain the typed text. Owner display properties are read once
 * from the UI settings at initialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportResult;
using Velranex.DataExchange.Models.Languages;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.DataExchange.Views.Components
{
    public partial class ExcelImportResultList
    {
        [Inject] IExcelImportResultService ResultService { get; set; }
        [Inject] ILocalizationService localization { get; set; }
        [Inject] IExcelImportPlanService PlanService { get; set; }

        /// <summary>
        /// Every filter setter calls RefreshData on this field, so it must be assigned before any
        /// setter runs.
        /// </summary>
        private IDataGrid<ExcelImportResult> dataGrid;

        private List<UserDisplayProperty> ownerDisplayProperties;

        //Filters
        private int? filterOwnerId = null;
        /// <summary>
        /// A null filter adds no condition to the query.
        /// </summary>
        private int? filterPlanId = null;
        private DateTime? filterImportAtFrom = null;
        private DateTime? filterImportAtTo = null;

        /// <inheritdoc/>
        [SuppressMessage("Style", "IDE0001:Simplify names", Justification = "No longer possible to use \"CreateUiSettingsSelector<{Type}>\" with parameters")]
        public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<DataExchange.Models.UI.DataExchangeUiSettingsModel>
            (x => x?.ExcelImport);

        /// <inheritdoc/>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            ownerDisplayProperties = GetUiParameter<DataExchange.Models.UI.DataExchangeUiSettingsModel, List<UserDisplayProperty>>
                (x => x.ExcelImportResultList.OwnerUserBaseDataProperties);
        }

        /// <summary>
        /// The grid supplies the query, and this method adds the active filters and the sort order
        /// to it before calling the service.
        /// </summary>
        private async Task<IEnumerable<ExcelImportResult>> GetResultList(QueryObject query)
        {
            if (filterOwnerId.HasValue)
                query.AddFilter(nameof(ExcelImportResult.OwnerId), filterOwnerId);

            if(filterPlanId.HasValue)
                query.AddFilter(nameof(ExcelImportResult.PlanId), filterPlanId);

            if (filterImportAtFrom.HasValue) 
                query.AddFilter(nameof(ExcelImportResult.CreatedAt), filterImportAtFrom, FilterType.GreaterThanOrEqual);

            if (filterImportAtTo.HasValue) 
                query.AddFilter(nameof(ExcelImportResult.CreatedAt), filterImportAtTo.Value.AddDays(1).AddMilliseconds(-1), FilterType.LessThanOrEqual);


            // Results are sorted newest first, after all filters have been added.
            query.AddOrder(nameof(ExcelImportResult.CreatedAt), Core.Models.Technical.Query.OrderDirection.Desc);

            return await ResultService.GetExcelImportResult(query);
        }

        // Methods Update filters
        private void ChangeFilterOwnerId(int? value)
        {
            filterOwnerId = value;
            // Refreshing the grid makes it reload its data with the updated filter.
            dataGrid.RefreshData();
        }

        private void ChangeFilterPlanId(int? value)
        {
            filterPlanId = value;
            dataGrid.RefreshData();
        }

        private void ChangeFilterImportAtFrom(DateTime? value)
        {
            filterImportAtFrom = value;

            dataGrid.RefreshData();
        }

        private void ChangeFilterImportAtTo(DateTime? value)
        {
            filterImportAtTo = value;

            dataGrid.RefreshData();
        }

        /// <summary>
        /// Search for Plans on DB base on input text.
        /// </summary>
        private async Task<IEnumerable<Models.ExcelImportPlan.ExcelImportPlan>> SearchPlan(string input)
        {
            QueryObject queryObject = new QueryObject();
            //Add varibales to filter
            if (input != null)
            {
                queryObject.AddFilter(nameof(NamedEntity.Name), input, FilterType.Contains);
            }
            // Suggestions are capped at 10 plans.
            queryObject.AddLimit(10);

            return await PlanService.Get(queryObject);
        }

        /// <summary>
        /// Gets the number of Plans on Db where input text found.
        /// </summary>
        /// <param name="input">The text searched for in the plan names.</param>
        /// <returns>The number of matching plans.</returns>
        private async Task<int> GetPlansCount(string input)
        {
            QueryObject queryObject = new QueryObject();
            //Add varibales to filter
            if (input != null)
            {
                queryObject.AddFilter(nameof(NamedEntity.Name), input, FilterType.Contains);
            }

            // No limit is set here, so the count can exceed the 10 plans that SearchPlan returns
            // for the same input. The service result is cast to int.
            return (int)await PlanService.GetCount(queryObject);
        }
    }
}
