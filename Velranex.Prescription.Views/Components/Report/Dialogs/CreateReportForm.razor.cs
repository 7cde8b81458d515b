/*
 * Runs a two-step wizard in a dialog for creating a report from selected prescriptions. Step one
 * binds a PrescriptionSelector to two selection lists and only allows moving forward once their
 * union is non-empty. Step two hands that union to CreateReportDataForm, which does the creation
 * and raises OnSuccessCreate, and that closes the dialog through Cancel. Escape, backdrop click
 * and the close button are turned off, so the dialog ends only through the Cancel button or a
 * successful create.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Wizard;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinance;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report.Dialogs;
public class CreateReportForm : ComponentBase
{
    [Inject]
    private ILocalizationService localization { get; set; } = default!;

    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; } = new MudDialogInstance();

    /// <summary>
    /// Both lists start empty rather than null, so the count and the CanGoForward check work before
    /// any selection is made.
    /// </summary>
    private List<FinancedProductIds> selectedReportedPrescriptions = new();
    private List<FinancedProductIds> selectedUnreportedPrescriptions = new();

    /// <summary>
    /// Rebuilt on every access, and read three times per render. Union drops duplicates as
    /// FinancedProductIds equality defines them: reported [A, B] and unreported [B, C] give [A, B,
    /// C], a count of 3. A null reported list falls back to the unreported list or an empty list.
    /// </summary>
    private List<FinancedProductIds> selectedPrescriptions => selectedReportedPrescriptions?.Union(selectedUnreportedPrescriptions ?? new()).ToList() ?? selectedUnreportedPrescriptions ?? new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "Gutters", false);
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<Velranex.Core.Views.Components.Wizard.Wizard>(3);
            contentBuilder.AddAttribute(4, "ActiveStepColor", Color.Info);
            contentBuilder.AddAttribute(5, "Title", localization.GetString<ReportLanguageModel>(x => x.Dialogs.CreateReportFormDialog.Title));
            // The wizard's own done button is hidden because completion comes from
            // CreateReportDataForm's OnSuccessCreate.
            contentBuilder.AddAttribute(6, "HideDoneButton", true);
            contentBuilder.AddAttribute(7, "WizardSteps", (RenderFragment)(stepsBuilder =>
            {
                stepsBuilder.OpenComponent<WizardStep>(8);
                // Blocks the second step while the merged selection is empty.
                stepsBuilder.AddAttribute(9, "CanGoForward", selectedPrescriptions.Count > 0);
                stepsBuilder.AddAttribute(10, "Description", localization.GetString<ReportLanguageModel>(x => x.Dialogs.CreateReportFormDialog.SelectedItem));
                stepsBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(stepBuilder =>
                {
                    stepBuilder.AddContent(12, localization.GetString<ReportLanguageModel>(x => x.Dialogs.CreateReportFormDialog.SelectedItemCount, selectedPrescriptions.Count));
                    stepBuilder.AddMarkupContent(13, "\r\n\r\n                    ");
                    stepBuilder.OpenComponent<PrescriptionSelector>(14);
                    stepBuilder.AddAttribute(15, "SelectedReportedPrescriptionIds", selectedReportedPrescriptions);
                    stepBuilder.AddAttribute(16, "SelectedReportedPrescriptionIdsChanged",
                        EventCallback.Factory.Create<List<FinancedProductIds>>(this, value => { selectedReportedPrescriptions = value; }));
                    stepBuilder.AddAttribute(17, "SelectedUnreportedPrescriptionIds", selectedUnreportedPrescriptions);
                    stepBuilder.AddAttribute(18, "SelectedUnreportedPrescriptionIdsChanged",
                        EventCallback.Factory.Create<List<FinancedProductIds>>(this, value => { selectedUnreportedPrescriptions = value; }));
                    stepBuilder.CloseComponent();
                }));
                stepsBuilder.CloseComponent();
                stepsBuilder.AddMarkupContent(19, "\r\n\r\n                ");
                stepsBuilder.OpenComponent<WizardStep>(20);
                stepsBuilder.AddAttribute(21, "Description", localization.GetString<ReportLanguageModel>(x => x.Dialogs.CreateReportFormDialog.ReportDescription));
                stepsBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(stepBuilder =>
                {
                    stepBuilder.OpenComponent<CreateReportDataForm>(23);
                    // Gets the merged list computed during this render, so it reflects the
                    // selection made in step one.
                    stepBuilder.AddAttribute(24, "SelectedReports", selectedPrescriptions);
                    // On success the dialog is closed through Cancel, so the caller receives a
                    // cancelled dialog result, not Close.
                    stepBuilder.AddAttribute(25, "OnSuccessCreate", EventCallback.Factory.Create(this, Cancel));
                    stepBuilder.CloseComponent();
                }));
                stepsBuilder.CloseComponent();
            }));
            contentBuilder.CloseComponent();
        }));
        builder.AddAttribute(26, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            actionsBuilder.OpenComponent<MudButton>(27);
            actionsBuilder.AddAttribute(28, "DropShadow", false);
            actionsBuilder.AddAttribute(29, "Variant", Variant.Filled);
            actionsBuilder.AddAttribute(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actionsBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(32, localization.GetString<CoreLanguageModel>(x => x.General.Cancel));
            }));
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The dialog opens top-centered at extra-large width, and every built-in way of dismissing
        // it is disabled.
        MudDialog.SetOptions(new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, CloseOnEscapeKey = false, BackdropClick = false, Position = DialogPosition.TopCenter, CloseButton = false});
        base.OnInitialized();
    }

    private void Cancel() => MudDialog.Cancel();
}
