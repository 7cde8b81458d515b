/*
 * Renders and edits one prescribing doctor's details as a Blazor component built in code with
 * RenderTreeBuilder and MudBlazor controls, writing each edit straight back into the Doctor object
 * the parent passes in as Data. On initialization it makes sure Data exists and builds the
 * validators. It then loads the prescription category list from the base service and matches the
 * doctor's stored category against that list. Two optional search boxes let the user pick a public
 * doctor or a licensed organisation; a pick copies its fields into Data, looks up more identifiers
 * in a second base table and revalidates through the captured MudForm reference. Header buttons
 * create or drop the Doctor and report it through DataChanged, while ReadOnly hides the editing
 * controls and disables the remaining fields.
 */
using Append.Blazor.Printing;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Models.Bases.Neak;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Validators;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;

namespace Velranex.Prescription.Views.Components.Prescription
{
    /// <summary>
    /// All output comes from the BuildRenderTree override below. The parent binds Data together
    /// with DataChanged, and Errors is shared two-way with the inner MudForm, so the parent and the
    /// form both see the same messages.
    /// </summary>
    public class DoctorsDetails : ComponentBase
    {
        /// <summary>
        /// Doctors details changed event callback.
        /// </summary>
        [Parameter]
        public EventCallback<Doctor> DataChanged { get; set; }

        /// <summary>
        /// Doctor details.
        /// </summary>
        [Parameter]
        public Doctor? Data { get; set; }

