/*
 * Builds a modal, three-step wizard in code instead of markup. The user picks a patient, browses
 * that patient's EESZT prescriptions for a date range, and imports the checked ones either as a
 * plain import or as import-and-book. The render methods read the component's fields (patient,
 * loaded list, selection, filters, import mode), and the event callbacks write those fields back,
 * so each user action changes state and Blazor renders again. OnInitializedAsync runs first and
 * loads the settings, the optional preselected patient and the dialog options. Changing the
 * patient drops the selection, entering the list step fetches rows while nothing is selected, and
 * OnImportStart walks the selection and closes the dialog with true when every call succeeded.
 */
using Append.Blazor.Printing;
using AutoMapper;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Shared;
using Velranex.Core.Shared.Eeszt;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Components.Wizard;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Implementations.Settings;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Models.Mdp.Eeszt;
using Velranex.Prescription.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System.Linq.Expressions;
using Velranex.Prescription.Shared.Common;
using Microsoft.Extensions.Configuration;

namespace Velranex.Prescription.Views.Components.Prescription.Dialogs
{
    using EesztPrescription = Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescription;

    /// <summary>
    /// Three-step wizard dialog: pick a patient, choose prescriptions from the listing for a date
    /// range, then import them. It closes with true only when every selected prescription was
    /// imported.
    /// </summary>
    public class EesztImportRecipesDialog : FendaRaComponentBase
    {
        /// <summary>
        /// Cascaded from the hosting MudBlazor dialog. It is used three times: to apply the dialog
        /// options at the end of initialization, to close with true after a full import, and to
        /// cancel from the action bar.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// Read once, during initialization, to bind the MDP settings section that decides which
        /// import modes are offered.
        /// </summary>
        [Inject] private IConfiguration config { get; set; }
        [Inject] private PrintLogic printLogic { get; set; }
        /// <summary>
        /// Used only on the import-and-book path, to look up the local prescription that an import
        /// created, by its EESZT id.
        /// </summary>
        [Inject] private IPrescriptionService prescriptionService { get; set; }
        /// <summary>
        /// Provides the listing, plain import, import-and-dispense and detail calls. Each of them
        /// is given OrganizationAndUnit.Nickname.
        /// </summary>
        [Inject] private IEesztPrescriptionService eesztPrescriptionService { get; set; }
        [Inject] private IUserService userService { get; set; }
        [Inject] private ILocalizationService localization { get; set; }
        /// <summary>
        /// Opens the read-only detail dialog from a row's operations button.
        /// </summary>
        [Inject] private PopupService popupService { get; set; }

        /// <summary>
        /// Its Nickname goes into every EESZT service call in this dialog, so the caller must
        /// supply it before the list step or any import runs. A null value fails at the first such
        /// call.
        /// </summary>
        [Parameter] public EesztOrganizationAndUnit OrganizationAndUnit { get; set; }
        /// <summary>
        /// When set, initialization loads this patient, so the wizard opens with step one already
        /// satisfied. When null, the user has to search for a patient.
        /// </summary>
        [Parameter] public int? SelectedUserId { get; set; }

        /// <summary>
        /// Also used as the table's rows per page, so each page shows at most 10 prescriptions.
        /// </summary>
        private const int USER_COUNT_HARDLIMIT = 10;

        /// <summary>
        /// Filled by the reference capture in BuildDialogContent. ClearNextSteps walks its Steps to
        /// reset every step's severity.
        /// </summary>
        private Wizard wizard;
        /// <summary>
        /// Two-way bound to the wizard's ActiveStep. The handlers use it with null-conditional
        /// calls, because no step may be reported yet when they run.
        /// </summary>
        private WizardStep activestep;
        /// <summary>
        /// Null until a patient is chosen. It gates step one, supplies EntryId for the listing
        /// query, and provides the name and SSN shown above the table.
        /// </summary>
        private Velranex.Core.Models.User.UserBaseData selectedUser;
        /// <summary>
        /// Replaced as a whole on each fetch. The table filters, sorts and pages this in-memory
        /// list on the client, so filter changes other than dates and clearing the status do not
        /// call the service.
        /// </summary>
        private IEnumerable<EesztPrescriptionHeader> prescriptionList;
        /// <summary>
        /// Null is kept distinct from empty. Null means no selection has been made for the current
        /// patient, which is what lets Changed fetch on entering the list step. The table replaces
        /// the set through SelectedItemsChanged.
        /// </summary>
        private HashSet<EesztPrescriptionHeader> selectedItems;
        /// <summary>
        /// Passed to the patient selector as the properties shown for each search hit.
        /// Initialization replaces it with name and SSN.
        /// </summary>
        private List<UserDisplayProperty> patientDisplayProperties = new List<UserDisplayProperty>();
        /// <summary>
        /// True means import only, false means import and book. The radio group in the import step
        /// sets it.
        /// </summary>
        private bool justImport = false;
        /// <summary>
        /// True only while OnImportStart runs. It disables the start button and shows the progress
        /// text and bar.
        /// </summary>
        private bool disableImportButton = false;
        /// <summary>
        /// Captured from the table once it renders, so it is null while the spinner is shown. The
        /// pager reads the filtered count and page size from it, and PageChanged navigates it.
        /// </summary>
        private MudTable<EesztPrescriptionHeader> prescriptionTable;

