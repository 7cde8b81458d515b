/*
 * Shows a prescription in a modal dialog and saves it as a new prescription or as changes to an
 * existing one. The dialog renders a Prescription component bound two-way to Data and Products,
 * and keeps a reference to it so Save can call its Validate. When opened, it stores copies of the
 * products. On an edit, these copies are diffed against the current products so only changed
 * properties are sent. A create closes the dialog through a service callback, while an edit closes
 * it only after the prescription patch and all product calls report success.
 */
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Prescription.Dialogs
{
    using PrescriptionProduct = Velranex.Prescription.Models.Mdp.PrescriptionProduct;

    /// <summary>
    /// The dialog's markup is built by hand in BuildRenderTree.
    /// </summary>
    public class PrescriptionDialog : FendaRaComponentBase
    {
        [Inject]
        private PopupService popupService { get; set; }
        [Inject]
        private IPrescriptionService prescriptionService { get; set; }
        [Inject]
        private ILocalizationService localizationService { get; set; }
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = new();
        /// <summary>
        /// Passed to PageLoad and set around the service calls in Save, so a spinner shows while
        /// saving.
        /// </summary>
        private bool isLoading = false;
        [Parameter]
        public string HeaderText { get; set; } = string.Empty;
        [Parameter]
        public PrescriptionData Data { get; set; }
        [Parameter]
        public List<ProductBase<PrescriptionProduct>> Products { get; set; } = new();
        /// <summary>
        /// Defaults to true, which hides the Save button, so a caller must pass false to allow
        /// saving.
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; } = true;
        /// <summary>
        /// Chooses in Save between creating a prescription and editing the one given by
        /// PrescriptionId.
        /// </summary>
        [Parameter]
        public bool IsEditing { get; set; } = false;
        [Parameter]
        public int PrescriptionId { get; set; } = 0;
        [Parameter]
        public PrescriptionOperation Operation { get; set; }

        /// <summary>
        /// Filled in by the reference capture in BuildRenderTree once the child renders. It stays
        /// null before that, and Save then does nothing.
        /// </summary>
        private Prescription? prescription;

        /// <summary>
        /// The products as opened, to find what an edit changed.
        /// </summary>
        private List<PrescriptionProduct> originalProducts = new();

        /// <summary>
        /// Each sequence number is a fixed literal per position, so the renderer can match frames
        /// between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "Gutters", false);
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<ContentHeader>(3);
                titleBuilder.AddAttribute(4, "HeaderText", HeaderText);
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudContainer>(6);
                contentBuilder.AddAttribute(7, "Style", "max-height: 70vh; overflow-y: scroll");
                contentBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    containerBuilder.OpenComponent<PageLoad>(9);
                    containerBuilder.AddAttribute(10, "IsLoading", isLoading);
                    // Writes the child's loading state back into this dialog, so both share one
                    // flag.
                    containerBuilder.AddAttribute(11, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => { isLoading = value; }));
                    containerBuilder.CloseComponent();

                    containerBuilder.OpenComponent<Prescription>(13);
                    containerBuilder.AddAttribute(14, "ReadOnly", ReadOnly);
                    containerBuilder.AddAttribute(15, "Operation", Operation);
                    containerBuilder.AddAttribute(16, "Products", Products);
                    // The child replaces the list as products are added, edited or marked for
                    // deletion. Save and the final dialog result use this latest list.
                    containerBuilder.AddAttribute(17, "ProductsChanged", EventCallback.Factory.Create<List<ProductBase<PrescriptionProduct>>>(this, value => { Products = value; }));
                    containerBuilder.AddAttribute(18, "Data", Data);
                    containerBuilder.AddAttribute(19, "DataChanged", EventCallback.Factory.Create<PrescriptionData>(this, value => { Data = value; }));
                    containerBuilder.AddComponentReferenceCapture(20, value => { prescription = (Prescription)value; });
                    containerBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }));
            builder.AddAttribute(21, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                // The Save button exists only when not read-only, and Save's own branches test
                // ReadOnly again.
                if (!ReadOnly)
                {
                    actionsBuilder.OpenComponent<MudButton>(22);
                    actionsBuilder.AddAttribute(23, "DropShadow", false);
                    actionsBuilder.AddAttribute(24, "Variant", Variant.Filled);
                    actionsBuilder.AddAttribute(25, "Color", Color.Primary);
                    // Saving needs at least one product that is not marked Delete. For example,
                    // two products both marked Delete, or an empty list, make Any false and
                    // disable the button.
                    actionsBuilder.AddAttribute(26, "Disabled", !Products.Any(x => x.Operation != ProductOperation.Delete));
                    actionsBuilder.AddAttribute(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                    actionsBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(29, localizationService.GetString<CoreLanguageModel>(x => x.General.Save));
                    }));
                    actionsBuilder.CloseComponent();
                }

                actionsBuilder.OpenComponent<MudButton>(30);
                actionsBuilder.AddAttribute(31, "DropShadow", false);
                actionsBuilder.AddAttribute(32, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actionsBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(35, localizationService.GetString<CoreLanguageModel>(x => x.General.Cancel));
                }));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Closes with a cancelled result, so the caller receives no data.
        /// </summary>
        private void Cancel()
        {
            MudDialog.Cancel();
        }
        /// <summary>
        /// Runs only from the Save button. Failed validation shows an error toast and leaves the
        /// dialog open with its data unchanged.
        /// </summary>
        private async Task Save()
        {
            if (prescription is null)
                return;

            if (prescription.Validate())
            {
                // Set before the first await, so the spinner can render while the service calls
                // run.
                isLoading = true;

                if (!ReadOnly && !IsEditing)
                {
                    // Success here is handled in ProcessSucceded, which the service receives as a
                    // callback.
                    await prescriptionService.CreatePrescription(Data, Products.Select(x => x.Product).ToList(), ProcessSucceded);
                }

                else if (!ReadOnly && IsEditing)
                {
                    // Only the prescription data goes into this patch. Product changes are sent
                    // separately, per operation.
                    var patchData = new PatchData()
                    {
                        { nameof(PrescriptionData), Data }
                    };

                    bool result = await prescriptionService.EditPrescription(PrescriptionId, patchData);

                    // The product calls run even if the patch failed, and any failure makes the
                    // overall result false.
                    result &= await HandlePrescriptionProductsOperation(PrescriptionId, Products);

                    // On failure the dialog stays open, so the user can retry with the same edits.
                    if (result)
                    {
                        popupService.ShowToast(Core.Models.General.Popup.ToastType.Success);
                        MudDialog.Close(DialogResult.Ok((Data, Products)));
                    }
                }

                // Runs after either branch, also when the create callback has already closed the
                // dialog.
                isLoading = false;
            }
            else
            {
                popupService.ShowToast<CoreLanguageModel>(Core.Models.General.Popup.ToastType.Error, x => x.General.FormValidationErrorMessage);
            }
        }
        /// <summary>
        /// Splits the products by their Operation into add, edit and delete lists, then calls the
        /// service once per non-empty list. Every call is made even after an earlier one fails, and
        /// the returned value is true only if each call made returned true.
        /// </summary>
        private async Task<bool> HandlePrescriptionProductsOperation(int prescriptionEntryId, List<ProductBase<PrescriptionProduct>> products)
        {
            bool res = true;

            // Products whose Operation matches none of these three values are not sent.
            var deletedList = products.Where(x => x.Operation == ProductOperation.Delete).Select(p => p.Product).ToList();

            var editedList = products.Where(x => x.Operation == ProductOperation.Edit).Select(p => p.Product).ToList();

            var newList = products.Where(x => x.Operation == ProductOperation.Add).Select(p => p.Product).ToList();

            bool result;

            if (newList.Count > 0)
            {
                result = await prescriptionService.AddPrescriptionProducts(prescriptionEntryId, newList);

                res &= result;
            }

            if (editedList.Count > 0)
            {
                // Each edited product is paired with the original of the same EntryId, found in
                // the copies from OnInitialized. Only the property differences are sent, keyed by
                // that EntryId.
                var productDictionaries = editedList.Select(p => (p.EntryId, ObjectDiffGenerator.GetChangedProperties(originalProducts.FirstOrDefault(o => o.EntryId == p.EntryId), p))).ToList();

                result = await prescriptionService.EditPrescriptionProducts(prescriptionEntryId, productDictionaries);

                res &= result;
            }

            if (deletedList.Count > 0)
            {
                // Deletion needs only the entry ids, not the full products.
                result = await prescriptionService.DeletePrescriptionProducts(prescriptionEntryId, deletedList.Select(x => x.EntryId).ToList());

                res &= result;
            }

            return res;
        }
        /// <summary>
        /// Closes with the same result shape as the edit path, a tuple of Data and Products. If the
        /// create failed, the dialog stays open.
        /// </summary>
        private Task ProcessSucceded(BackendResult response)
        {
            if (response.IsSuccessful)
            {
                popupService.ShowToast(Core.Models.General.Popup.ToastType.Success);
                MudDialog.Close(DialogResult.Ok((Data, Products)));
            }

            return Task.CompletedTask;
        }
        protected override void OnInitialized()
        {
            // The copies are made before any user change, so later edits to the shared product
            // objects do not alter the baseline used for diffing.
            originalProducts = Products.Select(x => x.Product.Clone()).ToList();

            // With Escape and backdrop clicks turned off, the dialog closes only through its
            // buttons or a successful save.
            MudDialog.SetOptions(new DialogOptions()
            {
                CloseOnEscapeKey = false,
                Position = DialogPosition.TopCenter,
                BackdropClick = false,
                MaxWidth = MaxWidth.ExtraExtraLarge
            });
        }
    }
}