        /// <summary>
        /// Is component readonly.
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Err properties.
        /// </summary>
        [Parameter]
        public string[] Errors { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Holds the actual error count.
        /// </summary>
        public int? ErrorCount
        {
            // Maps an empty Errors array to null and otherwise gives its length. For example, two
            // messages give 2 and an empty array gives null, so a badge or count bound to this
            // shows nothing when there are no errors.
            get
            {
                if (!GetErrors().Equals(0))
                {
                    return GetErrors();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Counts whatever Errors holds at the moment: the array the parent passed in, or the one
        /// the MudForm last pushed back through ErrorsChanged.
        /// </summary>
        private int GetErrors() => Errors.Length;

        /// <summary>
        /// The order matters. Blazor renders the component once at the first await that does not
        /// finish at once, so everything that BuildRenderTree reads must be ready before LoadBases
        /// is awaited.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Drives the PageLoad indicator at the top of the render tree while the category list
            // is fetched.
            isLoading = true;
            // A missing Doctor is replaced by an empty one here. As a result the card body and its
            // fields render from the start, and the header shows the remove button rather than the
            // add button until RemoveDoctor clears Data.
            Data ??= new();

            // Both validators are built before the await. BuildRenderTree takes
            // prescriptionDoctorValidator.ValidateValue as a delegate during the render that
            // happens inside LoadBases, and a null validator there would make that render fail.
            prescriptionValidator = new PrescriptionValidator(localizationService);
            prescriptionDoctorValidator = new PrescriptionDoctorValidator(localizationService);

            // RefreshData must follow this call, because it matches the stored category against
            // prescriptionCategoryList, and that list is empty until LoadBases has replaced it.
            await LoadBases();
            RefreshData();

            // Blazor renders again once OnInitializedAsync completes, so the indicator clears
            // without an explicit StateHasChanged.
            isLoading = false;
        }

        /// <summary>
        /// Set here during loading and also written back by PageLoad through its IsLoadingChanged
        /// callback.
        /// </summary>
        private bool isLoading;

        [Inject]
        private ILocalizationService localizationService { get; set; } = null!;

        [Inject]
        private IBaseService baseService { get; set; } = null!;

        /// <summary>
        /// Holds the instance taken from prescriptionCategoryList that the category autocomplete
        /// shows as selected. It is kept apart from Data.PrescriptionCategory, which is a separate
        /// object built from it.
        /// </summary>
        private EesztPrescriptionCategory? selectedPrescriptionCategory;
        private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
        /// <summary>
        /// CSS classes for the card header, which uses the theme's primary colour behind the title
        /// and the action button.
        /// </summary>
        const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

        /// <summary>
        /// Inline SVG markup passed as the Icon of the header and selector buttons. MudBlazor
        /// renders such strings inside its own svg element.
        /// </summary>
        private const string addIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
        private const string removeIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
        private const string doctorSelectorIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M13,8c0-2.21-1.79-4-4-4S5,5.79,5,8s1.79,4,4,4S13,10.21,13,8z M15,10v2h3v3h2v-3h3v-2h-3V7h-2v3H15z M1,18v2h16v-2 c0-2.66-5.33-4-8-4S1,15.34,1,18z\"/></g>";
        private const string organizationSelectorIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M12,7V3H2v18h14v-2h-4v-2h2v-2h-2v-2h2v-2h-2V9h8v6h2V7H12z M6,19H4v-2h2V19z M6,15H4v-2h2V15z M6,11H4V9h2V11z M6,7H4V5h2 V7z M10,19H8v-2h2V19z M10,15H8v-2h2V15z M10,11H8V9h2V11z M10,7H8V5h2V7z M24,19v2h-2v2h-2v-2h-2v-2h2v-2h2v2H24z M18,11h-2v2h2 V11z M18,15h-2v2h2V15z\"/></g>";

        [Inject]
        private PopupService popupService { get; set; } = null!;

        [Inject]
        private IUserService userService { get; set; } = null!;

        /// <summary>
        /// Filled by the component reference capture in BuildRenderTree after the first render.
        /// Until then it is null, which is why the data loaders call Form?.Validate().
        /// </summary>
        MudForm Form;
        PrescriptionValidator prescriptionValidator;
        PrescriptionDoctorValidator prescriptionDoctorValidator;

        /// <summary>
        /// Starts empty so that the render during loading has an empty Items list for the category
        /// autocomplete; LoadBases swaps in the fetched list.
        /// </summary>
        List<EesztPrescriptionCategory> prescriptionCategoryList = new();
        /// <summary>
        /// Toggled by the selector buttons in BuildFields. Only read while the component is
        /// editable, since the buttons and search boxes render only then.
        /// </summary>
        bool showDoctorSelector;
        bool showOrganizationSelector;
        /// <summary>
        /// Last pick from the doctor search box, fed back to it as SelectedValue. It is only set by
        /// LoadDoctorData and is not derived from Data, so a freshly created component starts with
        /// an empty search box.
        /// </summary>
        EesztPublicDoctor eesztPublicDoctor = null;
        EesztLicensedHealthCareOrganisation eesztOrganization = null;

        /// <summary>
        /// Sequence numbers passed to the builder identify each source position for Blazor's
        /// diffing and must stay fixed per call site. Adding a control needs new unused numbers;
        /// renumbering by position would make Blazor treat unchanged controls as new ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageLoad>(0);
            builder.AddAttribute(1, "IsLoading", isLoading);
            builder.AddAttribute(2, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => { isLoading = value; }));
            builder.CloseComponent();

            builder.OpenComponent<MudForm>(4);
            // Form-level validation hands every field value to the doctor validator. With
            // ValidationDelay set to 0, each change is checked at once instead of after a pause.
            builder.AddAttribute(5, "Validation", new Func<object, string, Task<IEnumerable<string>>>(prescriptionDoctorValidator.ValidateValue));
            builder.AddAttribute(6, "ValidationDelay", 0);
            builder.AddAttribute(7, "Model", Data);
            // The form receives Errors and pushes its current messages back through ErrorsChanged,
            // which is what ErrorCount reads.
            builder.AddAttribute(8, "Errors", Errors);
            builder.AddAttribute(9, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, value => { Errors = value; }));
            builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildCard);
            // Captures the MudForm instance so LoadDoctorData and LoadOrganizationData can start
            // validation after they fill fields in code.
            builder.AddComponentReferenceCapture(284, value => { Form = (MudForm)value; });
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a card whose header always shows the localized title and the action buttons. The
        /// body with the field grid appears only while Data is set, so after RemoveDoctor just the
        /// header with its add button remains.
        /// </summary>
        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(11);
            builder.AddAttribute(12, "Class", "mt-3");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MudCardHeader>(14);
                cardBuilder.AddAttribute(15, "Class", mudCardHeader);
                cardBuilder.AddAttribute(16, "CardHeaderContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<MudText>(17);
                    headerBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(19, localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.DoctorData));
                    }));
                    headerBuilder.CloseComponent();
                }));
                cardBuilder.AddAttribute(20, "CardHeaderActions", (RenderFragment)BuildHeaderActions);
                cardBuilder.CloseComponent();

                // Guards BuildFields, which reads Data's properties directly for every field
                // value.
                if (Data != null)
                {
                    cardBuilder.OpenComponent<MudCardContent>(35);
                    cardBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenComponent<MudGrid>(37);
                        contentBuilder.AddAttribute(38, "ChildContent", (RenderFragment)BuildFields);
                        contentBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Chooses the header action from Data and ReadOnly. With no doctor and an editable form it
        /// shows the add button; with a doctor and an editable form it shows the remove button; in
        /// read-only mode it shows nothing.
        /// </summary>
        private void BuildHeaderActions(RenderTreeBuilder builder)
        {
            if (Data == null)
            {
                if (!ReadOnly)
                {
                    builder.OpenComponent<MudIconButton>(21);
                    builder.AddAttribute(22, "Icon", addIcon);
                    builder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddDoctor));
                    builder.AddAttribute(24, "Variant", Variant.Outlined);
                    builder.AddAttribute(25, "Color", Color.Secondary);
                    builder.AddAttribute(26, "Class", "mt-2 mr-2");
                    builder.AddAttribute(27, "Disabled", ReadOnly);
                    builder.CloseComponent();
                }
            }
            else if (!ReadOnly)
            {
                builder.OpenComponent<MudIconButton>(28);
                builder.AddAttribute(29, "Icon", removeIcon);
                builder.AddAttribute(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveDoctor));
                builder.AddAttribute(31, "Variant", Variant.Outlined);
                builder.AddAttribute(32, "Color", Color.Secondary);
                builder.AddAttribute(33, "Class", "mt-2 mr-2");
                builder.AddAttribute(34, "Disabled", ReadOnly);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Lays out the field grid, six columns wide from the sm breakpoint and full width below
        /// it. It is only reached through BuildCard when Data is not null, so the Data property
        /// reads below see a live object. Editable mode adds the selector toggles and search boxes
        /// first; read-only mode adds the EesztId field instead.
        /// </summary>
        private void BuildFields(RenderTreeBuilder builder)
        {
            // The selector toggles, the search boxes and the divider after them exist only while
            // editing, because picking a doctor or organisation overwrites fields of Data.
            if (!ReadOnly)
            {
                builder.OpenComponent<MudItem>(39);
                builder.AddAttribute(40, "xs", 12);
                builder.AddAttribute(41, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudIconButton>(42);
                    itemBuilder.AddAttribute(43, "Icon", doctorSelectorIcon);
                    // Each click flips the flag and re-renders; the Variant below turns Filled
                    // while the doctor search box is open, so the button shows its state.
                    itemBuilder.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { showDoctorSelector = !showDoctorSelector; }));
                    itemBuilder.AddAttribute(45, "Variant", showDoctorSelector ? Variant.Filled : Variant.Outlined);
                    itemBuilder.AddAttribute(46, "Color", Color.Primary);
                    itemBuilder.AddAttribute(47, "Class", "mr-2");
                    itemBuilder.CloseComponent();

                    itemBuilder.OpenComponent<MudIconButton>(49);
                    itemBuilder.AddAttribute(50, "Icon", organizationSelectorIcon);
                    itemBuilder.AddAttribute(51, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { showOrganizationSelector = !showOrganizationSelector; }));
                    itemBuilder.AddAttribute(52, "Variant", showOrganizationSelector ? Variant.Filled : Variant.Outlined);
                    itemBuilder.AddAttribute(53, "Color", Color.Primary);
                    itemBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                // Hiding the box removes the autocomplete from the tree but keeps
                // eesztPublicDoctor, so reopening it shows the previous pick again.
                if (showDoctorSelector)
                {
                    builder.OpenComponent<MudItem>(54);
                    builder.AddAttribute(55, "xs", 12);
                    builder.AddAttribute(56, "sm", 6);
                    builder.AddAttribute(57, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<Autocomplete<EesztPublicDoctor, EesztPublicDoctor>>(58);
                        // Searches public doctors by Name with a Contains filter, capped at ten
                        // rows by SearchBase. For example, typing "Kov" matches any name
                        // containing that text.
                        itemBuilder.AddAttribute(59, "SearchFunc", new Func<string, Task<IEnumerable<EesztPublicDoctor>>>(args => SearchBase<EesztPublicDoctor>("Name", args, FilterType.Contains)));
                        itemBuilder.AddAttribute(60, "Clearable", true);
                        itemBuilder.AddAttribute(61, "ToStringFunc", new Func<EesztPublicDoctor, string>(x => x.Name));
                        itemBuilder.AddAttribute(62, "SelectedValue", eesztPublicDoctor);
                        // A pick, or a clear that passes null, goes to LoadDoctorData, which fills
                        // the doctor fields of Data.
                        itemBuilder.AddAttribute(63, "SelectedValueChanged", EventCallback.Factory.Create<EesztPublicDoctor>(this, LoadDoctorData));
                        itemBuilder.AddAttribute(64, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.DoctorBase));
                        itemBuilder.AddAttribute(65, "Variant", Variant.Outlined);
                        itemBuilder.AddAttribute(66, "Margin", Margin.Dense);
                        itemBuilder.AddAttribute(67, "Disabled", ReadOnly);
                        itemBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                if (showOrganizationSelector)
                {
                    builder.OpenComponent<MudItem>(68);
                    builder.AddAttribute(69, "xs", 12);
                    builder.AddAttribute(70, "sm", 6);
                    builder.AddAttribute(71, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<Autocomplete<EesztLicensedHealthCareOrganisation, EesztLicensedHealthCareOrganisation>>(72);
                        itemBuilder.AddAttribute(73, "Clearable", true);
                        // Organisation names are stored per language, so the filter targets the
                        // name in the current UI language with an exact Equal match. For example,
                        // when ChoseLanguage returns English the filter property is "Name.en".
                        itemBuilder.AddAttribute(74, "SearchFunc", new Func<string, Task<IEnumerable<EesztLicensedHealthCareOrganisation>>>(args =>
                            SearchBase<EesztLicensedHealthCareOrganisation>("Name." + localizationService.ChoseLanguage().TwoLetterISOLanguageName, args, FilterType.Equal)));
                        // Shows each organisation's Name passed through
                        // localizationService.GetString, the same localized text that
                        // LoadOrganizationData copies into OrganizationName.
                        itemBuilder.AddAttribute(75, "ToStringFunc", new Func<EesztLicensedHealthCareOrganisation, string>(x => localizationService.GetString(x.Name)));
                        itemBuilder.AddAttribute(76, "SelectedValue", eesztOrganization);
                        itemBuilder.AddAttribute(77, "SelectedValueChanged", EventCallback.Factory.Create<EesztLicensedHealthCareOrganisation>(this, LoadOrganizationData));
                        itemBuilder.AddAttribute(78, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationBase));
                        itemBuilder.AddAttribute(79, "Variant", Variant.Outlined);
                        itemBuilder.AddAttribute(80, "Margin", Margin.Dense);
                        itemBuilder.AddAttribute(81, "Disabled", ReadOnly);
                        itemBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                builder.OpenComponent<MudDivider>(82);
                builder.AddAttribute(83, "Class", "my-3");
                builder.CloseComponent();
            }

            // EesztId is only shown, never typed, and only in read-only mode. While editing, its
            // sole source is the stamp number lookup in LoadDoctorData.
            if (ReadOnly)
            {
                builder.OpenComponent<MudItem>(84);
                builder.AddAttribute(85, "xs", 12);
                builder.AddAttribute(86, "sm", 6);
                builder.AddAttribute(87, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudTextField<string>>(88);
                    itemBuilder.AddAttribute(89, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.EesztId));
                    itemBuilder.AddAttribute(90, "Required", !ReadOnly);
                    itemBuilder.AddAttribute(91, "RequiredError", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
                    itemBuilder.AddAttribute(92, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                    itemBuilder.AddAttribute(93, "Margin", Margin.Dense);
                    itemBuilder.AddAttribute(94, "Disabled", ReadOnly);
                    itemBuilder.AddAttribute(95, "Value", Data.EesztId);
                    itemBuilder.AddAttribute(96, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.EesztId = value; }));
                    itemBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudItem>(97);
            builder.AddAttribute(98, "xs", 12);
            builder.AddAttribute(99, "sm", 6);
            builder.AddAttribute(100, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(101);
                itemBuilder.AddAttribute(102, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.EesztUsername));
                itemBuilder.AddAttribute(103, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(104, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(105, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(106, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(107, "Value", Data.EesztUsername);
                itemBuilder.AddAttribute(108, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.EesztUsername = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(110);
            builder.AddAttribute(111, "xs", 12);
            builder.AddAttribute(112, "sm", 6);
            builder.AddAttribute(113, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                // Required only while editable, with the same localized must-be-filled message
                // used both for the empty case and as fixed error text.
                itemBuilder.OpenComponent<MudTextField<string>>(114);
                itemBuilder.AddAttribute(115, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.EnkkId));
                itemBuilder.AddAttribute(116, "Required", !ReadOnly);
                itemBuilder.AddAttribute(117, "RequiredError", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
                itemBuilder.AddAttribute(118, "ErrorText", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
                itemBuilder.AddAttribute(119, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(120, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(121, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(122, "Value", Data.EnkkId);
                itemBuilder.AddAttribute(123, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.EnkkId = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(125);
            builder.AddAttribute(126, "xs", 12);
            builder.AddAttribute(127, "sm", 6);
            builder.AddAttribute(128, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(129);
                itemBuilder.AddAttribute(130, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.StampNumber));
                itemBuilder.AddAttribute(131, "HelperText", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.StampNumberHelper));
                itemBuilder.AddAttribute(132, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(133, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(134, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(135, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(136, "Value", Data.StampNumber);
                itemBuilder.AddAttribute(137, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.StampNumber = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(139);
            builder.AddAttribute(140, "xs", 12);
            builder.AddAttribute(141, "sm", 6);
            builder.AddAttribute(142, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(143);
                itemBuilder.AddAttribute(144, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.FullName));
                itemBuilder.AddAttribute(145, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(146, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(147, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(148, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(149, "Value", Data.FullName);
                itemBuilder.AddAttribute(150, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.FullName = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudDivider>(152);
            builder.AddAttribute(153, "Class", "my-3");
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(155);
            builder.AddAttribute(156, "xs", 12);
            builder.AddAttribute(157, "sm", 6);
            builder.AddAttribute(158, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                // Unlike the two search boxes, this autocomplete picks from the in-memory Items
                // list loaded once by LoadBases, so typing does not query the base service.
                itemBuilder.OpenComponent<Autocomplete<EesztPrescriptionCategory, EesztPrescriptionCategory>>(159);
                itemBuilder.AddAttribute(160, "Class", "flex-1 d-fle");
                itemBuilder.AddAttribute(161, "Required", false);
                itemBuilder.AddAttribute(162, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.PrescriptionCategory));
                itemBuilder.AddAttribute(163, "SelectedValue", selectedPrescriptionCategory);
                itemBuilder.AddAttribute(164, "Clearable", true);
                itemBuilder.AddAttribute(165, "ToStringFunc", new Func<EesztPrescriptionCategory, string>(x => localizationService.GetString(x.Name)));
                // Every selection change, including a clear, goes through
                // RefreshPrescriptionCategory, which updates both the shown selection and Data.
                itemBuilder.AddAttribute(166, "SelectedValueChanged", EventCallback.Factory.Create<EesztPrescriptionCategory>(this, sp => { RefreshPrescriptionCategory(sp); }));
                itemBuilder.AddAttribute(167, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(168, "Items", (IEnumerable<EesztPrescriptionCategory>)prescriptionCategoryList);
                itemBuilder.AddAttribute(169, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(170, "Disabled", ReadOnly);
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudDivider>(172);
            builder.AddAttribute(173, "Class", "my-3");
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(175);
            builder.AddAttribute(176, "xs", 12);
            builder.AddAttribute(177, "sm", 6);
            builder.AddAttribute(178, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(179);
                itemBuilder.AddAttribute(180, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationName));
                itemBuilder.AddAttribute(181, "HelperText", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationNameHelper));
                itemBuilder.AddAttribute(182, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(183, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(184, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(185, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(186, "Value", Data.OrganizationName);
                itemBuilder.AddAttribute(187, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.OrganizationName = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(189);
            builder.AddAttribute(190, "xs", 12);
            builder.AddAttribute(191, "sm", 6);
            builder.AddAttribute(192, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(193);
                itemBuilder.AddAttribute(194, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationNnkId));
                itemBuilder.AddAttribute(195, "HelperText", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationNnkIdHelper));
                itemBuilder.AddAttribute(196, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(197, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(198, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(199, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(200, "Value", Data.OrganizationNnkId);
                itemBuilder.AddAttribute(201, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.OrganizationNnkId = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(203);
            builder.AddAttribute(204, "xs", 12);
            builder.AddAttribute(205, "sm", 6);
            builder.AddAttribute(206, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(207);
                itemBuilder.AddAttribute(208, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationNeakId));
                itemBuilder.AddAttribute(209, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(210, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(211, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(212, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(213, "Value", Data.OrganizationNeakId);
                itemBuilder.AddAttribute(214, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.OrganizationNeakId = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(216);
            builder.AddAttribute(217, "xs", 12);
            builder.AddAttribute(218, "sm", 6);
            builder.AddAttribute(219, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(220);
                itemBuilder.AddAttribute(221, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationUnitName));
                itemBuilder.AddAttribute(222, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(223, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(224, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(225, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(226, "Value", Data.OrganizationUnitName);
                itemBuilder.AddAttribute(227, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.OrganizationUnitName = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(229);
            builder.AddAttribute(230, "xs", 12);
            builder.AddAttribute(231, "sm", 6);
            builder.AddAttribute(232, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(233);
                itemBuilder.AddAttribute(234, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationUnitNnkId));
                itemBuilder.AddAttribute(235, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(236, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(237, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(238, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(239, "Value", Data.OrganizationUnitNnkId);
                itemBuilder.AddAttribute(240, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.OrganizationUnitNnkId = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(242);
            builder.AddAttribute(243, "xs", 12);
            builder.AddAttribute(244, "sm", 6);
            builder.AddAttribute(245, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(246);
                itemBuilder.AddAttribute(247, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationUnitNeakId));
                itemBuilder.AddAttribute(248, "HelperText", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.OrganizationUnitNeakIdHelper));
                itemBuilder.AddAttribute(249, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(250, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(251, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(252, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(253, "Value", Data.OrganizationUnitNeakId);
                itemBuilder.AddAttribute(254, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.OrganizationUnitNeakId = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(256);
            builder.AddAttribute(257, "xs", 12);
            builder.AddAttribute(258, "sm", 6);
            builder.AddAttribute(259, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(260);
                // The form runs the same doctor validator on this field; the For expression lets
                // it tell which property it is checking.
                itemBuilder.AddAttribute(261, "Validation", new Func<object, string, Task<IEnumerable<string>>>(prescriptionDoctorValidator.ValidateValue));
                itemBuilder.AddAttribute(262, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.Phone));
                itemBuilder.AddAttribute(263, "Placeholder", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PlaceholderPhoneNumber));
                itemBuilder.AddAttribute(264, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(265, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(266, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(267, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(268, "For", (Expression<Func<string>>)(() => Data.Phone));
                itemBuilder.AddAttribute(269, "Value", Data.Phone);
                itemBuilder.AddAttribute(270, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.Phone = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(272);
            builder.AddAttribute(273, "xs", 12);
            builder.AddAttribute(274, "sm", 6);
            builder.AddAttribute(275, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(276);
                itemBuilder.AddAttribute(277, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(278, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.DoctorsDetail.FullAddress));
                itemBuilder.AddAttribute(279, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                itemBuilder.AddAttribute(280, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(281, "Disabled", ReadOnly);
                itemBuilder.AddAttribute(282, "Value", Data.FullAddress);
                itemBuilder.AddAttribute(283, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Data.FullAddress = value; }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Makes the category autocomplete show the doctor's stored category by finding the list
        /// entry with the same Code. For example, a stored Code of "A" selects the loaded category
        /// whose Code is "A". If no entry matches, FirstOrDefault returns null and nothing shows as
        /// selected; if Data has no category, the previous selection stays.
        /// </summary>
        private void RefreshData()
        {
            if (Data != null && Data.PrescriptionCategory != null)
            {
                selectedPrescriptionCategory = prescriptionCategoryList
                    .FirstOrDefault(x => x.Code == Data.PrescriptionCategory.Code);
            }

            // Requests a render so the selection found above appears without waiting for the next
            // event.
            StateHasChanged();
        }

        /// <summary>
        /// Fetches all prescription categories sorted by Name into a new list that replaces the old
        /// one. Only this list feeds the category autocomplete.
        /// </summary>
        private async Task LoadBases()
        {
            QueryObject orderQo = new();
            orderQo.AddOrder(nameof(EesztPrescriptionCategory.Name));

            prescriptionCategoryList = await baseService
                .GetBase<EesztPrescriptionCategory>(orderQo);
        }

        /// <summary>
        /// Keeps the shown selection and Data in step. A category is copied into a new object
        /// holding its Code, its EntryId as Id and its localized name. A null from clearing the box
        /// clears the shown selection but leaves Data.PrescriptionCategory as it was.
        /// </summary>
        private void RefreshPrescriptionCategory(EesztPrescriptionCategory category)
        {
            if (Data == null) return;
            selectedPrescriptionCategory = category;
            if (category != null)
            {
                // The Name stored here is the text in the UI language at the moment of selection,
                // not the multilingual base value.
                Data.PrescriptionCategory = new()
                {
                    Code = category.Code,
                    Id = category.EntryId,
                    Name = localizationService.GetString(category.Name)
                };
            }
        }

        /// <summary>
        /// Creates an empty Doctor if none is set and hands it to the parent through DataChanged;
        /// the card body then renders the fields for it.
        /// </summary>
        private void AddDoctor()
        {
            Data ??= new Doctor();
            DataChanged.InvokeAsync(Data);
        }

        /// <summary>
        /// Drops the Doctor and reports null to the parent through DataChanged. The next render
        /// shows only the card header with the add button.
        /// </summary>
        private void RemoveDoctor()
        {
            if (Data != null)
            {
                Data = null;
            }
            DataChanged.InvokeAsync(Data);
        }

        /// <summary>
        /// Shared search for the autocomplete boxes. It filters filterPropertyName by the typed
        /// text using filterType, limits the result to ten rows and casts the untyped base result
        /// to T. An empty or null text adds no filter, so the box lists the first ten rows of the
        /// table.
        /// </summary>
        private async Task<IEnumerable<T>> SearchBase<T>(string filterPropertyName, string filterValue,
            FilterType filterType = FilterType.Equal)
        {
            QueryObject qo = new();
            if (!string.IsNullOrEmpty(filterValue))
            {
                qo.AddFilter(filterPropertyName, filterValue, filterType);
            }

            // Caps every search at ten rows, however short or broad the typed text is.
            qo.AddLimit(10);
            var result = await baseService.GetBase(typeof(T), qo);
            // The non-generic GetBase overload takes the type at run time, so its items are cast
            // back to T for the autocomplete.
            return result.Cast<T>();
        }

        /// <summary>
        /// Fills the doctor part of Data from a picked public doctor. It sets FullName and
        /// StampNumber, then looks up the matching EesztPuphaxDoctor by stamp number to fill
        /// EesztId. It always finishes by re-rendering and validating the form, so the new values
        /// are checked at once.
        /// </summary>
        private async Task LoadDoctorData(EesztPublicDoctor? doc)
        {
            eesztPublicDoctor = doc;
            // A clear only forgets the pick; the fields already copied into Data keep their
            // values.
            if (doc == null) return;
            Data ??= new();
            // Joins title and name with one space. For example, Title "Dr." and Name "Example"
            // give "Dr. Example".
            Data.FullName = doc.Title + " " + doc.Name;
            Data.StampNumber = doc.StampNumber;
            QueryObject qo = new();
            // The stamp number is the only link between the public doctor entry and the
            // EesztPuphaxDoctor table used here.
            qo.AddFilter(nameof(EesztPuphaxDoctor.StampNumber), doc.StampNumber);
            var result = await baseService.GetBase<EesztPuphaxDoctor>(qo);
            // EesztId is set only when exactly one row matches. With zero or several matches it
            // keeps its previous value, but the form is still re-rendered and validated.
            if (result.Count != 1)
            {
                StateHasChanged();
                Form?.Validate();
                return;
            }

            Data.EesztId = result.Single().EesztId;
            StateHasChanged();
            Form?.Validate();
        }

        /// <summary>
        /// Fills the organisation part of Data from a picked licensed organisation: the localized
        /// name, both NnkIds and the full address. It then looks up the NeakOrganization with the
        /// same OrganizationNnkId to add the Neak ids and the phone number, and ends by
        /// re-rendering and validating the form in every case except a clear.
        /// </summary>
        private async void LoadOrganizationData(EesztLicensedHealthCareOrganisation org)
        {
            eesztOrganization = org;
            // A clear only forgets the pick; the organisation fields already copied into Data keep
            // their values.
            if (org == null) return;
            Data ??= new();
            Data.OrganizationName = localizationService.GetString(org.Name);
            Data.OrganizationNnkId = org.OrganizationNnkId;
            Data.OrganizationUnitNnkId = org.OrganizationUnitNnkId;
            Data.FullAddress = org.OrganizationFullAddress;

            QueryObject qo = new();
            // Matches on the organisation's NnkId alone; OrganizationUnitNnkId is not part of this
            // filter.
            qo.AddFilter(nameof(NeakOrganization.OrganizationNnkId), org.OrganizationNnkId);
            var result = await baseService.GetBase<NeakOrganization>(qo);
            // The Neak ids and the phone are set only when exactly one NeakOrganization matches.
            // With zero or several matches they keep their previous values, but the form is still
            // re-rendered and validated.
            if (result.Count != 1)
            {
                StateHasChanged();
                Form?.Validate();
                return;
            }

            Data.OrganizationNeakId = result.Single().OrganizationNeakId;
            Data.OrganizationUnitNeakId = result.Single().OrganizationUnitNeakId;
            // Overwrites any phone typed earlier. The phone field carries its own validation,
            // which the Form?.Validate() call below runs on the new value.
            Data.Phone = result.Single().OrganizationPhone;
            StateHasChanged();
            Form?.Validate();
        }
    }
}
