namespace Velranex.Prescription.Views.Components.Report;

using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.General;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinance;
using Velranex.Prescription.Models.MdpFinanceReport;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

/// <summary>
/// Represents a form for creating report data.
/// </summary>
public class CreateReportDataForm : ComponentBase
{
    /// <summary>
    /// Gets or sets the selected reports.
    /// </summary>
    [Parameter]
    public List<FinancedProductIds> SelectedReports { get; set; }

    /// <summary>
    /// Gets or sets the event callback to be executed on successful creation of the report.
    /// </summary>
    [Parameter]
    public EventCallback OnSuccessCreate { get; set; }

    /// <summary>
    /// Gets or sets the description of the report.
    /// </summary>
    private string reportDescription;

    /// <summary>
    /// Gets or sets the start date of the decade.
    /// </summary>
    private DateTime? decadeStartDate;

    /// <summary>
    /// Gets or sets the end date of the decade.
    /// </summary>
    private DateTime? decadeEndDate;

    /// <summary>
    /// Represents whether the decade selection is being interval or not.
    /// </summary>
    private bool isSelectedDecadeInterval;

    /// <summary>
    /// Represents whether the page is loading or not.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Builds the layout of the form.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The overlay is a sibling placed before the form, not inside it, so it is rendered apart
        // from the form content.
        builder.OpenComponent<PageLoad>(0);
        builder.AddAttribute(1, "IsLoading", isLoading);
        // The overlay can clear the loading flag itself through this callback, which keeps both
        // sides bound to the same value.
        builder.AddAttribute(2, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
        builder.CloseComponent();

        builder.OpenComponent<MudForm>(3);
        builder.AddAttribute(4, "ChildContent", new RenderFragment(formBuilder =>
        {
            formBuilder.OpenComponent<MudGrid>(5);
            formBuilder.AddAttribute(6, "ChildContent", new RenderFragment(BuildGridContent));
            formBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the grid items of the form.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void BuildGridContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", new RenderFragment(itemBuilder =>
        {
            itemBuilder.OpenComponent<DecadeSelect>(0);
            // The decade component reports its start and end as one tuple, which goes straight to
            // SelectDecadeDate.
            itemBuilder.AddAttribute(1, "DecadeChanged", EventCallback.Factory.Create<(DateTimeOffset, DateTimeOffset)>(this, SelectDecadeDate));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // Sequence numbers 3 to 10 belong only to this branch and the items after it go on from
        // 11. Fixed numbers let the diff match the description and button frames whether or not
        // the pickers are shown.
        if (isSelectedDecadeInterval)
        {
            builder.OpenComponent<MudItem>(3);
            builder.AddAttribute(4, "xs", 12);
            builder.AddAttribute(5, "sm", 6);
            builder.AddAttribute(6, "ChildContent", new RenderFragment(itemBuilder =>
            {
                itemBuilder.OpenComponent<VelranexDateTimePicker>(0);
                itemBuilder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                itemBuilder.AddAttribute(2, "LabelText", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.StartDate));
                itemBuilder.AddAttribute(3, "DateValue", decadeStartDate);
                // A picked start date only replaces the field. Choosing another decade later
                // overwrites both manual edits.
                itemBuilder.AddAttribute(4, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => decadeStartDate = value));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(7);
            builder.AddAttribute(8, "xs", 12);
            builder.AddAttribute(9, "sm", 6);
            builder.AddAttribute(10, "ChildContent", new RenderFragment(itemBuilder =>
            {
                itemBuilder.OpenComponent<VelranexDateTimePicker>(0);
                itemBuilder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                itemBuilder.AddAttribute(2, "LabelText", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.EndDate));
                itemBuilder.AddAttribute(3, "DateValue", decadeEndDate);
                // Nothing here checks that the end date is after the start date.
                itemBuilder.AddAttribute(4, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => decadeEndDate = value));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudItem>(11);
        builder.AddAttribute(12, "xs", 12);
        builder.AddAttribute(13, "ChildContent", new RenderFragment(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudTextField<string>>(0);
            itemBuilder.AddAttribute(1, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(2, "Label", localization.GetString<ReportLanguageModel>(x => x.CreateReportDataForm.ReportDescription));
            itemBuilder.AddAttribute(3, "Lines", 2);
            itemBuilder.AddAttribute(4, "Variant", Variant.Outlined);
            itemBuilder.AddAttribute(5, "Value", reportDescription);
            itemBuilder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => reportDescription = value));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(14);
        builder.AddAttribute(15, "xs", 12);
        builder.AddAttribute(16, "ChildContent", new RenderFragment(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudButton>(0);
            itemBuilder.AddAttribute(1, "Color", Color.Success);
            itemBuilder.AddAttribute(2, "Variant", Variant.Filled);
            itemBuilder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateReport));
            itemBuilder.AddAttribute(4, "ChildContent", new RenderFragment(buttonBuilder =>
            {
                buttonBuilder.AddContent(0, localization.GetString<ReportLanguageModel>(x => x.CreateReportDataForm.SaveReport));
            }));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Creates a report based on the selected criteria.
    /// </summary>
    private async Task CreateReport()
    {
        // Both dates must be set, otherwise the click does nothing and nothing is sent.
        if (decadeStartDate is not null && decadeEndDate is not null)
        {
            // SelectedReports is passed through as the included products without any check for
            // null or an empty list.
            var createdReport = new GeneratePrescriptionReport
            {
                IncludedProducts = SelectedReports,
                Description = reportDescription,
                StartDate = decadeStartDate.Value,
                EndDate = decadeEndDate.Value
            };
            // The flag is set before the first await, so the render Blazor does after that await
            // shows the overlay while the request runs.
            isLoading = true;
            if (await this.reportService.CreateReport(createdReport))
            {
                // The parent is told only when the service returns true. A false result just hides
                // the overlay.
                await OnSuccessCreate.InvokeAsync();
            }

            // This runs whether the request succeeded or not, so the overlay is hidden again once
            // the request and the parent callback finish.
            isLoading = false;
        }
    }

    /// <summary>
    /// Selects the date range for the decade.
    /// </summary>
    /// <param name="decadeDate">The start and end date of the decade.</param>
    private void SelectDecadeDate((DateTimeOffset startDate, DateTimeOffset endDate) decadeDate)
    {
        // The default DateTimeOffset has year 1, so a start in year 1 means no decade is chosen:
        // the start and end pickers stay hidden and both dates are left unset.
        this.isSelectedDecadeInterval = decadeDate.startDate.Date.Year != 1;
        // Date drops the time of day and the offset, so the stored values are midnight DateTimes
        // in the offset of the source value.
        this.decadeStartDate = isSelectedDecadeInterval ? decadeDate.startDate.Date : null;
        this.decadeEndDate = isSelectedDecadeInterval ? decadeDate.endDate.Date : null;
    }

    /// <summary>
    /// Gets or sets the popup service.
    /// </summary>
    [Inject]
    private Core.Views.ViewLogic.PopupService popupService { get; set; }

    /// <summary>
    /// Gets or sets the finance report service.
    /// </summary>
    [Inject]
    private IFinanceReportService reportService { get; set; }

    /// <summary>
    /// Gets or sets the localization service.
    /// </summary>
    [Inject]
    private ILocalizationService localization { get; set; }
}
