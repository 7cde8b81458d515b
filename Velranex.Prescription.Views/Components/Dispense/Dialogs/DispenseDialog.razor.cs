/*
 * Hosts a Dispense editor inside a MudBlazor dialog and saves the result through IDispenseService
 * in the way chosen by Operation. On initialization it snapshots the incoming dispense data and
 * products. The embedded Dispense component then writes its edits back into DispenseData and
 * DispensedProducts through change callbacks. Save validates through the captured component
 * reference, then does one of three things: sends a property diff, creates new dispense details,
 * or sends a diff plus separate add, edit and delete calls for products. The dialog closes with
 * the edited data and products only after a successful backend response; Cancel closes it without
 * a result.
 */
using System.Linq.Expressions;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Dispense.Dialogs;

/// <summary>
/// Builds its markup in code with a RenderTreeBuilder instead of Razor markup.
/// </summary>
public class DispenseDialog : ComponentBase
{
    [Inject] private IDispenseService dispenseService { get; set; } = default!;
    [Inject] private PopupService popupService { get; set; } = default!;
    [Inject] private ILocalizationService localization { get; set; } = default!;

    /// <summary>
    /// Supplied by the enclosing MudBlazor dialog. Used to set options, close with a result or
    /// cancel.
    /// </summary>
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = new();

    [Parameter]
    public DispenseData DispenseData { get; set; } = default!;

    [Parameter]
    public int PrescriptionId { get; set; }

    [Parameter]
    public DateTimeOffset? ExpiryDate { get; set; }

    [Parameter]
    public List<ProductBase<DispenseProduct>> DispensedProducts { get; set; } = new();

    [Parameter]
    public List<PrescriptionProduct> PrescriptionProducts { get; set; } = new();

    [Parameter]
    public string HeaderText { get; set; } = string.Empty;

    [Parameter]
    public Dispense.DispenseOperation Operation { get; set; }

    /// <summary>
    /// Set by the reference capture during rendering. Save reads it, so Save only works once the
    /// dialog has rendered.
    /// </summary>
    private Dispense dispenseComp = default!;

    /// <summary>
    /// The dispense and its products as opened, to find what an edit changed.
    /// </summary>
    private DispenseData originalDispenseData;
    /// <summary>
    /// Baseline for the per-product diffs in HandleDispenseProductsOperation, matched to the
    /// current products by EntryId.
    /// </summary>
    private List<DispenseProduct> originalProducts = new();

