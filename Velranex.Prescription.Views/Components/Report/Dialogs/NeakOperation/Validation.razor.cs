/*
 * Shows a modal dialog that asks for a validation type and a validation code. When the caller
 * passes a SHA code, it also asks the user to type that code again, and then asks the report
 * service to validate the report. The render tree is built by hand: a MudDialog with a title, a
 * MudForm holding the input fields, and Send and Cancel buttons. Field edits write straight into
 * the reportValidation model and into shaCodeByUser. Send checks the form through the captured
 * form reference, compares the SHA codes, sets the login token and calls ValidateReport. It closes
 * the dialog with the model only when that call returns true.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinanceReportNeak;
using Velranex.Prescription.Shared.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report.Dialogs.NeakOperation
{
    public class Validation : ComponentBase
    {
        #region Injected Services
        [Inject] private PopupService popupService { get; set; } = null!;
        [Inject] private IFinanceReportNeakService reportNeakService { get; set; } = null!;
        [Inject] private ILocalizationService localization { get; set; } = null!;
        #endregion

        #region Parameters
        /// <summary>
        /// Cascaded in by the dialog host; OnInitialized, Cancel and Send all act on the open
        /// dialog through it.
        /// </summary>
        [CascadingParameter] public MudDialogInstance MudDialog { get; set; } = null!;
        /// <summary>
        /// An empty value hides the SHA confirmation field and skips the SHA comparison in Send.
        /// </summary>
        [Parameter] public string ShaCode { get; set; } = "";
        [Parameter, EditorRequired] public int ReportId { get; set; }
        [Parameter] public bool ShaCodeRequired { get; set; }
        /// <summary>
        /// Copied into the validation model just before each service call rather than when the
        /// dialog opens.
        /// </summary>
        [Parameter, EditorRequired] public string LoginToken { get; set; } = null!;
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so the renderer can match each frame across
            // renders; the gaps in the numbering do not matter, but reusing a number for a
            // different frame would.
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<ContentHeader>(2);
                titleBuilder.AddAttribute(3, "HeaderText",
                    localization.GetString<ReportLanguageModel>(x => x.Dialogs.NeakOperationDialogs.ValidationDialog.Title));
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(4, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudContainer>(5);
                contentBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    containerBuilder.OpenComponent<MudForm>(7);
                    containerBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(formBuilder =>
                    {
                        formBuilder.OpenComponent<EnumSelect<ReportValidationType, ReportLanguageModel>>(9);
                        formBuilder.AddAttribute(10, "Class", "mt-3");
                        formBuilder.AddAttribute(11, "Label",
                            localization.GetString<ReportLanguageModel>(x => x.Dialogs.NeakOperationDialogs.ValidationDialog.ValidationType));
                        formBuilder.AddAttribute(12, "Variant", Variant.Outlined);
                        formBuilder.AddAttribute(13, "SelectedValue", reportValidation.ValidationType);
                        // Together with SelectedValue this forms a manual two-way binding;
                        // creating the callback with this as receiver re-renders the dialog after
                        // the assignment, so the select shows the new value.
                        formBuilder.AddAttribute(14, "SelectedValueChanged",
                            EventCallback.Factory.Create<ReportValidationType>(this, value => reportValidation.ValidationType = value));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudTextField<string>>(16);
                        formBuilder.AddAttribute(17, "Class", "mt-3");
                        formBuilder.AddAttribute(18, "Label",
                            localization.GetString<ReportLanguageModel>(x => x.Dialogs.NeakOperationDialogs.ValidationDialog.ValidationCode));
                        formBuilder.AddAttribute(19, "Variant", Variant.Outlined);
                        formBuilder.AddAttribute(20, "Margin", Margin.Dense);
                        formBuilder.AddAttribute(21, "Required", true);
                        formBuilder.AddAttribute(22, "RequiredError",
                            localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
                        formBuilder.AddAttribute(23, "Value", reportValidation.ValidationCode);
                        formBuilder.AddAttribute(24, "ValueChanged",
                            EventCallback.Factory.Create<string>(this, value => reportValidation.ValidationCode = value));
                        formBuilder.CloseComponent();

                        // The SHA field exists only when a code was supplied, which is why Send
                        // repeats the same emptiness test before comparing.
                        if (!string.IsNullOrEmpty(ShaCode))
                        {
                            formBuilder.OpenComponent<MudTextField<string>>(25);
                            formBuilder.AddAttribute(26, "Label",
                                localization.GetString<ReportLanguageModel>(x => x.Dialogs.NeakOperationDialogs.ValidationDialog.SHA2Validation));
                            formBuilder.AddAttribute(27, "Variant", Variant.Outlined);
                            formBuilder.AddAttribute(28, "Margin", Margin.Dense);
                            formBuilder.AddAttribute(29, "Required", true);
                            formBuilder.AddAttribute(30, "RequiredError",
                                localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
                            // shaCodeByUser starts out null, so the Required rule keeps the form
                            // invalid until the user types something here.
                            formBuilder.AddAttribute(31, "Value", shaCodeByUser);
                            formBuilder.AddAttribute(32, "ValueChanged",
                                EventCallback.Factory.Create<string>(this, value => shaCodeByUser = value));
                            formBuilder.CloseComponent();
                        }
                    }));
                    // Stores the rendered MudForm instance in form; Send depends on this, so the
                    // capture must stay attached to the MudForm frame, after its attributes and
                    // before CloseComponent.
                    containerBuilder.AddComponentReferenceCapture(33, value => form = (MudForm)value);
                    containerBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }));
            builder.AddAttribute(34, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<MudButton>(35);
                actionsBuilder.AddAttribute(36, "DropShadow", false);
                actionsBuilder.AddAttribute(37, "Variant", Variant.Filled);
                // Send is asynchronous; EventCallback awaits it and re-renders the dialog once it
                // finishes.
                actionsBuilder.AddAttribute(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Send));
                actionsBuilder.AddAttribute(39, "Color", Color.Primary);
                actionsBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(41, localization.GetString<CoreLanguageModel>(x => x.General.Send));
                }));
                actionsBuilder.CloseComponent();

                actionsBuilder.OpenComponent<MudButton>(43);
                actionsBuilder.AddAttribute(44, "DropShadow", false);
                actionsBuilder.AddAttribute(45, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actionsBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(48, localization.GetString<CoreLanguageModel>(x => x.General.Cancel));
                }));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Methods
        private void Cancel()
        {
            // Ends the dialog with a canceled result, so the caller gets no validation model.
            MudDialog.Cancel();
        }


        protected override void OnInitialized()
        {
            // Turns off the close button and the Escape key, so the dialog can only be dismissed
            // without sending through the Cancel button or a backdrop click.
            MudDialog.SetOptions(new()
            {
                CloseButton = false,
                CloseOnEscapeKey = false,
                BackdropClick = true,
                MaxWidth = MaxWidth.Small
            });
            base.OnInitialized();
        }
        #endregion

        #region Handle Request
        private async Task Send()
        {
            // Runs the field rules, such as the required checks; returning early leaves the dialog
            // open with the errors shown under the fields.
            await form.Validate();
            if (!form.IsValid)
            {
                return;
            }

            // The comparison is ordinal and case-sensitive. For example, a ShaCode of "abc"
            // against a typed "abC" shows the error toast and sends nothing. With an empty ShaCode
            // the check is skipped whatever was typed.
            if (!string.IsNullOrEmpty(ShaCode) && ShaCode != shaCodeByUser)
            {
                popupService.ShowToast(Core.Models.General.Popup.ToastType.Danger,
                    localization.GetLocalizedString<ReportLanguageModel>(x => x.Dialogs.NeakOperationDialogs.ValidationDialog.SHA2ValidationError));
                return;
            }

            // Set on the shared model on every attempt, so a retry after a failed call still
            // carries the token.
            reportValidation.LoginToken = LoginToken;
            // When the service returns false, the dialog stays open with the entered values, and
            // this method shows no message of its own.
            if (await reportNeakService.ValidateReport(ReportId, reportValidation))
            {
                // The same model instance the fields were bound to becomes the dialog result
                // returned to the caller.
                MudDialog.Close<ValidateSubmittedReport>(reportValidation);
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Assigned by the reference capture during rendering, so it is null until the first render
        /// has finished.
        /// </summary>
        MudForm form = null!;
        private string shaCodeByUser = null!;
        /// <summary>
        /// Created once for the life of the component; the select and the code field write into it
        /// directly, so the entered values survive re-renders and retries.
        /// </summary>
        private ValidateSubmittedReport reportValidation = new();
        #endregion
    }
}
