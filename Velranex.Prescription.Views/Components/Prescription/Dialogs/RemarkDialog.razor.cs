/*
 * A MudBlazor dialog that shows a remark text and returns it to the caller. When the dialog
 * starts, it sets its dialog options. After the first render the form is validated, so rule
 * messages show at once. Save returns the remark only if the form is valid, and Cancel closes the
 * dialog with no result.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Microsoft.AspNetCore.Components;
using MudBlazor;
namespace Velranex.Prescription.Views.Components.Prescription.Dialogs
{
    public partial class RemarkDialog
    {
        [Inject] private ILocalizationService localization { get; set; } = null!;
        #region Parameter
        [Parameter] public string Remark { get; set; } = string.Empty;
        [Parameter] public bool IsRequired { get; set; }
        [Parameter] public bool ReadOnly { get; set; } = true;
        [Parameter] public int Lines { get; set; } = 10;
        [Parameter] public string Title { get; set; } = string.Empty;
        #endregion Parameter

        private MudForm mudForm = null!;

        protected override void OnAfterRender(bool firstRender)
        {
            if (mudForm is not null && firstRender)
            {
                // This runs only on the first render, once the form reference has been bound.
                mudForm.Validate();
            }
            base.OnAfterRender(firstRender);
        }
        private async Task Save()
        {
            if (mudForm is not null)
            {
                // Awaiting validation makes IsValid reflect the current input, and an invalid form
                // keeps the dialog open.
                await mudForm.Validate();
                if (mudForm.IsValid)
                {
                    MudDialog.Close(DialogResult.Ok(Remark));
                }

            }
        }
        private void Cancel() => MudDialog.Cancel();

        protected override void OnInitialized()
        {
            // The Escape key cannot close the dialog, but a click on the backdrop can.
            MudDialog.SetOptions(new DialogOptions()
            {
                CloseOnEscapeKey = false,
                BackdropClick = true,
                MaxWidth = MaxWidth.Small,
            });
            base.OnInitialized();
        }

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = new();

        /// <summary>
        /// Edits go into Remark, which is the value Save hands back.
        /// </summary>
        private void SetRemark(string remark) => Remark = remark;

    }
}
