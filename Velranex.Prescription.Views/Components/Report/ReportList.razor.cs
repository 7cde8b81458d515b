/*
 * Lists the NEAK finance reports in a paged data grid and opens one dialog for each row action.
 * The grid asks ReadData and CountData for its rows and total, and both pass the grid's filters to
 * the report service as a QueryObject. Submit and Validate first call SignInToNeak and stop when
 * it gives null, because the failure toast is already shown by then. Once a dialog closes, the
 * handler awaits Refresh, which reloads the grid's current page so that state changes made in the
 * dialog show up. Every operation is gated by the PrescriptionReports section of the UI settings.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Models.MdpFinanceReportNeak;
using Velranex.Prescription.Models.UI;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Views.Components.Report.Dialogs;
using Velranex.Prescription.Views.Components.Report.Dialogs.NeakOperation;
using Velranex.Prescription.Views.Components.Report.Dialogs.ValidationError;

namespace Velranex.Prescription.Views.Components.Report
{
    /// <summary>
    /// The NEAK finance reports in the data grid, the hub of the report page. As the page's UI
    /// settings allow: Create (a new report from chosen prescriptions), View (a report with its
    /// lines, editable with Edit while the report is open or sent back; and NEAK's validation
    /// errors), Insert (submit to NEAK: sign in to NEAK, then choose purse and report type) and
    /// Complete (validate a submitted report with NEAK's code).
    /// </summary>
    public partial class ReportList
    {
        [Inject] private IFinanceReportService reportService { get; set; } = null!;
        [Inject] private IFinanceReportNeakService reportNeakService { get; set; } = null!;
        [Inject] private INeakAuthenticationService neakAuthenticationService { get; set; } = null!;
        [Inject] private ILocalizationService localization { get; set; } = null!;
        [Inject] private PopupService popupService { get; set; } = null!;

        /// <summary>
        /// Stays null until the grid has rendered and been bound to this field, and Refresh skips
        /// the reload while it is null.
        /// </summary>
        private DataGrid<FinanceReportHeader, int>? dataGrid;

        /// <summary>
        /// Takes the PrescriptionReports section out of the UI settings dictionary, and IsAvailable
        /// checks against this same selector.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<PrescriptionUiSettingsModel>(x => x?.PrescriptionReports);

        private string Text(Expression<Func<ReportLanguageModel, string>> key) => localization.GetString(key);

        /// <summary>
        /// Both checks must hold: the report section must render at all, and the operation must be
        /// enabled in its Operations settings.
        /// </summary>
        private bool IsAvailable(UiOperation operation)
            => ShouldRenderElement(UiSettingsSelector)
               && IsOperationAvailable<PrescriptionUiSettingsModel>(x => x.PrescriptionReports?.Operations, operation);

        /// <summary>
        /// Open reports and those NEAK sent back or rejected can be submitted (again).
        /// </summary>
        private static bool IsSubmittable(FinanceReportHeader row)
            => row.State is FinanceReportSubMissionState.Open or FinanceReportSubMissionState.Returned
                or FinanceReportSubMissionState.Rejected or FinanceReportSubMissionState.PartiallyRejected;

        /// <summary>
        /// The same states as IsSubmittable except Open, so only reports that NEAK has already
        /// processed and did not accept count as having errors.
        /// </summary>
        private static bool HasErrors(FinanceReportHeader row)
            => row.State is FinanceReportSubMissionState.Returned or FinanceReportSubMissionState.Rejected or FinanceReportSubMissionState.PartiallyRejected;

        /// <summary>
        /// Accepted is Success, Submitted is Info and Open is Default; Returned, Rejected,
        /// PartiallyRejected and any other state fall through to Warning.
        /// </summary>
        private static Color StateColor(FinanceReportSubMissionState state) => state switch
        {
            FinanceReportSubMissionState.Accepted => Color.Success,
            FinanceReportSubMissionState.Submitted => Color.Info,
            FinanceReportSubMissionState.Open => Color.Default,
            _ => Color.Warning
        };

        /// <summary>
        /// The grid's filters, sorting, offset and limit go into one query, so the backend does the
        /// paging. For example, offset 20 and limit 10 ask for the third page of ten rows.
        /// </summary>
        private async Task<IEnumerable<FinanceReportHeader>> ReadData(Dictionary<string, IEnumerable<(string, string)>> filters, (string, string) sorting, int offset, int limit)
            => await reportService.GetReports(QueryObject.FromBasicParts(filters, sorting, offset, limit));

        /// <summary>
        /// Only the filters are sent here, so the count is the total across all pages, which the
        /// grid needs for its pager.
        /// </summary>
        private async Task<int> CountData(Dictionary<string, IEnumerable<(string, string)>> filters)
            => await reportService.GetReportCount(QueryObject.FromBasicParts(filters));

        /// <summary>
        /// Reloads the page the user is on, without going back to the first one, so a row changed
        /// in a dialog is shown again where it was.
        /// </summary>
        private async Task Refresh()
        {
            if (dataGrid != null)
                await dataGrid.RefreshPageData();
        }

        /// <summary>
        /// The create dialog closes as cancelled after a create too, so the list reloads anyway.
        /// </summary>
        private async Task NewReport()
        {
            await popupService.ShowDialog<CreateReportForm>();
            await Refresh();
        }

        private async Task OpenReport(FinanceReportHeader row)
        {
            // The dialog receives row.Clone() under ReportHead, not the grid's own row, and the
            // reload after it closes shows whatever the dialog saved.
            await popupService.ShowDialog<ViewReportForm>(null, new Dictionary<string, object> { { nameof(ViewReportForm.ReportHead), row.Clone() } });
            await Refresh();
        }

        /// <summary>
        /// Signs in to NEAK, then the user picks the purse and report type the report goes to.
        /// </summary>
        private async Task Submit(FinanceReportHeader row)
        {
            // A login without a token has already been reported by SignInToNeak, so a null here
            // just ends the action.
            if (await SignInToNeak() is not { } neakLogin)
                return;

            // PurseSelector needs the NEAK login for its own calls and the report id, and it sends
            // the report itself.
            var parameters = new Dictionary<string, object>
            {
                { nameof(PurseSelector.NeakLoginData), neakLogin },
                { nameof(PurseSelector.ReportId), row.EntryId }
            };
            // The dialog gives back its result together with the report header that was returned
            // for the submission.
            var (result, submitted) = await popupService.ShowDialog<PurseSelector, FinanceReportHeader>(null, parameters);
            if (result == PopupDialogResult.Confirm)
            {
                // The transaction id of the submitted report goes into the toast, and it is an
                // empty string if the dialog returned no header.
                popupService.ShowToast<ReportLanguageModel>(ToastType.Success, x => x.ReportList.ReportSubmitted, submitted?.TransactionId ?? string.Empty);
                await Refresh();
            }
        }

        private async Task Validate(FinanceReportHeader row)
        {
            if (await SignInToNeak() is not { } neakLogin)
                return;

            // ShaCode is sent as an empty string when the report has none. LoginToken is non-null
            // here because SignInToNeak only returns logins that have a token.
            var parameters = new Dictionary<string, object>
            {
                { nameof(Validation.ReportId), row.EntryId },
                { nameof(Validation.ShaCode), row.ShaCode ?? string.Empty },
                { nameof(Validation.LoginToken), neakLogin.LoginToken! }
            };
            // Only the dialog's result matters, and the ValidateSubmittedReport it returns is
            // discarded.
            var (result, _) = await popupService.ShowDialog<Validation, ValidateSubmittedReport>(null, parameters);
            if (result == PopupDialogResult.Confirm)
            {
                popupService.ShowToast<ReportLanguageModel>(ToastType.Success, x => x.ReportList.ReportValidated);
                await Refresh();
            }
        }

        private async Task ShowErrors(FinanceReportHeader row)
        {
            // No NEAK sign-in is needed, since the errors come from the backend. If the call
            // fails, the list is empty rather than null, so the dialog opens with no errors.
            var errors = await reportNeakService.GetValidationErrors(row.EntryId);
            await popupService.ShowDialog<ReportValidationErrorDialog>(null, new Dictionary<string, object> { { nameof(ReportValidationErrorDialog.ValidationResults), errors } });
        }

        private async Task<Core.Models.Neak.NeakLogin?> SignInToNeak()
        {
            // A login object that has no LoginToken counts as a failure in the same way as a null
            // login.
            var neakLogin = await neakAuthenticationService.Login();
            if (neakLogin?.LoginToken == null)
                popupService.ShowToast<ReportLanguageModel>(ToastType.Error, x => x.ReportList.NeakLoginFailed);
            // The error toast is shown only once, above, and callers get either null or a login
            // whose token is set.
            return neakLogin?.LoginToken == null ? null : neakLogin;
        }
    }
}
