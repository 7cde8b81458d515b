/*
 * Shows a finance report's prescription list in a dialog and lets the user add prescriptions or
 * storno entries. Both add actions open the same AddPrescriptionToReportForm through the popup
 * service with the report's EntryId and a localized title. After awaiting the popup they refresh
 * the list grid. Editing is allowed only for certain report states and only when the UI settings
 * grant the Edit operation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Models.UI;
using Velranex.Prescription.Shared.Common;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report.Dialogs
{
    public partial class ViewReportForm : UiElement
    {
        /// <summary>
        /// OpenAddForm and OpenStornoForm call RefreshList on this grid reference, so it must be
        /// set before either runs.
        /// </summary>
        private ReportPrescriptionList prescriptionListGrid { get; set; }

        /// <summary>
        /// Picks the PrescriptionReports settings; when the settings model is null the selector
        /// yields null.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<PrescriptionUiSettingsModel>(x => x?.PrescriptionReports);

        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }

        [Parameter]
        [EditorRequired]
        public FinanceReportHeader ReportHead { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; }

        [Inject]
        private PopupService popupService { get; set; }

        /// <summary>
        /// ReportHead must be non-null here. For example, a Returned report whose settings lack
        /// Edit yields false, and so does a state outside the four listed.
        /// </summary>
        private bool isEditable
        {
            get
            {
                var state = ReportHead.State;
                var editableState = state is FinanceReportSubMissionState.Open
                    or FinanceReportSubMissionState.Rejected
                    or FinanceReportSubMissionState.PartiallyRejected
                    or FinanceReportSubMissionState.Returned;

                if (editableState)
                {
                    return IsOperationAvailable<PrescriptionUiSettingsModel>(x => x.PrescriptionReports?.Operations, UiOperation.Edit);
                }

                return false;
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Escape cannot close this dialog, but a backdrop click can.
            MudDialog.SetOptions(new DialogOptions
            {
                CloseOnEscapeKey = false,
                BackdropClick = true,
                MaxWidth = MaxWidth.Large
            });
        }

        private async Task OpenAddForm()
        {
            var parameters = new Dictionary<string, object>
            {
                { "ReportId", ReportHead.EntryId },
                { "Title", localization.GetString((ReportLanguageModel x) => x.Dialogs.AddPrescriptionToReportFormDialog.AddRecipe) }
            };

            await popupService.ShowDialog<AddPrescriptionToReportForm>(null, parameters);
            // Refreshing after the popup lets the grid show entries added in it.
            await prescriptionListGrid.RefreshList();
        }

        private async Task OpenStornoForm()
        {
            // IsStorno tells the shared add form to create a storno entry instead of a plain
            // prescription.
            var parameters = new Dictionary<string, object>
            {
                { "IsStorno", true },
                { "ReportId", ReportHead.EntryId },
                { "Title", localization.GetString((ReportLanguageModel x) => x.Dialogs.AddPrescriptionToReportFormDialog.AddStorno) }
            };

            await popupService.ShowDialog<AddPrescriptionToReportForm>(null, parameters);
            await prescriptionListGrid.RefreshList();
        }

        private void Cancel()
        {
            // Closes the dialog as cancelled, with no result.
            MudDialog.Cancel();
        }
    }
}
