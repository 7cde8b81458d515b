/*
 * Shows a dialog where the user picks prescriptions in a PrescriptionSelector and adds them to the
 * report identified by ReportId through IFinanceReportService. The selector's two selection lists
 * are bound both ways: the current lists are passed down, and its Changed callbacks replace the
 * fields here, which re-renders the count text and the OK button. IsStorno switches the selector
 * to its reported-only list and routes OK to AddStornoToReport, which sends the Storno type. In
 * either mode the dialog closes only when the service returns true; otherwise it stays open with
 * the selection kept.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.General;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinance;
using Velranex.Prescription.Shared.FinanceReport;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report.Dialogs;
public class AddPrescriptionToReportForm : ComponentBase
{
    [Inject]
    private ILocalizationService localization { get; set; } = default!;

    [Inject]
    private IFinanceReportService reportServcie { get; set; } = default!;

    [Parameter]
    public bool IsStorno { get; set; } = false;

    [Parameter]
    [EditorRequired]
    public int ReportId { get; set; }

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [CascadingParameter]
    public MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// Assigned by the reference capture after the selector renders, so it is still null during
    /// this component's first render.
    /// </summary>
    private PrescriptionSelector prescriptionSelector = default!;
    /// <summary>
    /// Both lists stay null until the selector raises its Changed callback; the count and both save
    /// methods treat null as no selection.
    /// </summary>
    private List<FinancedProductIds>? reportedPrescrptionIds;
    private List<FinancedProductIds>? unreportedPrescrptionIds;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "Style", "max-height: 90vh; overflow:auto");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<ContentHeader>(3);
            titleBuilder.AddAttribute(4, "HeaderText", Title);
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(5, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudContainer>(6);
            contentBuilder.AddAttribute(7, "Style", "max-height: 70vh; overflow-y: scroll");
            contentBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                containerBuilder.OpenComponent<MudText>(9);
                containerBuilder.AddAttribute(10, "Typo", Typo.h6);
                containerBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    // The count adds the reported and unreported selections, which are sent
                    // together on save; in cancellation mode only the reported selection is sent,
                    // so only that one is counted.
                    textBuilder.AddContent(12, localization.GetString<ReportLanguageModel>(x => x.Dialogs.AddPrescriptionToReportFormDialog.SelectedItem,
                        (reportedPrescrptionIds?.Count ?? 0) + (IsStorno ? 0 : (unreportedPrescrptionIds?.Count ?? 0))));
                }));
                containerBuilder.CloseComponent();
                containerBuilder.AddMarkupContent(13, "\r\n\r\n            ");
                containerBuilder.OpenComponent<CascadingValue<bool>>(14);
                containerBuilder.AddAttribute(15, "Value", true);
                containerBuilder.AddAttribute(16, "Name", "WarningCurrentReportedItems");
                containerBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(warningBuilder =>
                {
                    warningBuilder.OpenComponent<CascadingValue<int>>(18);
                    warningBuilder.AddAttribute(19, "Value", ReportId);
                    warningBuilder.AddAttribute(20, "Name", "ReportId");
                    warningBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(selectorBuilder =>
                    {
                        selectorBuilder.OpenComponent<PrescriptionSelector>(22);
                        selectorBuilder.AddAttribute(23, "ShowOnlyReportedList", IsStorno);
                        // EventCallback.Factory.Create with this makes each selection change
                        // re-render this dialog, which refreshes the count and the Disabled state
                        // of the OK button.
                        selectorBuilder.AddAttribute(24, "SelectedReportedPrescriptionIds", reportedPrescrptionIds);
                        selectorBuilder.AddAttribute(25, "SelectedReportedPrescriptionIdsChanged",
                            EventCallback.Factory.Create<List<FinancedProductIds>>(this, value => { reportedPrescrptionIds = value; }));
                        selectorBuilder.AddAttribute(26, "SelectedUnreportedPrescriptionIds", unreportedPrescrptionIds);
                        selectorBuilder.AddAttribute(27, "SelectedUnreportedPrescriptionIdsChanged",
                            EventCallback.Factory.Create<List<FinancedProductIds>>(this, value => { unreportedPrescrptionIds = value; }));
                        selectorBuilder.AddComponentReferenceCapture(28, value => prescriptionSelector = (PrescriptionSelector)value);
                        selectorBuilder.CloseComponent();
                    }));
                    warningBuilder.CloseComponent();
                }));
                containerBuilder.CloseComponent();
            }));
            contentBuilder.CloseComponent();
        }));
        builder.AddAttribute(29, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            if (IsStorno)
            {
                actionsBuilder.OpenComponent<MudButton>(30);
                actionsBuilder.AddAttribute(31, "DropShadow", false);
                // Read at render time from the selector captured by the last render, so on the
                // first render the null reference falls back to false and the button is enabled.
                actionsBuilder.AddAttribute(32, "Disabled", prescriptionSelector?.IsErrorPrescriptionSelected ?? false);
                actionsBuilder.AddAttribute(33, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddStornoToReport));
                actionsBuilder.AddAttribute(35, "Color", Color.Primary);
                actionsBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(37, localization.GetString<CoreLanguageModel>(x => x.General.Ok));
                }));
                actionsBuilder.CloseComponent();
            }
            else
            {
                actionsBuilder.OpenComponent<MudButton>(38);
                actionsBuilder.AddAttribute(39, "DropShadow", false);
                actionsBuilder.AddAttribute(40, "Disabled", prescriptionSelector?.IsErrorPrescriptionSelected ?? false);
                actionsBuilder.AddAttribute(41, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPrescriptionToReport));
                actionsBuilder.AddAttribute(43, "Color", Color.Primary);
                actionsBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(45, localization.GetString<CoreLanguageModel>(x => x.General.Ok));
                }));
                actionsBuilder.CloseComponent();
            }

            // The cancel button is rendered in both modes, after the mode-specific OK button.
            actionsBuilder.OpenComponent<MudButton>(46);
            actionsBuilder.AddAttribute(47, "DropShadow", false);
            actionsBuilder.AddAttribute(48, "Variant", Variant.Filled);
            actionsBuilder.AddAttribute(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actionsBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(51, localization.GetString<CoreLanguageModel>(x => x.General.Cancel));
            }));
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Closes the dialog as cancelled without calling the report service.
    /// </summary>
    private void Cancel() => MudDialog.Cancel();

    protected override void OnInitialized()
    {
        MudDialog.SetOptions(new DialogOptions { MaxWidth = MaxWidth.Large });
    }

    private async Task AddPrescriptionToReport()
    {
        IEnumerable<FinancedProductIds> prescriptions;

        // Chooses what to send: both lists concatenated, or whichever is non-null. Concat keeps
        // duplicates, so 2 reported and 3 unreported items send 5 entries even if one id appears
        // in both lists.
        if (reportedPrescrptionIds is not null && unreportedPrescrptionIds is not null)
        {
            prescriptions = reportedPrescrptionIds.Concat(unreportedPrescrptionIds);
        }
        else if (reportedPrescrptionIds is not null)
        {
            prescriptions = reportedPrescrptionIds;
        }
        else if (unreportedPrescrptionIds is not null)
        {
            prescriptions = unreportedPrescrptionIds;
        }
        else
        {
            // Nothing has been selected yet, so there is no service call and the dialog stays
            // open. Non-null but empty lists do not stop here and are sent as an empty sequence.
            return;
        }

        var result = await reportServcie.ReportAddPrescription(ReportId, FinanceReportPrescriptionType.Normal, prescriptions);
        // A false result leaves the dialog open, so the user can retry or cancel.
        if (result)
        {
            MudDialog.Close();
        }
    }

    private async Task AddStornoToReport()
    {
        // The unreported selection is ignored in this mode; with no reported selection yet,
        // nothing is sent.
        if (reportedPrescrptionIds is null)
        {
            return;
        }

        var result = await reportServcie.ReportAddPrescription(ReportId, FinanceReportPrescriptionType.Storno, reportedPrescrptionIds);
        if (result)
        {
            MudDialog.Close();
        }
    }
}
