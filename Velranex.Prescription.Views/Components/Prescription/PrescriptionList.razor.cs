/*
 * Lists prescriptions in a data grid and opens the module's dialogs from its actions.
 * OnInitializedAsync first loads the signed-in user's id and the first unit of the user's EESZT
 * profile. ReadData and CountData then turn the grid's filters, sort and paging into a
 * QueryObject, and WithPatient adds the patient filter to it. Most dialogs refresh the grid only
 * when they close with Confirm. IsAvailable gates each action by the Operations of the own or user
 * page's UI settings node.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Eeszt;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.UI;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Views.Components.Dispense.Dialogs;
using Velranex.Prescription.Views.Components.Finance.Dialogs;
using Velranex.Prescription.Views.Components.Prescription.Dialogs;
using Velranex.Prescription.Views.ViewLogic;

namespace Velranex.Prescription.Views.Components.Prescription
{
    using DispenseModel = Velranex.Prescription.Models.Mdp.Dispense;
    using DispenseOperation = Velranex.Prescription.Views.Components.Dispense.Dispense.DispenseOperation;
    using FinanceOperation = Velranex.Prescription.Views.Components.Finance.Dialogs.FinanceDialog.FinanceOperation;
    using PrescriptionProductModel = Velranex.Prescription.Models.Mdp.PrescriptionProduct;

    /// <summary>
    /// The prescriptions of a user in the data grid: the signed-in user's own (IsOwn), or, on the
    /// administration page, those of the user given by SelectedUserId (everyone's without it). The
    /// toolbar and row actions open the module's dialogs as the page's UI settings allow: Create
    /// (new prescription), Edit, View (prescription, dispense, receipt, barcode), EditRemark,
    /// Update (booking, dispensing and the NEAK financing data of a dispensed prescription), Insert
    /// (EESZT import and eSzig sign-in) and Read (a
    /// patient's EESZT prescriptions). EESZT is reached in the name of the user's first EESZT
    /// organisation (profile).
    /// </summary>
    public partial class PrescriptionList
    {
        /// <summary>
        /// Filter path on the patient's id. WithPatient adds it to both the page query and the
        /// count query, so the rows and the total agree.
        /// </summary>
        private const string PATIENT_FILTER = "PrescriptionData.Patient.PatientId";

        [Inject] private IPrescriptionService prescriptionService { get; set; } = null!;
        [Inject] private IEesztPrescriptionService eesztPrescriptionService { get; set; } = null!;
        [Inject] private IUserService userService { get; set; } = null!;
        [Inject] private ILocalizationService localization { get; set; } = null!;
        [Inject] private PopupService popupService { get; set; } = null!;
        [Inject] private PrintLogic printLogic { get; set; } = null!;

        /// <summary>
        /// The signed-in user's own prescriptions; otherwise those of SelectedUserId.
        /// </summary>
        [Parameter] public bool IsOwn { get; set; }

        /// <summary>
        /// This is read only when IsOwn is false. There, null means no patient filter at all.
        /// </summary>
        [Parameter] public int? SelectedUserId { get; set; }

        /// <summary>
        /// Refresh does nothing while this is null.
        /// </summary>
        private DataGrid<MdPrescriptionList, int>? dataGrid;
        /// <summary>
        /// The signed-in user's EntryId. It is null until loading finishes, and stays null if
        /// GetOwnUser returned null.
        /// </summary>
        private int? ownUserId;
        /// <summary>
        /// The first organisation unit of the user's EESZT profile. It is null when the profile has
        /// none, and then BarcodeRead skips the EESZT lookup.
        /// </summary>
        private EesztOrganizationAndUnit? organizationAndUnit;
        /// <summary>
        /// EesztLogin sets this, and OnEesztUserToken clears it on either outcome.
        /// </summary>
        private bool showEszigFrame;
        private bool loaded;

        /// <summary>
        /// Picks the OwnPrescriptions or the UserPrescriptions node of the module's settings by
        /// IsOwn. The settings may be null, so the selector can yield null.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<PrescriptionUiSettingsModel>(x => IsOwn ? x?.OwnPrescriptions : x?.UserPrescriptions);

        /// <summary>
        /// The patient whose prescriptions are listed: the user on the own page, the selected one
        /// on the administration page.
        /// </summary>
        private int? PatientUserId => IsOwn ? ownUserId : SelectedUserId;

        protected override async Task OnInitializedAsync()
        {
            // The base initialisation runs before the user data is loaded.
            await base.OnInitializedAsync();

            // The grid shows once the user's id (the own page's filter) is known.
            ownUserId = (await userService.GetOwnUser())?.EntryId;
            // Only the first unit is kept. Every EESZT call on this page acts in its name, and
            // BarcodeRead passes its Nickname.
            organizationAndUnit = (await userService.GetUserProfile())?.EesztProfile?.OrganizationUnits?.FirstOrDefault();
            loaded = true;
        }

        private string Text(Expression<Func<PrescriptionLanguageModel, string>> key) => localization.GetString(key);

        /// <summary>
        /// True only when the page's settings node renders and the operation is among that node's
        /// Operations. A missing node gives null Operations.
        /// </summary>
        private bool IsAvailable(UiOperation operation)
            => ShouldRenderElement(UiSettingsSelector)
               && IsOperationAvailable<PrescriptionUiSettingsModel>(x => (IsOwn ? x.OwnPrescriptions : x.UserPrescriptions)?.Operations, operation);

        /// <summary>
        /// A row counts as booked as soon as it has dispense data.
        /// </summary>
        private static bool IsBooked(MdPrescriptionList row) => row.DispenseData != null;

        /// <summary>
        /// A null DispensedProducts compares as not greater than 0, so such a row counts as not
        /// dispensed.
        /// </summary>
        private static bool IsDispensed(MdPrescriptionList row) => row.DispensedProducts?.Count > 0;

        /// <summary>
        /// Dispensed wins over booked. A row with dispense data and two dispensed products shows
        /// StateDispensed; with dispense data and none dispensed, StateBooked; with neither,
        /// StateRecorded.
        /// </summary>
        private string StateText(MdPrescriptionList row)
            => IsDispensed(row) ? Text(x => x.PrescriptionList.StateDispensed)
             : IsBooked(row) ? Text(x => x.PrescriptionList.StateBooked)
             : Text(x => x.PrescriptionList.StateRecorded);

        #region Data

        /// <summary>
        /// Adds the filter to the given query and returns that same object. For example, the
        /// administration page with SelectedUserId 42 filters on 42. The administration page with
        /// no selection adds nothing, so every patient's prescriptions match.
        /// </summary>
        private QueryObject WithPatient(QueryObject query)
        {
            // On the own page nothing is listed until the user's id is known.
            if (IsOwn || SelectedUserId != null)
                query.AddFilter(PATIENT_FILTER, PatientUserId ?? -1);
            return query;
        }

        /// <summary>
        /// The grid's filters, sort and offset/limit paging become one QueryObject before the
        /// patient filter is added.
        /// </summary>
        private async Task<IEnumerable<MdPrescriptionList>> ReadData(Dictionary<string, IEnumerable<(string, string)>> filters, (string, string) sorting, int offset, int limit)
            => await prescriptionService.GetPrescription(WithPatient(QueryObject.FromBasicParts(filters, sorting, offset, limit)));

        /// <summary>
        /// Sort and paging are null here, so the count covers every row that matches the filters,
        /// not only one page.
        /// </summary>
        private async Task<int> CountData(Dictionary<string, IEnumerable<(string, string)>> filters)
            => await prescriptionService.GetPrescriptionCount(WithPatient(QueryObject.FromBasicParts(filters, null, null, null)));

        /// <summary>
        /// Called after each confirmed change, so the grid reloads its page and its count.
        /// </summary>
        private async Task Refresh()
        {
            if (dataGrid != null)
                await dataGrid.RefreshData();
        }

        #endregion

        #region Prescription

        private async Task NewPrescription()
        {
            // Only the patient's id is seeded. It is 0 when neither ownUserId nor SelectedUserId
            // is known.
            var data = new PrescriptionData { Patient = new Patient { PatientId = PatientUserId ?? 0 } };
            var parameters = new Dictionary<string, object>
            {
                { nameof(PrescriptionDialog.HeaderText), Text(x => x.PrescriptionList.NewPrescription) },
                { nameof(PrescriptionDialog.Data), data },
                { nameof(PrescriptionDialog.Products), new List<ProductBase<PrescriptionProductModel>>() },
                { nameof(PrescriptionDialog.ReadOnly), false },
                { nameof(PrescriptionDialog.IsEditing), false },
                { nameof(PrescriptionDialog.Operation), PrescriptionOperation.Create }
            };

            // A cancelled dialog leaves the grid untouched.
            if (await popupService.ShowDialog<PrescriptionDialog>(null, parameters) == PopupDialogResult.Confirm)
                await Refresh();
        }

        /// <summary>
        /// Opens a copy of the stored prescription, so a cancelled edit leaves the row as it was.
        /// </summary>
        private async Task OpenPrescription(MdPrescriptionList row, PrescriptionOperation operation)
        {
            // The lines are cloned and marked Sync, so removing one in the form marks it Delete
            // instead of dropping it.
            var parameters = new Dictionary<string, object>
            {
                { nameof(PrescriptionDialog.HeaderText), operation == PrescriptionOperation.Edit ? Text(x => x.PrescriptionList.EditPrescription) : Text(x => x.PrescriptionList.ViewPrescription) },
                { nameof(PrescriptionDialog.Data), row.PrescriptionData.Clone() },
                { nameof(PrescriptionDialog.Products), row.Products.Select(x => new ProductBase<PrescriptionProductModel>(x.Clone(), ProductOperation.Sync)).ToList() },
                { nameof(PrescriptionDialog.ReadOnly), operation == PrescriptionOperation.View },
                { nameof(PrescriptionDialog.IsEditing), operation == PrescriptionOperation.Edit },
                { nameof(PrescriptionDialog.PrescriptionId), row.EntryId },
                { nameof(PrescriptionDialog.Operation), operation }
            };

            if (await popupService.ShowDialog<PrescriptionDialog>(null, parameters) == PopupDialogResult.Confirm)
                await Refresh();
        }

        private async Task EditRemark(MdPrescriptionList row)
        {
            // A null remark is passed as an empty string.
            var parameters = new Dictionary<string, object>
            {
                { nameof(RemarkDialog.Remark), row.Remark ?? string.Empty },
                { nameof(RemarkDialog.ReadOnly), false },
                { nameof(RemarkDialog.Title), Text(x => x.PrescriptionList.EditRemark) }
            };

            var (result, remark) = await popupService.ShowDialog<RemarkDialog, string>(null, parameters);
            // The patch is sent only on Confirm, because && stops the call on a cancel. The toast
            // and refresh follow only when EditPrescription returns true.
            if (result == PopupDialogResult.Confirm && await prescriptionService.EditPrescription(row.EntryId, new PatchData { { nameof(MdPrescriptionList.Remark), remark } }))
            {
                popupService.ShowToast(ToastType.Success);
                await Refresh();
            }
        }

        #endregion

        #region Booking and dispensing

        private async Task Book(MdPrescriptionList row)
        {
            // Booking starts a new dispense carrying a clone of the row's patient, so edits in the
            // dialog do not reach the row's patient object.
            var parameters = new Dictionary<string, object>
            {
                { nameof(PrescriptionBookDialog.HeaderText), Text(x => x.PrescriptionList.Book) },
                { nameof(PrescriptionBookDialog.Dispense), new DispenseModel { Patient = row.PrescriptionData.Patient.Clone() } },
                { nameof(PrescriptionBookDialog.PrescriptionId), row.EntryId },
                { nameof(PrescriptionBookDialog.PrescriptionTimestamp), row.PrescriptionData.PrescriptionTimestamp },
                { nameof(PrescriptionBookDialog.ExpiryDate), row.PrescriptionData.PrescriptionValidTo },
                { nameof(PrescriptionBookDialog.ReadOnly), false }
            };

            if (await popupService.ShowDialog<PrescriptionBookDialog>(null, parameters) == PopupDialogResult.Confirm)
                await Refresh();
        }

        /// <summary>
        /// Booking edits the release data; Create dispenses the prescribed products; Edit and View
        /// work on the dispensed ones.
        /// </summary>
        private async Task OpenDispense(MdPrescriptionList row, DispenseOperation operation)
        {
            // Only Edit and View load the dispensed products, cloned and marked Sync. Booking and
            // Create start with an empty list.
            var dispensed = operation is DispenseOperation.Edit or DispenseOperation.View
                ? row.DispensedProducts.Select(x => new ProductBase<DispenseProduct>(x.Clone(), ProductOperation.Sync)).ToList()
                : new List<ProductBase<DispenseProduct>>();

            // Any operation other than the three named ones, View included, gets the view header.
            var header = operation switch
            {
                DispenseOperation.Booking => Text(x => x.PrescriptionList.EditBooking),
                DispenseOperation.Create => Text(x => x.PrescriptionList.Dispense),
                DispenseOperation.Edit => Text(x => x.PrescriptionList.EditDispense),
                _ => Text(x => x.PrescriptionList.ViewDispense)
            };

            var parameters = new Dictionary<string, object>
            {
                { nameof(DispenseDialog.HeaderText), header },
                { nameof(DispenseDialog.DispenseData), row.DispenseData.Clone() },
                { nameof(DispenseDialog.PrescriptionId), row.EntryId },
                { nameof(DispenseDialog.ExpiryDate), row.PrescriptionData.PrescriptionValidTo },
                { nameof(DispenseDialog.PrescriptionProducts), row.Products.Clone() },
                { nameof(DispenseDialog.DispensedProducts), dispensed },
                { nameof(DispenseDialog.Operation), operation }
            };

            if (await popupService.ShowDialog<DispenseDialog>(null, parameters) == PopupDialogResult.Confirm)
                await Refresh();
        }

        /// <summary>
        /// The NEAK financing data of a dispensed prescription: entered once (Create), then edited
        /// or viewed; the dialog works on copies of the row's data.
        /// </summary>
        private async Task OpenFinance(MdPrescriptionList row, FinanceOperation operation)
        {
            // View gets ViewFinance as its header, while Create and Edit both get Finance.
            var parameters = new Dictionary<string, object>
            {
                { nameof(FinanceDialog.HeaderText), operation == FinanceOperation.View ? Text(x => x.PrescriptionList.ViewFinance) : Text(x => x.PrescriptionList.Finance) },
                { nameof(FinanceDialog.PrescriptionData), row.PrescriptionData.Clone() },
                { nameof(FinanceDialog.DispenseData), row.DispenseData.Clone() },
                { nameof(FinanceDialog.PrescriptionId), row.EntryId },
                { nameof(FinanceDialog.DispensedProducts), row.DispensedProducts.Clone() },
                { nameof(FinanceDialog.Operation), operation }
            };
            // FinanceData is passed only when the row has it. A row without financing data leaves
            // that parameter unset.
            if (row.FinanceData != null)
                parameters[nameof(FinanceDialog.FinanceData)] = row.FinanceData.Clone();

            if (await popupService.ShowDialog<FinanceDialog>(null, parameters) == PopupDialogResult.Confirm)
                await Refresh();
        }

        #endregion

        #region EESZT

        private async Task EesztImport()
        {
            var parameters = new Dictionary<string, object> { { nameof(EesztImportRecipesDialog.OrganizationAndUnit), organizationAndUnit! } };
            // The patient's id is added only when one is known. Without it the dialog gets only
            // the organisation.
            if (PatientUserId is { } patientId)
                parameters[nameof(EesztImportRecipesDialog.SelectedUserId)] = patientId;

            if (await popupService.ShowDialog<EesztImportRecipesDialog>(null, parameters) == PopupDialogResult.Confirm)
                await Refresh();
        }

        private async Task EesztPrescriptions()
        {
            // The patient's base data is loaded by PatientUserId, so this action expects a patient
            // to be known.
            var parameters = new Dictionary<string, object>
            {
                { nameof(EesztPrescriptionList.SelectedUser), (await userService.GetUserBaseDataById(PatientUserId!.Value))! },
                { nameof(EesztPrescriptionList.OrganizationAndUnit), organizationAndUnit! }
            };

            // Opened with a title. Its result is not checked and the grid is not refreshed.
            await popupService.ShowDialog<EesztPrescriptionList>(Text(x => x.PrescriptionList.EesztPrescriptions), parameters);
        }

        /// <summary>
        /// Showing the eSzig frame starts the sign-in. The token comes back through
        /// OnEesztUserToken.
        /// </summary>
        private void EesztLogin() => showEszigFrame = true;

        private void OnEesztUserToken(EesztUserToken? token)
        {
            // The frame closes first on either outcome. A null token is reported as a failed
            // sign-in.
            showEszigFrame = false;
            if (token != null)
                popupService.ShowToast<PrescriptionLanguageModel>(ToastType.Success, x => x.PrescriptionList.EesztLoginSucceeded);
            else
                popupService.ShowToast<PrescriptionLanguageModel>(ToastType.Error, x => x.PrescriptionList.EesztLoginFailed);
        }

        /// <summary>
        /// A scanned prescription opens read-only: the stored one when it has been imported,
        /// otherwise its EESZT original.
        /// </summary>
        private async Task BarcodeRead(MdpBarcode barcode)
        {
            // A barcode that already carries its stored prescription opens it through
            // OpenPrescription in View mode.
            if (barcode?.Prescription != null)
            {
                await OpenPrescription(barcode.Prescription, PrescriptionOperation.View);
                return;
            }

            // EESZT is asked only when the barcode has an EesztId and an organisation is known. A
            // null barcode, a missing id, a missing organisation or an empty answer all end in the
            // not-found toast.
            var eesztPrescription = barcode?.EesztId != null && organizationAndUnit != null
                ? await eesztPrescriptionService.EesztGetPrescription(barcode.EesztId, organizationAndUnit.Nickname)
                : null;
            if (eesztPrescription == null)
            {
                popupService.ShowToast<PrescriptionLanguageModel>(ToastType.Error, x => x.PrescriptionList.BarcodeNotFound);
                return;
            }

            var parameters = new Dictionary<string, object>
            {
                { nameof(EesztPrescriptionDialog.Data), eesztPrescription },
                { nameof(EesztPrescriptionDialog.ReadOnly), true }
            };
            // The EESZT prescription opens read-only, and nothing is refreshed afterwards.
            await popupService.ShowDialog<EesztPrescriptionDialog>(null, parameters);
        }

        #endregion
    }
}