        /// <summary>
        /// Bound to the toolbar search field and read by FilterFunc for each row on each render. A
        /// null value, as at start, matches every row.
        /// </summary>
        private string searchString;
        /// <summary>
        /// Null means no status filter. Any value restricts rows to that exact EESZT status.
        /// </summary>
        private MedicalDevicePrescriptionStatus? medicalDevicePrescriptionStatus;
        /// <summary>
        /// The two dates form the listing range sent to the service. By default they cover the two
        /// years up to today, and either picker change triggers a new fetch.
        /// </summary>
        private DateTime filterStartDate = DateTime.Today.AddYears(-2);
        private DateTime filterEndDate = DateTime.Today;
        /// <summary>
        /// Recomputed from the current selection by SelectedItemsChanged. While true, the list step
        /// cannot go forward and the error alert is shown.
        /// </summary>
        private bool invalidPrescription = false;
        /// <summary>
        /// Comma-separated EESZT ids of the offending checked rows, passed as the argument of the
        /// error alert text.
        /// </summary>
        private string invalidPrescriptionEesztIds = "";
        /// <summary>
        /// Null when the configuration has no such section. The import step then offers both modes.
        /// </summary>
        private MdpSettings mdpSettings;
        /// <summary>
        /// Bound two-way to the PageLoad overlay. It is set around initialization, list fetches,
        /// the import run and the detail lookup.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// Looks up a localized string in the prescription language model by a key expression. Any
        /// args are passed on to the localization service, as for the error ids and the selected
        /// count.
        /// </summary>
        private string Text(Expression<Func<PrescriptionLanguageModel, string>> key, params object[] args) =>
            localization.GetString<PrescriptionLanguageModel>(key, args);

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The dialog body and its action bar are passed as two RenderFragment parameters, and
            // each is built by its own method below.
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)BuildDialogContent);
            // Sequence numbers must stay constant and unique within each builder method, because
            // Blazor diffs renders by them. This is why this attribute uses a number above the
            // content range.
            builder.AddAttribute(354, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Places the loading overlay next to a scrollable container that holds the wizard, so the
        /// overlay can cover the content while service calls are running.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageLoad>(2);
            builder.AddAttribute(3, "IsLoading", isLoading);
            // Writing the value back keeps isLoading in sync if the overlay component changes it
            // itself.
            builder.AddAttribute(4, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
            builder.CloseComponent();

            builder.OpenComponent<MudContainer>(6);
            builder.AddAttribute(7, "MaxWidth", MaxWidth.Medium);
            // Caps the body at 80% of the viewport height and scrolls inside it, so a long table
            // does not stretch the dialog.
            builder.AddAttribute(8, "Style", "max-height: 80vh; overflow-y: scroll");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<Wizard>(10);
                // Changed receives the new step index. It uses that index to fetch the list when
                // step 1 is entered and to mark step 2 as reached.
                container.AddAttribute(11, "ActiveStepIndexChanged", EventCallback.Factory.Create<int>(this, Changed));
                // The wizard's own done button is hidden. The dialog finishes through the start
                // button in the import step or through Cancel.
                container.AddAttribute(12, "HideDoneButton", true);
                container.AddAttribute(13, "Title", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.ImportRecipe));
                container.AddAttribute(14, "ActiveStepColor", Color.Info);
                // ActiveStep and its callback form a two-way binding, so activestep always refers
                // to the step on screen, which the severity updates rely on.
                container.AddAttribute(15, "ActiveStep", activestep);
                container.AddAttribute(16, "ActiveStepChanged", EventCallback.Factory.Create<WizardStep>(this, value => activestep = value));
                container.AddAttribute(17, "WizardSteps", (RenderFragment)BuildWizardSteps);
                // The wizard reference is available only after the first render. ClearNextSteps
                // checks it for null for that reason.
                container.AddComponentReferenceCapture(353, value => wizard = (Wizard)value);
                container.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The steps are added in a fixed order, and the indices 0, 1 and 2 that Changed tests
        /// refer to this order. Adding or reordering steps means updating those checks.
        /// </summary>
        private void BuildWizardSteps(RenderTreeBuilder builder)
        {
            builder.OpenComponent<WizardStep>(18);
            // The first step can go forward only once a patient is chosen.
            builder.AddAttribute(19, "CanGoForward", selectedUser != null);
            builder.AddAttribute(20, "Description", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SelectPatient));
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildPatientStep);
            builder.CloseComponent();

            // The list step. Its CanGoForward is evaluated on each render, so it follows selection
            // changes as soon as SelectedItemsChanged updates the fields.
            builder.OpenComponent<WizardStep>(42);
            // Moving on to the import step needs at least one checked row and no checked row that
            // is non-importable or expired.
            builder.AddAttribute(43, "CanGoForward", selectedItems != null && selectedItems.Count > 0 && !invalidPrescription);
            builder.AddAttribute(44, "Description", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.RecipeList));
            builder.AddAttribute(45, "ChildContent", (RenderFragment)BuildPrescriptionStep);
            builder.CloseComponent();

            // The final step has no CanGoForward rule. Completing it happens through the start
            // button, not by moving forward.
            builder.OpenComponent<WizardStep>(283);
            builder.AddAttribute(284, "Description", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.ImportSetting));
            builder.AddAttribute(285, "ChildContent", (RenderFragment)BuildImportStep);
            builder.CloseComponent();
        }

        /// <summary>
        /// Step one holds a single patient selector. Its result flows through SelectedUserChanged,
        /// which also resets the later steps.
        /// </summary>
        private void BuildPatientStep(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(22);
            builder.AddAttribute(23, "Class", "mt-2");
            builder.AddAttribute(24, "Justify", Justify.Center);
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(26);
                grid.AddAttribute(27, "xs", 6);
                grid.AddAttribute(28, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(29);
                    item.AddAttribute(30, "Class", "mb-2");
                    item.AddAttribute(31, "Typo", Typo.subtitle2);
                    item.AddAttribute(32, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(33, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SearchSsnOrName))));
                    item.CloseComponent();

                    item.OpenComponent<VelranexUserSelector>(35);
                    item.AddAttribute(36, "Label", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SsnUser));
                    item.AddAttribute(37, "Required", true);
                    // Two-way binding: the selector shows the preloaded or chosen patient, and
                    // each new choice, including clearing it, goes through SelectedUserChanged.
                    item.AddAttribute(38, "SelectedUser", selectedUser);
                    item.AddAttribute(39, "SelectedUserChanged", EventCallback.Factory.Create<Velranex.Core.Models.User.UserBaseData>(this, SelectedUserChanged));
                    item.AddAttribute(40, "UserSearchDisplayProperties", patientDisplayProperties);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders, in order: two helper alerts, an error alert only when the selection holds
        /// invalid rows, the patient name and SSN, and then either the table or a spinner,
        /// depending on whether the list has been loaded.
        /// </summary>
        private void BuildPrescriptionStep(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudAlert>(46);
            builder.AddAttribute(47, "NoIcon", true);
            builder.AddAttribute(48, "Severity", Severity.Success);
            builder.AddAttribute(49, "Dense", true);
            builder.AddAttribute(50, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(51, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SuccessHelper))));
            builder.CloseComponent();

            builder.OpenComponent<MudAlert>(53);
            builder.AddAttribute(54, "NoIcon", true);
            builder.AddAttribute(55, "Severity", Severity.Normal);
            builder.AddAttribute(56, "Dense", true);
            builder.AddAttribute(57, "Class", "my-2");
            builder.AddAttribute(58, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(59, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.NormalHelper))));
            builder.CloseComponent();

            // The error alert is inserted or removed on each render, based on the flag recomputed
            // when the selection changes.
            if (invalidPrescription)
            {
                builder.OpenComponent<MudAlert>(60);
                builder.AddAttribute(61, "NoIcon", true);
                builder.AddAttribute(62, "Severity", Severity.Error);
                builder.AddAttribute(63, "Dense", true);
                builder.AddAttribute(64, "Class", "my-2");
                builder.AddAttribute(65, "ChildContent", (RenderFragment)(alert =>
                    alert.AddContent(66, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.ErrorHelper, invalidPrescriptionEesztIds))));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudStack>(67);
            builder.AddAttribute(68, "Spacing", 2);
            builder.AddAttribute(69, "Row", true);
            builder.AddAttribute(70, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(71);
                stack.AddAttribute(72, "Typo", Typo.h6);
                stack.AddAttribute(73, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(74, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Patient))));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(76);
                stack.AddAttribute(77, "Typo", Typo.h6);
                // The null-conditional lets the header render empty rather than fail when no
                // patient is set.
                stack.AddAttribute(78, "ChildContent", (RenderFragment)(text => text.AddContent(79, selectedUser?.PersonName)));
                stack.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudStack>(81);
            builder.AddAttribute(82, "Spacing", 2);
            builder.AddAttribute(83, "Row", true);
            builder.AddAttribute(84, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(85);
                stack.AddAttribute(86, "Typo", Typo.subtitle2);
                stack.AddAttribute(87, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(88, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Ssn))));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(90);
                stack.AddAttribute(91, "Typo", Typo.subtitle2);
                stack.AddAttribute(92, "ChildContent", (RenderFragment)(text => text.AddContent(93, selectedUser?.Ssn)));
                stack.CloseComponent();
            }));
            builder.CloseComponent();

            // A null list means nothing has been loaded yet, and the spinner is shown in its
            // place.
            if (prescriptionList != null)
            {
                builder.OpenComponent<MudTable<EesztPrescriptionHeader>>(94);
                // Gives each row a background chosen from its importable and expired flags.
                builder.AddAttribute(95, "RowStyleFunc", RowStyleFunc);
                // The table calls this for each item on each render. Both the status and the
                // search filter must pass for a row to show.
                builder.AddAttribute(96, "Filter", new Func<EesztPrescriptionHeader, bool>(FilterFunction));
                builder.AddAttribute(97, "FixedHeader", true);
                // Page size for the table. The pager's page count is computed from the same value.
                builder.AddAttribute(98, "RowsPerPage", USER_COUNT_HARDLIMIT);
                builder.AddAttribute(99, "Items", prescriptionList);
                builder.AddAttribute(100, "MultiSelection", true);
                builder.AddAttribute(101, "Hover", true);
                // The selection is bound two-way. Each checkbox change, including select-all, goes
                // through SelectedItemsChanged, which keeps the validity flags and the step
                // severity in step.
                builder.AddAttribute(102, "SelectedItems", selectedItems);
                builder.AddAttribute(103, "SelectedItemsChanged", EventCallback.Factory.Create<HashSet<EesztPrescriptionHeader>>(this, SelectedItemsChanged));
                builder.AddAttribute(104, "Elevation", 0);
                builder.AddAttribute(105, "Striped", true);
                builder.AddAttribute(106, "Breakpoint", Breakpoint.Sm);
                builder.AddAttribute(107, "Dense", true);
                builder.AddAttribute(108, "ToolBarContent", (RenderFragment)BuildTableToolBar);
                builder.AddAttribute(159, "HeaderContent", (RenderFragment)BuildTableHeader);
                // Each row is rendered by BuildTableRow with that row's header as context.
                builder.AddAttribute(202, "RowTemplate", (RenderFragment<EesztPrescriptionHeader>)(context => row => BuildTableRow(row, context)));
                // Replaces the default pager with the custom pagination from BuildTablePager.
                builder.AddAttribute(265, "PagerContent", (RenderFragment)BuildTablePager);
                // The reference is needed by the pager and by PageChanged. It exists only after
                // this table has rendered once.
                builder.AddComponentReferenceCapture(274, value => prescriptionTable = (MudTable<EesztPrescriptionHeader>)value);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudGrid>(275);
                builder.AddAttribute(276, "Class", "mt-2");
                builder.AddAttribute(277, "Justify", Justify.Center);
                builder.AddAttribute(278, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudProgressCircular>(279);
                    grid.AddAttribute(280, "Color", Color.Default);
                    grid.AddAttribute(281, "Indeterminate", true);
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Four filters in a responsive grid. Each takes the full width on extra-small screens and
        /// a quarter row (3 of 12 columns) from small screens up.
        /// </summary>
        private void BuildTableToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(109);
            builder.AddAttribute(110, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(111);
                grid.AddAttribute(112, "xs", 12);
                grid.AddAttribute(113, "sm", 3);
                grid.AddAttribute(114, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudTextField<string>>(115);
                    item.AddAttribute(116, "Adornment", Adornment.Start);
                    item.AddAttribute(117, "AdornmentIcon", Icons.Material.Filled.Search);
                    item.AddAttribute(118, "Margin", Margin.Dense);
                    // Immediate pushes each keystroke into searchString, so the client-side filter
                    // updates while the user types and not only on blur.
                    item.AddAttribute(119, "Immediate", true);
                    item.AddAttribute(120, "Label", localization.GetString<CoreLanguageModel>(x => x.General.Search));
                    item.AddAttribute(121, "Placeholder", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.EesztNeakId));
                    item.AddAttribute(122, "Variant", Variant.Outlined);
                    item.AddAttribute(123, "IconSize", Size.Medium);
                    item.AddAttribute(124, "Value", searchString);
                    item.AddAttribute(125, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString = value));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(127);
                grid.AddAttribute(128, "xs", 12);
                grid.AddAttribute(129, "sm", 3);
                grid.AddAttribute(130, "ChildContent", (RenderFragment)(item =>
                {
                    // The nullable select lets the user clear the status back to null, which
                    // MedicalDevicePrescriptionStatusChanged treats as a reload of the full list.
                    item.OpenComponent<NullableEnumSelect<MedicalDevicePrescriptionStatus, PrescriptionLanguageModel>>(131);
                    item.AddAttribute(132, "SelectedValue", medicalDevicePrescriptionStatus);
                    item.AddAttribute(133, "Label", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.EesztStatus));
                    item.AddAttribute(134, "Placeholder", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.EesztStatusHelper));
                    item.AddAttribute(135, "Variant", Variant.Outlined);
                    item.AddAttribute(136, "SelectedValueChanged", EventCallback.Factory.Create<MedicalDevicePrescriptionStatus?>(this, MedicalDevicePrescriptionStatusChanged));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(138);
                grid.AddAttribute(139, "xs", 12);
                grid.AddAttribute(140, "sm", 3);
                grid.AddAttribute(141, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<VelranexDateTimePicker>(142);
                    item.AddAttribute(143, "Clearable", false);
                    item.AddAttribute(144, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                    item.AddAttribute(145, "LabelText", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.PrescribeStartDate));
                    // The picker works with DateTime?, so the non-nullable field is cast when
                    // passed in.
                    item.AddAttribute(146, "DateValue", (DateTime?)filterStartDate);
                    // The picker is set to non-clearable, and the handler reads value.Value
                    // directly.
                    item.AddAttribute(147, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => RangeChanged(ref filterStartDate, value.Value)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(149);
                grid.AddAttribute(150, "xs", 12);
                grid.AddAttribute(151, "sm", 3);
                grid.AddAttribute(152, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<VelranexDateTimePicker>(153);
                    item.AddAttribute(154, "Clearable", false);
                    item.AddAttribute(155, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                    item.AddAttribute(156, "LabelText", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.PrescribeEndDate));
                    item.AddAttribute(157, "DateValue", (DateTime?)filterEndDate);
                    // Same pattern as the start date, writing into filterEndDate by reference.
                    item.AddAttribute(158, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => RangeChanged(ref filterEndDate, value.Value)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Nine header cells whose order must match the nine cells in BuildTableRow: status icon,
        /// EESZT id, NEAK id, products, expiry marker, prescription time, validity, EESZT status
        /// and operations.
        /// </summary>
        private void BuildTableHeader(RenderTreeBuilder builder)
        {
            // Left untitled because the column only holds the importable icon.
            builder.OpenComponent<MudTh>(160);
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(162);
            builder.AddAttribute(163, "ChildContent", (RenderFragment)(th =>
                th.AddContent(164, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.EesztId))));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(166);
            builder.AddAttribute(167, "ChildContent", (RenderFragment)(th =>
                th.AddContent(168, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.NeakId))));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(170);
            builder.AddAttribute(171, "ChildContent", (RenderFragment)(th =>
                th.AddContent(172, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Product))));
            builder.CloseComponent();

            // Titles the column that holds the expired marker.
            builder.OpenComponent<MudTh>(174);
            builder.AddAttribute(175, "ChildContent", (RenderFragment)(th => th.AddContent(176, "...")));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(178);
            builder.AddAttribute(179, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<EesztPrescriptionHeader>>(180);
                th.AddAttribute(181, "InitialDirection", SortDirection.Descending);
                th.AddAttribute(182, "Enabled", true);
                // The table starts sorted by prescription time, newest first.
                th.AddAttribute(183, "SortBy", new Func<EesztPrescriptionHeader, object>(x => x.PrescriptionTimestamp));
                th.AddAttribute(184, "ChildContent", (RenderFragment)(label =>
                    label.AddContent(185, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.WritingTime))));
                th.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(187);
            builder.AddAttribute(188, "ChildContent", (RenderFragment)(th =>
            {
                // ValidTo sorting is available on click but has no initial direction, so it does
                // not compete with the initial sort on prescription time.
                th.OpenComponent<MudTableSortLabel<EesztPrescriptionHeader>>(189);
                th.AddAttribute(190, "Enabled", true);
                th.AddAttribute(191, "SortBy", new Func<EesztPrescriptionHeader, object>(x => x.ValidTo));
                th.AddAttribute(192, "ChildContent", (RenderFragment)(label =>
                    label.AddContent(193, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.RecipeValidity))));
                th.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(195);
            builder.AddAttribute(196, "ChildContent", (RenderFragment)(th =>
                th.AddContent(197, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.EesztStatus))));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(199);
            builder.AddAttribute(200, "ChildContent", (RenderFragment)(th =>
                th.AddContent(201, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Operations))));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds one row for the given header. Each cell's DataLabel is the label MudTable shows
        /// for that cell when the table stacks below the Sm breakpoint.
        /// </summary>
        private void BuildTableRow(RenderTreeBuilder builder, EesztPrescriptionHeader context)
        {
            builder.OpenComponent<MudTd>(203);
            builder.AddAttribute(204, "DataLabel", "Status");
            builder.AddAttribute(205, "ChildContent", (RenderFragment)(td =>
            {
                // The same rule decides the row colour and the selection check: a row is
                // downloadable only when it is importable and not expired.
                if (context.Importable && !context.Expired)
                {
                    td.OpenComponent<MudIcon>(206);
                    td.AddAttribute(207, "Size", Size.Small);
                    td.AddAttribute(208, "Title", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Download));
                    td.AddAttribute(209, "Icon", Icons.Material.Filled.CloudDownload);
                    td.AddAttribute(210, "Color", Color.Success);
                    td.CloseComponent();
                }
                else
                {
                    td.OpenComponent<MudIcon>(211);
                    td.AddAttribute(212, "Size", Size.Small);
                    td.AddAttribute(213, "Title", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.NotDownload));
                    td.AddAttribute(214, "Icon", Icons.Material.Filled.CloudOff);
                    td.AddAttribute(215, "Color", Color.Default);
                    td.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(217);
            builder.AddAttribute(218, "DataLabel", "EesztId");
            builder.AddAttribute(219, "ChildContent", (RenderFragment)(td => td.AddContent(220, context.EesztId)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(222);
            builder.AddAttribute(223, "DataLabel", "NeakId");
            builder.AddAttribute(224, "ChildContent", (RenderFragment)(td => td.AddContent(225, context.NeakId)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(227);
            builder.AddAttribute(228, "DataLabel", "ProductName");
            builder.AddAttribute(229, "ChildContent", (RenderFragment)(td =>
            {
                // Every product name of the prescription is written into the same cell.
                foreach (ProductData product in context.Products)
                {
                    // Reusing one sequence number inside a loop is normal in Blazor. The names are
                    // added one after another with no separator.
                    td.AddContent(230, product.ProductName);
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(232);
            builder.AddAttribute(233, "DataLabel", "...");
            builder.AddAttribute(234, "ChildContent", (RenderFragment)(td =>
            {
                // Only expired rows get the warning icon. The cell stays empty otherwise.
                if (context.Expired)
                {
                    td.OpenComponent<MudIcon>(235);
                    td.AddAttribute(236, "Class", "ml-2");
                    td.AddAttribute(237, "Color", Color.Warning);
                    td.AddAttribute(238, "Title", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.OldRecipe));
                    td.AddAttribute(239, "Size", Size.Small);
                    td.AddAttribute(240, "Icon", Icons.Material.Filled.Info);
                    td.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(242);
            builder.AddAttribute(243, "DataLabel", "PrescriptionTimestamp");
            // Both timestamps are converted from their offsets to local time for display.
            builder.AddAttribute(244, "ChildContent", (RenderFragment)(td => td.AddContent(245, context.PrescriptionTimestamp.LocalDateTime)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(247);
            builder.AddAttribute(248, "DataLabel", "ValidTo");
            builder.AddAttribute(249, "ChildContent", (RenderFragment)(td => td.AddContent(250, context.ValidTo.LocalDateTime)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(252);
            builder.AddAttribute(253, "DataLabel", "EesztStatus");
            builder.AddAttribute(254, "ChildContent", (RenderFragment)(td =>
                td.AddContent(255, localization.GetEnumAsString<PrescriptionLanguageModel>(typeof(MedicalDevicePrescriptionStatus), context.EesztStatus))));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(257);
            builder.AddAttribute(258, "DataLabel", "Operations");
            builder.AddAttribute(259, "ChildContent", (RenderFragment)(td =>
            {
                td.OpenComponent<MudIconButton>(260);
                td.AddAttribute(261, "Title", Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Detail));
                td.AddAttribute(262, "Size", Size.Small);
                // Each button captures its own row, so the detail lookup uses that row's EESZT id.
                td.AddAttribute(263, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowPrescription(context)));
                td.AddAttribute(264, "Icon", Icons.Material.Filled.Visibility);
                td.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The pagination is rendered only after the table reference exists. On the table's first
        /// render the pager stays empty until a later re-render.
        /// </summary>
        private void BuildTablePager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(266);
            builder.AddAttribute(267, "Class", "flex-1 d-flex");
            builder.AddAttribute(268, "Justify", Justify.FlexEnd);
            builder.AddAttribute(269, "ChildContent", (RenderFragment)(grid =>
            {
                if (prescriptionTable != null)
                {
                    grid.OpenComponent<MudPagination>(270);
                    // Page clicks go to PageChanged, which converts the pagination's 1-based page
                    // to the table's 0-based index.
                    grid.AddAttribute(271, "SelectedChanged", EventCallback.Factory.Create<int>(this, PageChanged));
                    // Page count is the filtered row count divided by the page size, rounded up.
                    // For example, 23 matching rows at 10 per page gives (23 + 9) / 10 = 3 pages,
                    // and 0 rows gives 0 pages.
                    grid.AddAttribute(272, "Count",
                        (prescriptionTable.GetFilteredItemsCount() + prescriptionTable.RowsPerPage - 1) / prescriptionTable.RowsPerPage);
                    grid.AddAttribute(273, "Class", "pa-2 mt-2");
                    grid.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lets the user choose between plain import and import-and-book, explains the chosen mode,
        /// shows the selected count, and hosts the button that runs OnImportStart.
        /// </summary>
        private void BuildImportStep(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(286);
            builder.AddAttribute(287, "Row", true);
            builder.AddAttribute(288, "Justify", (Justify?)Justify.Center);
            builder.AddAttribute(289, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudRadioGroup<bool>>(290);
                // The radio group is bound two-way to justImport. The radios' true and false
                // values map directly onto the two modes.
                stack.AddAttribute(291, "Value", justImport);
                stack.AddAttribute(292, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => justImport = value));
                stack.AddAttribute(293, "ChildContent", (RenderFragment)(group =>
                {
                    // When no settings section is configured, both import options are offered.
                    if (mdpSettings == null || mdpSettings.EesztReportImportEnabled)
                    {
                        group.OpenComponent<MudRadio<bool>>(294);
                        group.AddAttribute(295, "Size", Size.Small);
                        group.AddAttribute(296, "Value", true);
                        group.AddAttribute(297, "Color", Color.Primary);
                        group.AddAttribute(298, "Dense", true);
                        group.AddAttribute(299, "ChildContent", (RenderFragment)(radio =>
                            radio.AddContent(300, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.ImportRecipes))));
                        group.CloseComponent();
                    }

                    // The two options share one bool: true means import only, false means import
                    // and book.
                    if (mdpSettings == null || mdpSettings.EesztReportImportAndBookEnabled)
                    {
                        group.OpenComponent<MudRadio<bool>>(301);
                        group.AddAttribute(302, "Size", Size.Small);
                        group.AddAttribute(303, "Value", false);
                        group.AddAttribute(304, "Color", Color.Primary);
                        group.AddAttribute(305, "Dense", true);
                        group.AddAttribute(306, "ChildContent", (RenderFragment)(radio =>
                            radio.AddContent(307, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.ImportAndReservRecipes))));
                        group.CloseComponent();
                    }
                }));
                stack.CloseComponent();
            }));
            builder.CloseComponent();

            // The explanatory text below the radios follows the currently chosen mode.
            if (justImport)
            {
                builder.OpenComponent<MudGrid>(308);
                builder.AddAttribute(309, "Class", "mt-2");
                builder.AddAttribute(310, "Justify", Justify.Center);
                builder.AddAttribute(311, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudText>(312);
                    grid.AddAttribute(313, "Color", Color.Info);
                    grid.AddAttribute(314, "Typo", Typo.subtitle2);
                    grid.AddAttribute(315, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(316, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SelectedRecipeImport))));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudGrid>(317);
                builder.AddAttribute(318, "Class", "mt-2");
                builder.AddAttribute(319, "Justify", Justify.Center);
                builder.AddAttribute(320, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudText>(321);
                    grid.AddAttribute(322, "Color", Color.Info);
                    grid.AddAttribute(323, "Typo", Typo.subtitle2);
                    grid.AddAttribute(324, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(325, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SelectedRecipeImportStatus))));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudGrid>(326);
            builder.AddAttribute(327, "Class", "mt-2");
            builder.AddAttribute(328, "Justify", Justify.Center);
            builder.AddAttribute(329, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudStack>(330);
                grid.AddAttribute(331, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudText>(332);
                    stack.AddAttribute(333, "Align", Align.Center);
                    stack.AddAttribute(334, "Typo", Typo.h6);
                    stack.AddAttribute(335, "ChildContent", (RenderFragment)(text =>
                    {
                        // The count is shown only when a selection exists. After a patient change
                        // the selection is null and the line stays empty.
                        if (selectedItems != null)
                        {
                            text.AddContent(336, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.SelectedRecipeCount, selectedItems.Count));
                        }
                    }));
                    stack.CloseComponent();

                    stack.OpenComponent<MudButton>(338);
                    // Disabled while an import run is in progress, which blocks a second
                    // concurrent start.
                    stack.AddAttribute(339, "Disabled", disableImportButton);
                    stack.AddAttribute(340, "Variant", Variant.Filled);
                    stack.AddAttribute(341, "DropShadow", false);
                    stack.AddAttribute(342, "Color", Color.Primary);
                    stack.AddAttribute(343, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnImportStart));
                    stack.AddAttribute(344, "ChildContent", (RenderFragment)(button =>
                        button.AddContent(345, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.StartImport))));
                    stack.CloseComponent();

                    // The progress text and indeterminate bar appear only during an import run.
                    if (disableImportButton)
                    {
                        stack.OpenComponent<MudText>(346);
                        stack.AddAttribute(347, "Typo", Typo.subtitle2);
                        stack.AddAttribute(348, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(349, Text(x => x.Dialogs.PrescriptionDialog.EesztImportRecipes.Import))));
                        stack.CloseComponent();

                        stack.OpenComponent<MudProgressLinear>(350);
                        stack.AddAttribute(351, "Color", Color.Info);
                        stack.AddAttribute(352, "Indeterminate", true);
                        stack.CloseComponent();
                    }
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The action bar holds only Cancel. A successful import closes the dialog from
        /// OnImportStart instead.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(355);
            builder.AddAttribute(356, "DropShadow", false);
            builder.AddAttribute(357, "Variant", Variant.Filled);
            builder.AddAttribute(358, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(359, "ChildContent", (RenderFragment)(button =>
                button.AddContent(360, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
            builder.CloseComponent();
        }

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            // Drives the PageLoad overlay bound in BuildDialogContent.
            isLoading = true;
            // The base initialization is awaited before this dialog's own setup.
            await base.OnInitializedAsync();

            // The patient selector shows each search hit by name and SSN.
            patientDisplayProperties = new List<UserDisplayProperty>()
            {
                UserDisplayProperty.PersonName,
                UserDisplayProperty.Ssn,
            };

            // ConfigurationBinder.Get returns null when the section does not exist, which is the
            // case the null checks in the import step cover.
            mdpSettings = config.GetSection(MdpSettings.CONFIG_MDP_SECTION_NAME).Get<MdpSettings>();
            if (mdpSettings != null)
            {
                // The default option follows the import-only switch. Without settings justImport
                // stays false, so import-and-book is preselected.
                justImport = mdpSettings.EesztReportImportEnabled;
            }

            // The dialog cannot be dismissed with Escape or a backdrop click. It ends only through
            // Cancel or a completed import.
            DialogOptions options = new()
            {
                MaxWidth = MaxWidth.Medium,
                CloseOnEscapeKey = false,
                BackdropClick = false,
                Position = DialogPosition.TopCenter,
                CloseButton = false
            };

            // A patient passed in by the caller is loaded up front, so the first step can already
            // go forward.
            if (SelectedUserId.HasValue)
            {
                // Awaited before the dialog options are set, so a slow lookup delays those options
                // as well.
                Velranex.Core.Models.User.UserBaseData selecetedUser =
                    await userService.GetUserBaseDataById(SelectedUserId.Value);
                this.selectedUser = selecetedUser;
            }

            // Options are applied after the awaited user lookup, so they take effect once
            // initialization reaches this point.
            MudDialog.SetOptions(options);

            isLoading = false;
        }

        /// <summary>
        /// Status filter first, then the text search. For example, with a status chosen and the
        /// search "12", a row shows only if its EESZT status equals that status and one of its ids
        /// contains "12". With no status chosen, the first clause is always true.
        /// </summary>
        private bool FilterFunction(EesztPrescriptionHeader element) =>
            (!medicalDevicePrescriptionStatus.HasValue || element.EesztStatus == medicalDevicePrescriptionStatus)
            && FilterFunc(element, searchString);

        /// <summary>
        /// Eeszt azonosító és NEAK azonosító szerinti szűrő.
        /// </summary>
        /// <param name="element">Eeszt recept fejléc.</param>
        /// <param name="searchString">Keresett szöveg.</param>
        /// <returns>Szűrési feltételnek megfelel-e a rekord.</returns>
        private bool FilterFunc(EesztPrescriptionHeader element , string searchString)
        {
            // A blank or whitespace search matches every row.
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return true;
            }

            // EesztId is read without a null check. NeakId is checked because it can be null.
            if (element.EesztId.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Both ids are matched as case-insensitive substrings, so "ab" matches "xAByz".
            if (element.NeakId != null && element.NeakId.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The two colour branches never both apply, because the first one requires the row not to
        /// be expired. Expired rows get the red tint whatever their importable flag is.
        /// </summary>
        private Func<EesztPrescriptionHeader, int, string> RowStyleFunc => (x, i) =>
        {
            // Starts empty, so a row that is neither importable-and-valid nor expired gets no
            // inline style and keeps the table's striping.
            string css = string.Empty;
            if (x.Importable && !x.Expired)
            {
                css += "background-color:#f0fcf5";
            }

            if (x.Expired)
            {
                css += "background-color:#f4a7a7";
            }

            return css;
        };

        private void Changed(int step)
        {
            // Step index 1 is the prescription list. The list is fetched only while there is no
            // selection, so stepping back and forth keeps the current rows and checked items. A
            // patient change clears the selection, which makes the next visit to this step fetch
            // again.
            if (step.Equals(1) && selectedItems == null)
            {
                GetEesztPrescriptionList();                
            }

            if (step.Equals(2))
            {
                // Reaching the last step marks it as successful.
                activestep?.SetSeverity(Severity.Success);
            }
        }

        /// <summary>
        /// Called by the table with its new selection set. The set is stored as given, so later
        /// renders and the import loop read the same instance.
        /// </summary>
        private void SelectedItemsChanged(HashSet<EesztPrescriptionHeader> selectedItems)
        {
            this.selectedItems = selectedItems;
            // A row counts as invalid when it is not importable or is expired. Its id goes into
            // the comma-separated list shown in the error alert, for example "A1, B2".
            invalidPrescription = selectedItems.Where(x => x.Importable == false || x.Expired == true).Count() > 0;
            invalidPrescriptionEesztIds = string.Join(", ",
                selectedItems.Where(x => x.Importable == false || x.Expired == true).Select(x => x.EesztId));

            // Step severity mirrors whether the current selection would let the wizard go forward.
            if (selectedItems.Count > 0 && !invalidPrescription)
            {
                activestep?.SetSeverity(Severity.Success);
            }
            else
            {
                activestep?.SetSeverity(Severity.Normal);
            }
        }

        private void SelectedUserChanged(Velranex.Core.Models.User.UserBaseData userdata)
        {
            selectedUser = userdata;
            // Choosing a different patient drops the earlier selection and resets every step's
            // severity, since those rows belonged to the previous patient. The reset runs only if
            // something was selected.
            ClearNextSteps();

            if (selectedUser != null)
            {
                // Only a non-null patient marks the step successful. Clearing the patient leaves
                // the severities reset by ClearNextSteps.
                activestep?.SetSeverity(Severity.Success);
            }
        }

        /// <summary>
        /// Leaves prescriptionList as it is. The old patient's rows stay in memory until Changed
        /// refetches on the next entry into the list step, which happens because selectedItems is
        /// now null.
        /// </summary>
        private void ClearNextSteps()
        {
            if (selectedItems != null)
            {
                selectedItems = null;
                if (wizard != null)
                {
                    foreach (WizardStep step in wizard.Steps)
                    {
                        step.SetSeverity(Severity.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Eeszt recept lista lekérése adott időszakra.
        /// </summary>
        private async Task GetEesztPrescriptionList()
        {
            // A fetch needs a patient, since the query is keyed by the patient's EntryId.
            if (selectedUser != null)
            {
                // Set before the await, so the overlay covers the table while the service call
                // runs.
                isLoading = true;

                // The last two arguments are passed as null and false for every query in this
                // dialog.
                prescriptionList = await eesztPrescriptionService.EesztPrescriptionList(
                    selectedUser.EntryId, filterStartDate, filterEndDate, OrganizationAndUnit.Nickname, null, false
                );

                isLoading = false;
                // The callers start this task without awaiting it, so the render that follows
                // their event handler happens before the data arrives. This explicit call renders
                // the loaded list.
                StateHasChanged();
            }
            else
            {
                // With no patient the list becomes empty rather than null, so the table renders
                // instead of the loading spinner.
                prescriptionList = new List<EesztPrescriptionHeader>();
            }

            // Runs on both branches after the list has been replaced, so the current wizard step
            // is refreshed with the new data.
            activestep?.Refresh();
        }

        /// <summary>
        /// Kiválasztott receptek importálása.
        /// </summary>
        private async Task OnImportStart()
        {
            // The button stays disabled for the whole loop, which blocks a second start while
            // requests are running. It also shows the progress text and bar in the import step.
            disableImportButton = true;
            // Starts as true, so an empty or null selection closes the dialog without calling the
            // service.
            bool imported = true;

            if (selectedItems != null && selectedItems.Count > 0)
            {
                isLoading = true;

                // Entry ids are collected only on the import-and-book path. The plain import path
                // adds nothing here.
                List<int> importedPrescriptionEntryIds = new List<int>();
                // Items are processed one at a time, and each call is awaited before the next.
                // Example: with three items where the second import returns null, the third is
                // still attempted, imported ends false, and the dialog stays open.
                foreach (EesztPrescriptionHeader item in selectedItems)
                {
                    if (justImport)
                    {
                        // A null result from the plain import counts as a failure for this item.
                        var prescriptions = await eesztPrescriptionService.EesztPrescriptionImport(item.EesztId, OrganizationAndUnit.Nickname);
                        if (prescriptions == null)
                        { imported = false; }
                    }
                    else
                    {
                        // The import-and-book call returns a status object. Its Result decides
                        // whether this item succeeded.
                        var statusObj = await eesztPrescriptionService.EesztPrescriptionImportDispense(item.EesztId, OrganizationAndUnit.Nickname);
                        // Only a Present result counts as a successful import-and-book. Any other
                        // result, or a null response, marks the whole run as not fully imported.
                        if (statusObj?.Result == EesztOperationResult.Present)
                        {
                            // Builds an equality filter on the prescription's EESZT id to find the
                            // local record the successful call produced.
                            var qo = new QueryObject();
                            qo.AddFilter<MdPrescriptionList>(x => x.PrescriptionData.EesztId, item.EesztId,
                                Core.Models.Technical.Query.FilterType.Equal);

                            // Single() expects exactly one local prescription with this EESZT id.
                            // It throws when there are none or several, and that ends the loop for
                            // the remaining items.
                            MdPrescriptionList mdp = (await prescriptionService.GetPrescription(qo)).Single();
                            importedPrescriptionEntryIds.Add(mdp.EntryId);
                        }
                        else
                        { imported = false; }
                    }
                }

                isLoading = false;
                // Renders the loading change, which is needed because the work above ran across
                // several awaits.
                StateHasChanged();
            }
            // Re-enabled after a normal end of the loop, whether or not every item succeeded.
            disableImportButton = false;

            // The dialog closes only when every item succeeded. After a partial failure it stays
            // open with the button enabled again, so the import can be started again.
            if (imported == true)
                MudDialog.Close(true);
        }

        private void PageChanged(int i)
        {
            // The pagination control counts pages from 1 and the table counts from 0, so page 1
            // maps to index 0.
            prescriptionTable?.NavigateTo(i - 1);
        }

        private void MedicalDevicePrescriptionStatusChanged(MedicalDevicePrescriptionStatus? item)
        {
            medicalDevicePrescriptionStatus = item;

            if (!item.HasValue)
            {
                // Clearing the status fetches the full list again. This call is not awaited and
                // renders itself when the data arrives.
                GetEesztPrescriptionList();
            }
            else
            {
                // A chosen status is applied by the table filter to the rows already loaded, on
                // the client side. Clearing the status reloads the full list from the service.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Passing the field by ref lets one handler serve both the start and end date. Every
        /// change queries the service again with the new range.
        /// </summary>
        private void RangeChanged(ref DateTime date, DateTime value)
        {
            // The field passed by reference is updated before the fetch, so the query uses the new
            // range.
            date = value;
            GetEesztPrescriptionList();
        }

        /// <summary>
        /// Fetches the full prescription by EESZT id and shows it in a separate dialog. The loading
        /// overlay covers the fetch.
        /// </summary>
        private async Task ShowPrescription(EesztPrescriptionHeader context)
        {
            isLoading = true;

            EesztPrescription prescription = await eesztPrescriptionService.EesztGetPrescription(context.EesztId, OrganizationAndUnit.Nickname);
            isLoading = false;

            // When the details cannot be retrieved, the click does nothing and no dialog opens.
            if (prescription == null)
            {
                return;
            }

            // The parameter names come from nameof on the detail dialog's properties, so renaming
            // those properties keeps this dictionary in step.
            var param = new Dictionary<string, object>
            {
                { nameof(EesztPrescriptionDialog.Data), prescription },
                { nameof(EesztPrescriptionDialog.ReadOnly), true }
            };

            // Awaited, so the task completes only after the popup service call completes.
            await popupService.ShowDialog<EesztPrescriptionDialog>(null, param);
        }

        /// <summary>
        /// Closes the dialog as cancelled, so the caller does not receive the true result that a
        /// full import gives.
        /// </summary>
        private void Cancel() => MudDialog.Cancel();
    }
}