    /// <summary>
    /// The sequence numbers are fixed literals that Blazor's diffing relies on, so they must stay
    /// unique and stable when markup is added.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<ContentHeader>(2);
            title.AddAttribute(3, "HeaderText", HeaderText);
            title.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudContainer>(5);
            content.AddAttribute(6, "ChildContent", (RenderFragment)(container =>
            {
                // Passes ExpiryDate as a cascading value of type DateTimeOffset? to the Dispense
                // component and its descendants.
                container.OpenComponent<CascadingValue<DateTimeOffset?>>(7);
                container.AddAttribute(8, "Value", ExpiryDate);
                container.AddAttribute(9, "ChildContent", (RenderFragment)(cascade =>
                {
                    cascade.OpenComponent<Dispense>(10);
                    cascade.AddAttribute(11, "Operation", Operation);
                    cascade.AddAttribute(12, "PrescriptionProducts", PrescriptionProducts);
                    cascade.AddAttribute(13, "Data", DispenseData);
                    // These callbacks replace the dialog's own fields, so Save and the close
                    // result see the child's latest values.
                    cascade.AddAttribute(14, "DataChanged", EventCallback.Factory.Create<DispenseData>(this, (DispenseData value) => { DispenseData = value; }));
                    cascade.AddAttribute(15, "DispensedProducts", DispensedProducts);
                    cascade.AddAttribute(16, "DispensedProductsChanged", EventCallback.Factory.Create<List<ProductBase<DispenseProduct>>>(this, (List<ProductBase<DispenseProduct>> value) => { DispensedProducts = value; }));
                    cascade.AddComponentReferenceCapture(17, reference => dispenseComp = (Dispense)reference);
                    cascade.CloseComponent();
                }));
                container.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(18, "DialogActions", (RenderFragment)(actions =>
        {
            // With Operation at its default enum value, no Save button is rendered and only Cancel
            // is shown.
            if (Operation != default(Dispense.DispenseOperation))
            {
                actions.OpenComponent<MudButton>(19);
                actions.AddAttribute(20, "DropShadow", false);
                actions.AddAttribute(21, "Variant", Variant.Filled);
                actions.AddAttribute(22, "Color", Color.Primary);
                actions.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                actions.AddAttribute(24, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(25, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
                actions.CloseComponent();
            }

            actions.OpenComponent<MudButton>(26);
            actions.AddAttribute(27, "DropShadow", false);
            actions.AddAttribute(28, "Variant", Variant.Filled);
            actions.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(30, "ChildContent", (RenderFragment)(text =>
                text.AddContent(31, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Taken before any edit so that the diffs built in Save compare against the values as
        // opened.
        originalDispenseData = DispenseData.Clone();
        originalProducts = DispensedProducts.Select(x => x.Product.Clone()).ToList();

        // Escape, backdrop click and the close button are all turned off. The dialog can therefore
        // only be left through the Save or Cancel buttons.
        DialogOptions options = new()
        {
            MaxWidth = MaxWidth.Large,
            CloseOnEscapeKey = false,
            BackdropClick = false,
            Position = DialogPosition.TopCenter,
            CloseButton = false

        };
        MudDialog.SetOptions(options);
    }

    private void Cancel() => MudDialog.Cancel();

    private async Task Save()
    {
        // Validation is awaited before IsValid is read, so the flag reflects the current input.
        await dispenseComp.Validate();

        if (dispenseComp.IsValid)
        {
            if (Operation == Dispense.DispenseOperation.Booking)
            {
                // Booking sends only the changed DispenseData properties and no product changes.
                // ProcessSucceded decides whether the dialog closes.
                Dictionary<string, object>? editDispense=ObjectDiffGenerator.GetChangedProperties(originalDispenseData, DispenseData);
                await dispenseService.EditDispense(PrescriptionId, editDispense, ProcessSucceded);
            }
            else if (Operation == Dispense.DispenseOperation.Create)
            {
                // Create sends every product in the list, whatever its Operation flag, along with
                // the handover receipt.
                DispenseDetails dispenseDetails = new DispenseDetails()
                {
                    Products = DispensedProducts.Select(dp => dp.Product).ToList(),
                    HandoverReceipt = DispenseData.HandoverReceipt
                };
                await dispenseService.CreateDispenseDetails(PrescriptionId, dispenseDetails, ProcessSucceded);
            }
            else if (Operation == Dispense.DispenseOperation.Edit)
            {
                Dictionary<string, object>? editDispense = ObjectDiffGenerator.GetChangedProperties(originalDispenseData, DispenseData);
                // In Edit mode the dispense diff and the product changes are saved one after the
                // other. If either returns false, the dialog stays open and this method shows no
                // toast.
                bool dispenseEdited = await dispenseService.EditDispense(PrescriptionId, editDispense!);
                bool productsSaved = await HandleDispenseProductsOperation(PrescriptionId, DispensedProducts);
                if (dispenseEdited && productsSaved)
                {
                    popupService.ShowToast(ToastType.Success);
                    MudDialog.Close(DialogResult.Ok((DispenseData, DispensedProducts)));
                }
            }
        }
        else
        {
            popupService.ShowToast<CoreLanguageModel>(ToastType.Error, (x => x.General.FormValidationErrorMessage));
        }
    }

    /// <summary>
    /// Splits the products by ProductOperation and sends additions first, then edits, then
    /// deletions. Products with any other Operation value are not sent.
    /// </summary>
    private async Task<bool> HandleDispenseProductsOperation(int prescriptionEntryId, List<ProductBase<DispenseProduct>> products)
    {
        bool res = true;

        var deletedList = products.Where(x => x.Operation == ProductOperation.Delete).Select(p => p.Product).ToList();
        var editedList = products.Where(x => x.Operation == ProductOperation.Edit).Select(p => p.Product).ToList();
        var addedList = products.Where(x => x.Operation == ProductOperation.Add).Select(p => p.Product).ToList();
        if (addedList.Count > 0)
        {
            // The non-short-circuiting & makes every later call still run after a failure. For
            // example, if the add returns false and the edit returns true, res ends false but both
            // calls were made.
            res = res & await dispenseService.AddDispenseProducts(prescriptionEntryId, addedList);
        }

        if (editedList.Count > 0)
        {
            // Pairs each edited product's EntryId with the properties GetChangedProperties reports
            // against the original that has the same EntryId. The IsInvalid selector is passed to
            // it as well. If no original matches, FirstOrDefault passes null.
            var edited =
                editedList.Select(p => (p.EntryId, ObjectDiffGenerator.GetChangedProperties(originalProducts.FirstOrDefault(o => o.EntryId == p.EntryId), p, new Expression<Func<DispenseProduct, object>>[] { x => x.IsInvalid }))).ToList();
            res = res & await dispenseService.EditDispenseProducts(prescriptionEntryId, edited);
        }

        if (deletedList.Count > 0)
        {
            res = res & await dispenseService.DeleteDispenseProducts(prescriptionEntryId, deletedList.Select(x => x.EntryId).ToList());
        }

        return res;
    }

    /// <summary>
    /// Passed as the completion callback for Booking and Create. On failure it does nothing, so the
    /// dialog stays open for another attempt.
    /// </summary>
    private Task ProcessSucceded(BackendResult response)
    {
        if (response.IsSuccessful)
        {
            popupService.ShowToast(ToastType.Success);
            MudDialog.Close(DialogResult.Ok((DispenseData, DispensedProducts)));
        }

        return Task.CompletedTask;
    }
}
