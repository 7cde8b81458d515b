/*
 * Blazor page behind authorization that runs an Excel import: it pairs one chosen import plan with
 * one browser file and stores the result the import service returns. On initialization it
 * preselects a plan, and only then clears the loading flag. Plan search and plan count apply the
 * same name filter, so they report the same set of matches. Choosing a new file discards any
 * earlier result, and an upload needs both a plan and a file; otherwise it does nothing.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportPlan;
using Velranex.DataExchange.Models.ExcelImportResult;
using Velranex.DataExchange.Models.Languages;
using Velranex.DataExchange.Models.UI;
using Velranex.DataExchange.Views.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Linq.Expressions;

namespace Velranex.DataExchange.Views.Pages;

[Route("/data_exchange_import")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public partial class ExcelImport : UiElement
{
    private const string SelectFileIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M19,7H9C7.9,7,7,7.9,7,9v10c0,1.1,0.9,2,2,2h10c1.1,0,2-0.9,2-2V9C21,7.9,20.1,7,19,7z M19,9v2H9V9H19z M13,15v-2h2v2H13z M15,17v2h-2v-2H15z M11,15H9v-2h2V15z M17,13h2v2h-2V13z M9,17h2v2H9V17z M17,19v-2h2v2H17z M6,17H5c-1.1,0-2-0.9-2-2V5 c0-1.1,0.9-2,2-2h10c1.1,0,2,0.9,2,2v1h-2V5H5v10h1V17z\"/></g>";
    private const string AttachedFileIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16.5 6v11.5c0 2.21-1.79 4-4 4s-4-1.79-4-4V5c0-1.38 1.12-2.5 2.5-2.5s2.5 1.12 2.5 2.5v10.5c0 .55-.45 1-1 1s-1-.45-1-1V6H10v9.5c0 1.38 1.12 2.5 2.5 2.5s2.5-1.12 2.5-2.5V5c0-2.21-1.79-4-4-4S7 2.79 7 5v12.5c0 3.04 2.46 5.5 5.5 5.5s5.5-2.46 5.5-5.5V6h-1.5z\"/>";
    private const string ClearFileIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";

    [Inject] public IExcelImportService ImportService { get; set; } = null!;
    [Inject] public IExcelImportResultService ImportResultService { get; set; } = null!;
    [Inject] public PopupService PopupService { get; set; } = null!;
    [Inject] public IExcelImportPlanService PlanService { get; set; } = null!;
    [Inject] private NavigationManager navigationManager { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;
    /// <summary>
    /// Stays true until OnInitializedAsync has finished preselecting a plan.
    /// </summary>
    private bool isLoading = true;

    private ExcelImportPlan? selectedPlan;
    private IBrowserFile? selectedFile;

    private ExcelImportResult? excelImportResult;

    public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object?>? UiSettingsSelector
    {
        // The null-conditional access means a missing settings model gives null instead of
        // throwing.
        get { return CreateUiSettingsSelector<DataExchangeUiSettingsModel>(x => x?.ExcelImport); }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await SetFirstDefaultElement();
        isLoading = false;
    }

    private async Task SetFirstDefaultElement()
    {
        // Ordering by EntryId ascending with a limit of 1 picks the plan with the lowest EntryId.
        // With no plans, selectedPlan stays null and UploadFile returns early.
        var query = QueryObject.CreateNew().AddOrder(nameof(ExcelImportPlan.EntryId), OrderDirection.Asc).AddLimit(1);

        var plans = await GetPlans(query);
        selectedPlan = plans.FirstOrDefault();
    }

    private async Task<IEnumerable<ExcelImportPlan>> SearchPlan(string input)
    {
        // Matches plans whose Name contains the input. Ordering by EntryId keeps results in the
        // same order as the default selection.
        var query = QueryObject.CreateNew().AddFilter(
                nameof(ExcelImportPlan.Name),
                input,
                FilterType.Contains,
                false)
            .AddOrder(nameof(ExcelImportPlan.EntryId), OrderDirection.Asc);

        return await GetPlans(query);
    }

    private async Task<int> GetPlansCount(string input)
    {
        // Uses the same filter as SearchPlan, without ordering, so the count matches that search.
        var query = QueryObject.CreateNew().AddFilter(
            nameof(ExcelImportPlan.Name),
            input,
            FilterType.Contains,
            false);

        // The service's count is narrowed to int here.
        return (int)await PlanService.GetCount(query);
    }

    private async Task<List<ExcelImportPlan>> GetPlans(QueryObject query)
    {
        return await PlanService.Get(query);
    }

    private void SelectFile(IBrowserFile file)
    {
        selectedFile = file;
        // Clearing the result keeps an outcome from the previous file from being shown next to a
        // newly chosen one.
        excelImportResult = null;
    }

    private void ClearUploadFile()
    {
        // Only the file is dropped; excelImportResult and selectedPlan keep their values.
        selectedFile = null;
    }

    private async Task UploadFile()
    {
        if (selectedFile == null)
        {
            return;
        }

        if (selectedPlan == null)
        {
            return;
        }

        // 512000 is the maximum size in bytes that the browser stream will deliver. A larger file
        // makes reading the stream throw.
        var stream = selectedFile.OpenReadStream(512000);
        // The plan's EntryId and the file's content type go with the stream. The callback shows a
        // success popup through PopupService for the result it is given.
        excelImportResult = await ImportService.ExcelImport(selectedPlan.EntryId, stream, selectedFile.ContentType,
            result => DefaultErrorProvider.ShowDefaultSuccessMessage(result, PopupService));
    }
}
