/*
 * Records a dispense for a prescription inside a MudBlazor dialog. On initialization it sets the
 * dialog options, builds a validator from the prescription timestamp and expiry date, and stamps
 * the dispense with the current local time. Save runs both the model validator and the form's own
 * field validation. Only when both pass does it send the dispense to the dispense service, whose
 * callback shows a success toast and closes the dialog with the dispense as its result. Validator
 * errors are joined into one error toast and mark the timestamp field when one of them targets it.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Validators.Base;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Validators;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Velranex.Prescription.Views.Components.Prescription.Dialogs
{
    using Dispense = Velranex.Prescription.Models.Mdp.Dispense;

    /// <summary>
    /// A dialog for PrescriptionBook
    /// </summary>
    public partial class PrescriptionBookDialog : FendaRaComponentBase
    {
        #region Private Fields

        private MudBlazor.MudForm mudform;
        private PrescriptionBookValidator prescriptionBookVaidator;
        private bool isLoading;
        /// <summary>
        /// True when the most recent failed model validation reported an error on
        /// DispenseTimestamp.
        /// </summary>
        private bool timeStampIsInvalid;

        private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

        #endregion Private Fields

        #region Injection

        [Inject]
        private PopupService popupService { get; set; }

        [Inject]
        private IDispenseService dispenseService { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; }

        #endregion Injection

        #region Parameters

        /// <summary>
        /// Supplied by the enclosing dialog; SetOptions, Cancel and Close all act on this instance.
        /// </summary>
        [CascadingParameter] MudBlazor.MudDialogInstance MudDialog { get; set; } = new MudBlazor.MudDialogInstance();

        [Parameter]
        /// <summary>
        /// Should be ReadOnly?
        /// </summary>
        public bool ReadOnly { get; set; } = true;

        /// <summary>
        /// Prescription
        /// </summary>
        [Parameter]
        public Dispense Dispense { get; set; }

        [Parameter]
        /// <summary>
        /// Header text
        /// </summary>
        public string HeaderText { get; set; } = string.Empty;

        [Parameter]
        /// <summary>
        /// Provides the prescription ID.
        /// </summary>
        public int PrescriptionId { get; set; }

        [Parameter]
        /// <summary>
        /// Provides the expiry date of the prescription.
        /// </summary>
        public DateTimeOffset? ExpiryDate { get; set; }

        [Parameter]
        /// <summary>
        /// Provides the timestamp of the prescription.
        /// </summary>
        public DateTimeOffset? PrescriptionTimestamp { get; set; }

        #endregion Parameters

        #region UI Events

        private void Cancel()
        {
            MudDialog.Cancel();
        }


        #endregion UI Events

        #region Lifecycle

        protected override void OnInitialized()
        {
            // Pressing Escape does not close the dialog, but clicking the backdrop does.
            MudDialog.SetOptions(new MudBlazor.DialogOptions
            {
                CloseOnEscapeKey = false,
                BackdropClick = true,
                MaxWidth = MudBlazor.MaxWidth.Large
            });

            // The parameter values are copied into the validator once, so later changes to
            // PrescriptionTimestamp or ExpiryDate do not affect validation.
            prescriptionBookVaidator = new PrescriptionBookValidator(localization: localization, prescriptionTimestamp: PrescriptionTimestamp, expiryDate: ExpiryDate);

            // Goes through the Timestamp setter, so Dispense must already be set, and any
            // timestamp the caller supplied is replaced with the current local time.
            Timestamp = DateTime.Now;

            base.OnInitialized();
        }

        #endregion Lifecycle

        #region Form

        /// <summary>
        /// Timestamp of the dispense as DateTime.
        /// </summary>
        private DateTime? Timestamp
        {
            // Drops the offset and exposes the clock time, so the date picker can bind to a plain
            // DateTime.
            get => this.Dispense.DispenseTimestamp?.DateTime;
            // A Local or Unspecified value gets the machine's local offset, while a Utc value gets
            // a zero offset.
            set => this.Dispense.DispenseTimestamp = value is null ? null : new DateTimeOffset(value.Value);
        }

        #endregion Form

        #region Methods

        private async Task Save()
        {
            // Runs before the form validation so that both results are available to the branches
            // below.
            ValidationResult modelValidationResult = this.prescriptionBookVaidator.Validate(this.Dispense);

            await mudform.Validate();
            if (mudform.IsValid && modelValidationResult.IsValid)
            {
                isLoading = true;

                await dispenseService.CreateDispense(PrescriptionId, this.Dispense, ProcessSucceded);
                // Reset once the service call has returned, whether or not the callback closed the
                // dialog.
                isLoading = false;
            }
            else if (!modelValidationResult.IsValid)
            {
                timeStampIsInvalid = modelValidationResult.Errors.Any(x => x.PropertyName == nameof(Dispense.DispenseTimestamp));

                StringBuilder sb = new();
                // Each message goes on its own line in the toast, so errors "A" and "B" become
                // "A<br/>B".
                sb.AppendJoin("<br/>", modelValidationResult.Errors.Select(x => x.ErrorMessage));

                popupService.ShowToast(new ToastSettings
                {
                    Type = ToastType.Error,
                    Message = sb.ToString()
                });
            }
            else
            {
                // Reached only when the model is valid but the form's field validation failed.
                popupService.ShowToast<CoreLanguageModel>(ToastType.Error, x => x.General.FormValidationErrorMessage);
            }
        }

        /// <summary>
        /// Passed to CreateDispense as a callback; on an unsuccessful response it does nothing, so
        /// the dialog stays open.
        /// </summary>
        private Task ProcessSucceded(Core.Models.General.BackendResult response)
        {
            if (response.IsSuccessful)
            {
                popupService.ShowToast(ToastType.Success);

                MudDialog.Close(MudBlazor.DialogResult.Ok(this.Dispense));
            }
            return Task.CompletedTask;
        }

        #endregion Methods
    }
}
