using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportPlan;
using Velranex.DataExchange.Models.ExcelImportResult;
using Velranex.DataExchange.Models.Languages;
using Velranex.DataExchange.Shared;
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Velranex.DataExchange.Views.Components;

public class ExcelImportResultEntityList : ComponentBase
{
    /// <summary>
    /// Icon shown for a successful entity import
    /// </summary>
    private const string SUCCESS_ICON = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";

    /// <summary>
    /// Icon shown for a failed entity import
    /// </summary>
    private const string FAILURE_ICON = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";

    /// <summary>
    /// The data grid reference
    /// </summary>
    private IDataGrid<ExcelImportEntityResult> dataGrid = null!;

    /// <summary>
    /// The localization service
    /// </summary>
    [Inject]
    private ILocalizationService localization { get; set; } = null!;

    /// <summary>
    /// The ExcelImportResultListService
    /// </summary>
    [Inject]
    private IExcelImportResultService ResultService { get; set; } = null!;
    
    /// <summary>
    /// The ExcelImportPlanService
    /// </summary>
    [Inject]
    private IExcelImportPlanService PlanService { get; set; } = null!;

    /// <summary>
    /// Gets or sets the result list identifier.
    /// </summary>
    [Parameter, EditorRequired]
    public int ImportResultId { get; set; }

    /// <summary>
    /// Gets or sets the import plan SourceDataset configuration, to show as header.
    /// </summary>
    [Parameter]
    public ExcelImportPlan? Plan { get; set; }
    
    /// <summary>
    /// Gets or sets the plan identifier.
    /// </summary>
    [Parameter]
    public int? PlanId { get; set; }
    
    /// <summary>
    /// The model that contains all persistent data items.
    /// </summary>
    private ExcelImportPlan plan = null!;

    /// <summary>
    /// Executes when the component is initialized
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        plan = PlanId != null ? await PlanService.GetById(PlanId.Value) : Plan!;
    }

    /// <summary>
    /// Invokes after each render of the component, should be a secure place to start DataGrids
    /// </summary>
    /// <param name="firstRender">Async task for lifecycle event</param>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            methodData = GetImportResultEntityList;

            await dataGrid.RefreshData();
        }
    }


    /// <summary>
    /// Gets entities from the import result
    /// </summary>
    private async Task<IEnumerable<ExcelImportEntityResult>> GetImportResultEntityList(QueryObject query)
    {
        query.AddFilter(nameof(ExcelImportEntityResult.ExcelImportResultId), ImportResultId);

        return await ResultService.GetExcelImportResultEntity(query);
    }

    /// <summary>
    /// Sets the method to get data with
    /// </summary>
    private Func<QueryObject, Task<IEnumerable<ExcelImportEntityResult>>> methodData = _ => Task.FromResult(new List<ExcelImportEntityResult>().AsEnumerable());

    /// <summary>
    /// Builds the data grid of the entity results
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<ExcelImportEntityResult, ExcelImportEntityResult>>(0);
        builder.AddAttribute(1, "DataSource", new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<ExcelImportEntityResult>>>(
            (filters, sort, offset, limit) => methodData(QueryObject.FromBasicParts(filters, sort, offset, limit))));
        builder.AddAttribute(2, "PageSizeOptions", new[] { 10, 25, 50, 75, 100 });
        builder.AddAttribute(3, "DataGridColumns", (RenderFragment)(columns =>
        {
            AddColumn(columns, 4, x => x.ItemIndex,
                localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.ItemIndex),
                context => itemBuilder => RenderItemIndex(itemBuilder, context));
            AddColumn(columns, 12, x => x.EntityId,
                localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.EntityId),
                context => itemBuilder => itemBuilder.AddContent(16, context.EntityId));
            AddColumn(columns, 18, x => x.Summary,
                localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.EntitySummary),
                context => itemBuilder => RenderSummary(itemBuilder, context));
            AddColumn(columns, 28, x => x.Details,
                localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.DetailsResults),
                context => itemBuilder => RenderDetails(itemBuilder, context));
        }));
        builder.AddComponentReferenceCapture(38, value => dataGrid = (DataGrid<ExcelImportEntityResult, ExcelImportEntityResult>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a column to the data grid
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, int sequence, Expression<Func<ExcelImportEntityResult, object>> field, string title, RenderFragment<ExcelImportEntityResult> template)
    {
        builder.OpenComponent<DataGridColumn<ExcelImportEntityResult>>(sequence);
        builder.AddAttribute(sequence + 1, "ModelProperty", field);
        builder.AddAttribute(sequence + 2, "ColumnTitle", title);
        builder.AddAttribute(sequence + 3, "DisplayTemplate", template);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the numbered item label according to the data orientation of the plan
    /// </summary>
    private void RenderItemIndex(RenderTreeBuilder builder, ExcelImportEntityResult context)
    {
        if (plan?.DataOrientation == OrientationType.Row)
        {
            builder.AddContent(8, localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.NumberedRowItem, context.ItemIndex + 1));
            return;
        }

        if (plan?.DataOrientation == OrientationType.Column)
        {
            builder.AddContent(9, localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.NumberedColumnItem, context.ItemIndex + 1));
            return;
        }

        builder.AddContent(10, localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.NumberedItem, context.ItemIndex + 1));
    }

    /// <summary>
    /// Renders the success icon and the summary of an entity
    /// </summary>
    private void RenderSummary(RenderTreeBuilder builder, ExcelImportEntityResult context)
    {
        builder.OpenComponent<MudBlazor.MudIcon>(22);
        builder.AddAttribute(23, "Icon", context.Success ? SUCCESS_ICON : FAILURE_ICON);
        builder.AddAttribute(24, "Color", context.Success ? MudBlazor.Color.Success : MudBlazor.Color.Error);
        builder.CloseComponent();
        builder.AddContent(26, localization.GetEnumAsString<DataExchangeLanguageModel, ExcelImportEntitySummary>(context.Summary));
    }

    /// <summary>
    /// Renders the result of each source of the plan for an entity
    /// </summary>
    private void RenderDetails(RenderTreeBuilder builder, ExcelImportEntityResult context)
    {
        if (plan == null)
        {
            return;
        }

        for (var i = 0; i < plan.Sources.Count; i++)
        {
            var source = plan.Sources[i];
            ExcelImportCellResult? sourceResult = context.Details.Count <= i ? null : context.Details.ElementAt(i);

            builder.OpenComponent<MudBlazor.MudText>(32);
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.OpenElement(34, "b");
                textBuilder.AddContent(35, localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.SourceResult, localization.GetString(source.Name)));
                textBuilder.CloseElement();
                textBuilder.AddContent(36, ": ");
                textBuilder.AddContent(37, sourceResult.HasValue
                    ? localization.GetEnumAsString<DataExchangeLanguageModel, ExcelImportCellResult>(sourceResult.Value)
                    : localization.GetString<DataExchangeLanguageModel>(x => x.ExcelImportResultList.ImportEntityResult.NoResult));
            }));
            builder.CloseComponent();
        }
    }
}
