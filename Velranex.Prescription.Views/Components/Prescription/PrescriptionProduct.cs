/*
 * Renders and edits one product line of a prescription as a Blazor component whose render tree is
 * built by hand from numbered frames. At start it loads the legal type and dosage type lists once.
 * On start and on every parameter set it re-resolves the device, ISO and legal type from the codes
 * in Data.Product through the Selected* setters, which write code, id and localized-name pairs
 * back into Data.Product. Each field's change goes through OnChanged, which applies the value to
 * Data, adjusts Data.Operation and raises DataChanged with the same instance. Device and ISO
 * pickers search baseService with two merged queries each, and device lookups keep only records
 * valid at PrescriptionTimestamp.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Validators;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using System.Linq.Expressions;

namespace Velranex.Prescription.Views.Components.Prescription
{
    public partial class PrescriptionProduct : ComponentBase
    {
        /// <summary>
        /// The product line being edited. Fields and setters here change Data.Product and
        /// Data.Operation directly on this instance, and DataChanged is raised with that same
        /// instance.
        /// </summary>
        [Parameter]
        public ProductBase<Models.Mdp.PrescriptionProduct> Data { get; set; } = null!;

        /// <summary>
        /// Raised by NotifyChanged after every field edit, carrying the changed Data. RefreshData
        /// also rewrites parts of Data.Product, but it does not raise this callback.
        /// </summary>
        [Parameter]
        public EventCallback<ProductBase<Models.Mdp.PrescriptionProduct>> DataChanged { get; set; }

        /// <summary>
        /// Reference instant for device validity. RefreshData and GetMedicalDevice keep only
        /// devices whose ValidFrom is at or before it and whose ValidTo is at or after it. ISO
        /// lookups do not use it.
        /// </summary>
        [Parameter]
        public DateTimeOffset PrescriptionTimestamp { get; set; }

        /// <summary>
        /// Puts the form in read-only mode. Text fields get ReadOnly, the pickers get Disabled,
        /// most Required flags turn off, and most For expressions are dropped.
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; }

        [Inject]
        private ILocalizationService localizationService { get; set; } = null!;

        [Inject]
        private IBaseService baseService { get; set; } = null!;

        [Inject]
        private Velranex.Core.Views.ViewLogic.PopupService popupService { get; set; } = null!;

        /// <summary>
        /// Filled once by LoadBases. They start as empty lists so that a render during the awaits
        /// in OnInitializedAsync binds non-null Items to the pickers.
        /// </summary>
        private List<EesztLegalType> legalTypeList = new List<EesztLegalType>();
        private List<EesztDosageType> dosageTypeList = new List<EesztDosageType>();

        /// <summary>
        /// Device and ISO keep backing fields because their choices come from searches, with no
        /// preloaded list to look them up in. The legal type and dosage type getters instead search
        /// their lists on every read.
        /// </summary>
        private EesztMedicalDevice? selectedMedicalDevice = null;
        private EesztIso? selectedIso = null;

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree once the form has rendered.
        /// </summary>
        private MudForm prescriptionProductForm = null!;
        /// <summary>
        /// Its ValidateValue method is the form's Validation callback, so the form checks Data
        /// through it.
        /// </summary>
        private PrescriptionProductValidator prescriptionProductValidator = null!;

        private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
        private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

        /// <summary>
        /// Bound two-way to PageLoad. It is true while OnInitializedAsync runs LoadBases and the
        /// first RefreshData.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Blazor calls OnParametersSetAsync only after this task completes, so on first load
        /// RefreshData runs here and then once more straight after.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            // Assigned before the first await. If an await below yields, Blazor renders once, and
            // BuildRenderTree then reads this field to build the form's Validation delegate.
            prescriptionProductValidator = new PrescriptionProductValidator(localizationService);

            // The order matters: RefreshData resolves the legal type against legalTypeList, which
            // stays empty until this call finishes.
            await LoadBases();
            await RefreshData();

            // Cleared only after the first RefreshData, so the render Blazor performs when this
            // task ends drops PageLoad's loading state.
            isLoading = false;
        }

        /// <summary>
        /// Runs after OnInitializedAsync on first load, and again each time the parent supplies
        /// parameters. A new Data or PrescriptionTimestamp is therefore re-resolved, at the cost of
        /// up to two baseService queries per run.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            await RefreshData();
        }

        /// <summary>
        /// Re-resolves the device, ISO and legal type from the codes stored in Data.Product and
        /// assigns them through the Selected* setters. Those setters rewrite Data.Product, so this
        /// method overwrites Ttt, Iso and PrescriptionTitle with the looked-up values. Amount.Unit
        /// keeps a unit already set and otherwise takes the device's.
        /// </summary>
        private async Task RefreshData()
        {
            // Orvosi eszköz
            if (Data.Product.Ttt is not null)
            {
                // When the lookup returns nothing, FirstOrDefault yields null and the setter
                // clears Ttt. So a device code with no match valid on
                // PrescriptionTimestamp is removed from the line.
                QueryObject? queryObject = new QueryObject();

                if (!string.IsNullOrEmpty(Data.Product.Ttt.Code))
                {
                    queryObject.AddFilter(nameof(EesztMedicalDevice.Ttt), Data.Product.Ttt.Code, FilterType.Equal);
                }

                // Both bounds are inclusive. A device valid from day 10 to day 20 therefore
                // matches a prescription timestamp on day 10 or on day 20, but not on day 21.
                queryObject.AddFilter(nameof(EesztMedicalDevice.ValidFrom), PrescriptionTimestamp, FilterType.LowerOrEqual);
                queryObject.AddFilter(nameof(EesztMedicalDevice.ValidTo), PrescriptionTimestamp, FilterType.GreaterOrEqual);
                queryObject.AddLimit(10);

                var baseData = await baseService.GetBase<EesztMedicalDevice>(queryObject);
                // The setter rewrites Amount.Unit, so a unit already set is restored afterwards and
                // a unit the user typed is kept.
                var currentUnit = Data.Product.Amount.Unit;
                SelectedMedicalDevice = baseData.FirstOrDefault();
                Data.Product.Amount.Unit = currentUnit ?? Data.Product.Amount.Unit;
            }


            // Gyógyszer azonosító
            if (Data.Product.Iso is not null)
            {
                // Unlike the device lookup, this query has no date filter. The setter rewrites
                // Data.Product.Iso from the found entry's code, id and localized name, or clears
                // it when nothing is returned.
                QueryObject? queryObject = new QueryObject();

                if (!string.IsNullOrEmpty(Data.Product.Iso.Code))
                {
                    queryObject.AddFilter(nameof(EesztIso.Code), Data.Product.Iso.Code, FilterType.Equal);
                }

                queryObject.AddLimit(10);

                var baseData = await baseService.GetBase<EesztIso>(queryObject);
                // Clearing through the setter also resets selectedIso, so the picker shows no
                // value when a refresh finds no match.
                SelectedIso = baseData.FirstOrDefault();
            }

            // Rendelvény jellege
            if (Data.Product.PrescriptionTitle is not null && legalTypeList is not null)
            {
                // Resolved from the preloaded list rather than by a query. A title code that is
                // not in the list clears PrescriptionTitle through the setter, and a match
                // re-localizes the stored Name.
                SelectedLegalType = legalTypeList.FirstOrDefault(t => t.Code == Data.Product.PrescriptionTitle.Code);
            }
        }

        /// <summary>
        /// A single QueryObject, ordered by Name ascending and carrying no filter, is reused for
        /// both lists, so each list arrives complete and in name order.
        /// </summary>
        private async Task LoadBases()
        {
            var query = new QueryObject();
            query.AddOrder(nameof(EesztLegalType.Name), OrderDirection.Asc);

            // Rendelvény jellege
            legalTypeList = await baseService.GetBase<EesztLegalType>(query);

            // Adagolási mód
            dosageTypeList = await baseService.GetBase<EesztDosageType>(query);
        }

        /// <summary>
        /// The getter reads the current title code on every call, so it follows changes to
        /// Data.Product made by RefreshData. A null title, or a code missing from the list, yields
        /// null.
        /// </summary>
        private EesztLegalType? SelectedLegalType
        {
            get
            {
                if (Data.Product.PrescriptionTitle is null || legalTypeList is null)
                    return null;

                return legalTypeList.FirstOrDefault(x => x.Code == Data.Product.PrescriptionTitle.Code);
            }
            set
            {
                if (value is null)
                {
                    Data.Product.PrescriptionTitle = null;
                    return;
                }

                // Name is stored as already-localized text, so the pair keeps the language that
                // was active when it was set, until RefreshData sets it again.
                Data.Product.PrescriptionTitle = new CodeNamePair
                {
                    Code = value.Code,
                    Id = value.EntryId,
                    Name = localizationService.GetString(value.Name)
                };
            }
        }

        /// <summary>
        /// Works like SelectedLegalType, but the code sits under Data.Product.Usage, which may be
        /// null. A missing Usage or Type reads as no selection.
        /// </summary>
        private EesztDosageType? SelectedDosageType
        {
            get
            {
                if (Data.Product.Usage?.Type is null || dosageTypeList is null)
                    return null;

                return dosageTypeList.FirstOrDefault(x => x.Code == Data.Product.Usage.Type.Code);
            }
            set
            {
                // Usage is created even when the value is null, so clearing the dosage type leaves
                // an empty Usage with a null Type rather than a null Usage.
                if (Data.Product.Usage is null)
                    Data.Product.Usage = new Models.Mdp.ProductUsage();

                if (value is null)
                {
                    Data.Product.Usage.Type = null;
                    return;
                }

                Data.Product.Usage.Type = new CodeNamePair
                {
                    Code = value.Code,
                    Id = value.EntryId,
                    Name = localizationService.GetString(value.Name)
                };
            }
        }

        /// <summary>
        /// The setter keeps the backing field and Data.Product in step. A device writes Ttt as a
        /// pair built from its Ttt, EntryId and localized name, and copies PackagingName into
        /// Amount.Unit; null clears Ttt and the unit. Both branches need Data.Product.Amount to be
        /// non-null.
        /// </summary>
        private EesztMedicalDevice? SelectedMedicalDevice
        {
            get
            {
                return selectedMedicalDevice;
            }
            set
            {
                selectedMedicalDevice = value;
                if (value is null)
                {
                    Data.Product.Ttt = null;
                    Data.Product.Amount.Unit = null;
                    return;
                }

                // Example: a device with Ttt code T1 and PackagingName "box" leaves Ttt.Code as T1
                // and Amount.Unit as "box", replacing whatever unit was there before.
                Data.Product.Ttt = new CodeNamePair
                {
                    Code = value.Ttt,
                    Id = value.EntryId,
                    Name = localizationService.GetString(value.Name)
                };

                Data.Product.Amount.Unit = value.PackagingName;
            }
        }

        /// <summary>
        /// Same pattern as the device setter but without the unit. A value writes Iso from the
        /// entry's Code, EntryId and localized name, and null clears Iso.
        /// </summary>
        private EesztIso? SelectedIso
        {
            get
            {
                return selectedIso;
            }
            set
            {
                selectedIso = value;
                if (value is null)
                {
                    Data.Product.Iso = null;
                    return;
                }

                Data.Product.Iso = new CodeNamePair
                {
                    Code = value.Code,
                    Id = value.EntryId,
                    Name = localizationService.GetString(value.Name)
                };
            }
        }

        /// <summary>
        /// Search callback for the device picker, built from two queries. Each query is ordered by
        /// EntryId, capped at 10 rows and limited to devices valid at PrescriptionTimestamp. One
        /// matches the text against the name in the current language, the other against the Ttt
        /// code. Name hits come first, and DistinctBy keeps the first occurrence of each EntryId,
        /// so at most 20 items come back. Example: name hits with ids 4 and 7 plus code hits with
        /// ids 7 and 9 give 4, 7, 9.
        /// </summary>
        private async Task<IEnumerable<EesztMedicalDevice>> GetMedicalDevice(string value)
        {
            QueryObject filteredByName = new QueryObject();
            if (!string.IsNullOrEmpty(value))
            {
                // The filter path is Name followed by the two-letter language code, such as
                // Name.en under an English culture, so the name match looks only at the current
                // language's name.
                filteredByName.AddFilter($"{nameof(EesztMedicalDevice.Name)}.{localizationService.ChoseLanguage().TwoLetterISOLanguageName}", value, FilterType.Equal);
            }
            filteredByName.AddFilter($"{nameof(EesztMedicalDevice.ValidFrom)}", PrescriptionTimestamp, FilterType.LowerOrEqual);
            filteredByName.AddFilter($"{nameof(EesztMedicalDevice.ValidTo)}", PrescriptionTimestamp, FilterType.GreaterOrEqual);
            filteredByName.AddOrder(nameof(EesztMedicalDevice.EntryId), OrderDirection.Asc);
            filteredByName.AddLimit(10);
            var filteredByNameResult = await baseService.GetBase<EesztMedicalDevice>(filteredByName);

            // With an empty search text, both queries carry only the date filters, the order and
            // the limit. They then ask for the same rows, and DistinctBy folds the duplicates.
            QueryObject filteredByTtt = new QueryObject();
            if (!string.IsNullOrEmpty(value))
            {
                // The code uses a Like filter and the name an Equal filter, and the two result
                // sets are merged below.
                filteredByTtt.AddFilter($"{nameof(EesztMedicalDevice.Ttt)}", value, FilterType.Like);
            }
            filteredByTtt.AddFilter($"{nameof(EesztMedicalDevice.ValidFrom)}", PrescriptionTimestamp, FilterType.LowerOrEqual);
            filteredByTtt.AddFilter($"{nameof(EesztMedicalDevice.ValidTo)}", PrescriptionTimestamp, FilterType.GreaterOrEqual);
            filteredByTtt.AddOrder(nameof(EesztMedicalDevice.EntryId), OrderDirection.Asc);
            filteredByTtt.AddLimit(10);
            var filteredByTttResult = await baseService.GetBase<EesztMedicalDevice>(filteredByTtt);

            return filteredByNameResult.Concat(filteredByTttResult).DistinctBy(x => x.EntryId);
        }
        /// <summary>
        /// Same two-query merge as GetMedicalDevice, for the ISO picker, but without date filters:
        /// every ISO entry is a candidate whatever the PrescriptionTimestamp.
        /// </summary>
        private async Task<IEnumerable<EesztIso>> GetIso(string value)
        {
            QueryObject filteredName = new QueryObject();
            if (!string.IsNullOrEmpty(value))
            {
                // Same language-specific name path as in the device search.
                filteredName.AddFilter($"{nameof(EesztIso.Name)}.{localizationService.ChoseLanguage().TwoLetterISOLanguageName}", value, FilterType.Equal);
            }
            filteredName.AddOrder(nameof(EesztIso.EntryId), OrderDirection.Asc);
            filteredName.AddLimit(10);
            var filteredNameResult = await baseService.GetBase<EesztIso>(filteredName);

            QueryObject filteredCode = new QueryObject();
            if (!string.IsNullOrEmpty(value))
            {
                filteredCode.AddFilter($"{nameof(EesztIso.Code)}", value, FilterType.Like);
            }
            filteredCode.AddOrder(nameof(EesztIso.EntryId), OrderDirection.Asc);
            filteredCode.AddLimit(10);
            var filteredCodeResult = await baseService.GetBase<EesztIso>(filteredCode);

            return filteredNameResult.Concat(filteredCodeResult).DistinctBy(x => x.EntryId);
        }

        /// <summary>
        /// True in read-only mode and for a line marked Delete. The legal type and device pickers
        /// follow it, while the other fields follow ReadOnly alone.
        /// </summary>
        private bool IsLocked => ReadOnly || Data.Operation == ProductOperation.Delete;

        /// <summary>
        /// Filled marks fields that follow ReadOnly; Outlined marks fields that can be edited.
        /// </summary>
        private Variant FieldVariant => ReadOnly ? Variant.Filled : Variant.Outlined;

        /// <summary>
        /// Same choice of look, driven by IsLocked, so the legal type and device pickers also turn
        /// filled when the line is marked Delete.
        /// </summary>
        private Variant LockedFieldVariant => IsLocked ? Variant.Filled : Variant.Outlined;

        /// <summary>
        /// Resolves a label from the prescription language model by a member expression. CoreText
        /// does the same for the core model.
        /// </summary>
        private string PrescriptionText(Expression<Func<PrescriptionLanguageModel, string>> expression)
            => localizationService.GetString(expression);

        private string CoreText(Expression<Func<CoreLanguageModel, string>> expression)
            => localizationService.GetString(expression);

        /// <summary>
        /// Any edit on a stored line marks it Modify. A New line stays New so that it is still sent
        /// as an insert, and a line marked for deletion stays Delete.
        /// </summary>
        private async Task NotifyChanged()
        {
            // Example: a New line stays New after an amount is typed, a Delete line stays Delete,
            // and any other value becomes Modify.
            Data.Operation = Data.Operation is ProductOperation.New or ProductOperation.Delete ? Data.Operation : ProductOperation.Modify;
            // The parent receives the Data instance already changed in place, together with the
            // updated Operation.
            await DataChanged.InvokeAsync(Data);
        }

        /// <summary>
        /// Wraps a field setter as an EventCallback bound to this component. The value is applied
        /// to Data first, then NotifyChanged sets Operation and raises DataChanged. Because the
        /// receiver is this component, Blazor re-renders it after the callback, which is how the
        /// reason field and the usage fields appear or hide after a choice.
        /// </summary>
        private EventCallback<T> OnChanged<T>(Action<T> apply)
            => EventCallback.Factory.Create<T>(this, async (T value) =>
            {
                apply(value);
                await NotifyChanged();
            });

        /// <summary>
        /// Sequence numbers are hard-coded and must stay unique and stable within each builder,
        /// because the renderer diffs frames by them. The helpers below reserve fixed ranges, so
        /// any new attribute needs an unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageLoad>(0);
            builder.AddAttribute(1, "IsLoading", isLoading);
            // Writes back into isLoading, so PageLoad can also change the flag.
            builder.AddAttribute(2, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
            builder.CloseComponent();

            builder.OpenComponent<MudForm>(4);
            // Form-level validation goes through the validator's ValidateValue, with Data as the
            // Model. A ValidationDelay of 0 asks for no delay before validating.
            builder.AddAttribute(5, "Validation", (Func<object, string, Task<IEnumerable<string>>>)prescriptionProductValidator.ValidateValue);
            builder.AddAttribute(6, "ValidationDelay", 0);
            builder.AddAttribute(7, "Model", Data);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildFormContent);
            // 410 lies above every number used in the form content, so this capture cannot collide
            // with a field frame.
            builder.AddComponentReferenceCapture(410, form => prescriptionProductForm = (MudForm)form);
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(9);
            builder.AddAttribute(10, "Class", "mt-3");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildGridContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// At most one alert shows, since Operation holds a single value. The alerts at 12, 19 and
        /// 26 take seven numbers each, and the grid items from 33 onward use the remaining ranges
        /// in display order.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            if (Data.Operation == ProductOperation.Delete)
                AddAlertItem(builder, 12, Severity.Error, PrescriptionText(x => x.General.ProductDelete));

            if (Data.Operation == ProductOperation.Modify)
                AddAlertItem(builder, 19, Severity.Warning, PrescriptionText(x => x.General.ProductEditDelete));

            if (Data.Operation == ProductOperation.New)
                AddAlertItem(builder, 26, Severity.Info, PrescriptionText(x => x.General.ProductNewDelete));

            // Each grid item wraps one Build method. The numbers leave gaps so that each field's
            // own frames fit between its neighbors, for example 37 to 49 for the legal type.
            AddGridItem(builder, 33, BuildLegalTypeField);
            AddGridItem(builder, 51, BuildMedicalDeviceField);
            AddGridItem(builder, 68, BuildIsoField);
            AddGridItem(builder, 85, BuildLifespanField);
            AddGridItem(builder, 100, BuildSizeField);
            AddGridItem(builder, 112, BuildCustomMadeField);
            AddGridItem(builder, 136, BuildAmountPanel);
            AddGridItem(builder, 183, BuildUsagePanel);
            AddGridItem(builder, 247, BuildSubstitutablePanel);
            AddGridItem(builder, 300, BuildApplicationPanel);
            AddGridItem(builder, 330, BuildDoctorInstructionsPanel);
            AddGridItem(builder, 362, BuildSerialNumberField);
            AddGridItem(builder, 375, BuildRentalDurationField);
            AddGridItem(builder, 391, BuildFaultDescriptionField);
            AddGridItem(builder, 405, spacerBuilder =>
            {
                spacerBuilder.OpenComponent<MudSpacer>(409);
                spacerBuilder.CloseComponent();
            });
        }

        /// <summary>
        /// Uses the numbers sequence through sequence+3. With xs 12 and sm 6, the cell is full
        /// width on extra-small screens and half width from the sm breakpoint up, so fields pair up
        /// two per row. Example: the item at 33 spans 33 to 36, and the legal type field starts at
        /// 37.
        /// </summary>
        private static void AddGridItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "sm", 6);
            builder.AddAttribute(sequence + 3, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses the numbers sequence through sequence+6, with only xs 12 set, so an alert spans the
        /// whole row at every width. Example: the Delete alert at 12 spans 12 to 18, and the Modify
        /// alert starts at 19.
        /// </summary>
        private static void AddAlertItem(RenderTreeBuilder builder, int sequence, Severity severity, string message)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudAlert>(sequence + 3);
                itemBuilder.AddAttribute(sequence + 4, "Severity", severity);
                itemBuilder.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(alertBuilder => alertBuilder.AddContent(sequence + 6, message)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses the numbers sequence through sequence+2 for a plain text title.
        /// </summary>
        private static void AddPanelTitle(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudText>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(sequence + 2, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds an option bound to a nullable bool. The yes/no selects use true and false, and
        /// clearing a clearable select leaves null, a third state distinct from false.
        /// </summary>
        private static void AddSelectItem(RenderTreeBuilder builder, int sequence, bool? value, string text)
        {
            builder.OpenComponent<MudSelectItem<bool?>>(sequence);
            builder.AddAttribute(sequence + 1, "Value", value);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(sequence + 3, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Options come from the preloaded legalTypeList and are shown by localized name. The field
        /// is required unless ReadOnly and disabled while IsLocked. A pick reaches
        /// PrescriptionTitle through the SelectedLegalType setter.
        /// </summary>
        private void BuildLegalTypeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Autocomplete<EesztLegalType, EesztLegalType>>(37);
            builder.AddAttribute(38, "Class", "flex-1 d-fle");
            builder.AddAttribute(39, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.LegalType));
            builder.AddAttribute(40, "SelectedValue", SelectedLegalType);
            builder.AddAttribute(41, "SelectedValueChanged", OnChanged<EesztLegalType>(x => SelectedLegalType = x));
            builder.AddAttribute(42, "Clearable", true);
            builder.AddAttribute(43, "ToStringFunc", (Func<EesztLegalType, string>)(x => localizationService.GetString(x.Name)));
            builder.AddAttribute(44, "Items", (IEnumerable<EesztLegalType>)legalTypeList);
            builder.AddAttribute(45, "Variant", LockedFieldVariant);
            builder.AddAttribute(46, "Margin", Margin.Dense);
            builder.AddAttribute(47, "Required", !ReadOnly);
            builder.AddAttribute(48, "ErrorText", CoreText(x => x.General.MustBeFilled));
            builder.AddAttribute(49, "Disabled", IsLocked);
            builder.CloseComponent();
        }

        /// <summary>
        /// Queries run through GetMedicalDevice, and each item shows as the Ttt code, a dash and
        /// the localized name. Selecting writes Ttt and overwrites Amount.Unit with the device's
        /// PackagingName; clearing empties both.
        /// </summary>
        private void BuildMedicalDeviceField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Autocomplete<EesztMedicalDevice, EesztMedicalDevice>>(55);
            builder.AddAttribute(56, "Class", "flex-1 d-fle");
            builder.AddAttribute(57, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.SelectedMedicalDevice));
            builder.AddAttribute(58, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.RequiredTttOrIso));
            builder.AddAttribute(59, "SelectedValue", SelectedMedicalDevice);
            builder.AddAttribute(60, "SelectedValueChanged", OnChanged<EesztMedicalDevice>(x => SelectedMedicalDevice = x));
            builder.AddAttribute(61, "Clearable", true);
            builder.AddAttribute(62, "ToStringFunc", (Func<EesztMedicalDevice, string>)(x => x.Ttt + " - " + localizationService.GetString(x.Name)));
            builder.AddAttribute(63, "SearchFunc", (Func<string, Task<IEnumerable<EesztMedicalDevice>>>)GetMedicalDevice);
            builder.AddAttribute(64, "Variant", LockedFieldVariant);
            builder.AddAttribute(65, "Margin", Margin.Dense);
            builder.AddAttribute(66, "Disabled", IsLocked);
            builder.CloseComponent();
        }

        /// <summary>
        /// Same shape as the device picker, but it follows ReadOnly instead of IsLocked and changes
        /// only Data.Product.Iso.
        /// </summary>
        private void BuildIsoField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Autocomplete<EesztIso, EesztIso>>(72);
            builder.AddAttribute(73, "Class", "flex-1 d-fle");
            builder.AddAttribute(74, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.SelectedIso));
            builder.AddAttribute(75, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.RequiredTttOrIso));
            builder.AddAttribute(76, "SelectedValue", SelectedIso);
            builder.AddAttribute(77, "SelectedValueChanged", OnChanged<EesztIso>(x => SelectedIso = x));
            builder.AddAttribute(78, "Clearable", true);
            builder.AddAttribute(79, "ToStringFunc", (Func<EesztIso, string>)(x => x.Code + " - " + localizationService.GetString(x.Name)));
            builder.AddAttribute(80, "SearchFunc", (Func<string, Task<IEnumerable<EesztIso>>>)GetIso);
            builder.AddAttribute(81, "Variant", FieldVariant);
            builder.AddAttribute(82, "Margin", Margin.Dense);
            builder.AddAttribute(83, "Disabled", ReadOnly);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lifespan is required while the form is editable. For ties the field to
        /// Data.Product.Lifespan so the form can validate it, and For is null when ReadOnly.
        /// </summary>
        private void BuildLifespanField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(89);
            builder.AddAttribute(90, "ValueChanged", OnChanged<string>(x => Data.Product.Lifespan = x));
            builder.AddAttribute(91, "Value", Data.Product.Lifespan);
            builder.AddAttribute(92, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.Lifespan));
            builder.AddAttribute(93, "Required", !ReadOnly);
            builder.AddAttribute(94, "Variant", FieldVariant);
            builder.AddAttribute(95, "Margin", Margin.Dense);
            builder.AddAttribute(96, "For", !ReadOnly ? (Expression<Func<string>>)(() => Data.Product.Lifespan) : null);
            builder.AddAttribute(97, "ReadOnly", ReadOnly);
            builder.AddAttribute(98, "RequiredError", CoreText(x => x.General.RequiredField));
            builder.CloseComponent();
        }

        /// <summary>
        /// Optional free text for the size, passed through the shared converter like the other
        /// optional strings.
        /// </summary>
        private void BuildSizeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(104);
            builder.AddAttribute(105, "ValueChanged", OnChanged<string>(x => Data.Product.Size = x));
            builder.AddAttribute(106, "Value", Data.Product.Size);
            builder.AddAttribute(107, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.Size));
            builder.AddAttribute(108, "Converter", InputConverters.StringToStingNullableConverter);
            builder.AddAttribute(109, "Variant", FieldVariant);
            builder.AddAttribute(110, "Margin", Margin.Dense);
            builder.AddAttribute(111, "ReadOnly", ReadOnly);
            builder.CloseComponent();
        }

        /// <summary>
        /// Custom-made as a three-state yes/no select, with its options built by AddSelectItem at
        /// 126 and 131.
        /// </summary>
        private void BuildCustomMadeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudSelect<bool?>>(116);
            builder.AddAttribute(117, "Dense", true);
            builder.AddAttribute(118, "ValueChanged", OnChanged<bool?>(x => Data.Product.CustomMade = x));
            builder.AddAttribute(119, "Value", Data.Product.CustomMade);
            builder.AddAttribute(120, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.CustomMade));
            builder.AddAttribute(121, "Clearable", true);
            builder.AddAttribute(122, "Margin", Margin.Dense);
            builder.AddAttribute(123, "Variant", FieldVariant);
            builder.AddAttribute(124, "ReadOnly", ReadOnly);
            builder.AddAttribute(125, "ChildContent", (RenderFragment)(selectBuilder =>
            {
                AddSelectItem(selectBuilder, 126, true, PrescriptionText(x => x.General.Yes));
                AddSelectItem(selectBuilder, 131, false, PrescriptionText(x => x.General.No));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The amount panel starts expanded. It holds the required amount and unit, and an optional
        /// justification.
        /// </summary>
        private void BuildAmountPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudExpansionPanel>(140);
            builder.AddAttribute(141, "Expanded", true);
            builder.AddAttribute(142, "TitleContent", (RenderFragment)(titleBuilder =>
                AddPanelTitle(titleBuilder, 143, PrescriptionText(x => x.General.Amount))));
            builder.AddAttribute(146, "ChildContent", (RenderFragment)(panelBuilder =>
            {
                panelBuilder.OpenComponent<MudNumericField<double?>>(147);
                panelBuilder.AddAttribute(148, "Min", (double?)1);
                // Min 1 sets the lowest value the field accepts. The value stays nullable, so an
                // empty field reaches Data as null and fails the Required check.
                panelBuilder.AddAttribute(149, "ValueChanged", OnChanged<double?>(x => Data.Product.Amount.Amount = x));
                panelBuilder.AddAttribute(150, "Value", Data.Product.Amount.Amount);
                panelBuilder.AddAttribute(151, "Label", PrescriptionText(x => x.General.Amount));
                panelBuilder.AddAttribute(152, "Required", !ReadOnly);
                panelBuilder.AddAttribute(153, "Variant", FieldVariant);
                panelBuilder.AddAttribute(154, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(155, "Class", "mt-3");
                // As with lifespan, For is dropped in ReadOnly mode.
                panelBuilder.AddAttribute(156, "For", !ReadOnly ? (Expression<Func<double?>>)(() => Data.Product.Amount.Amount) : null);
                panelBuilder.AddAttribute(157, "RequiredError", CoreText(x => x.General.RequiredField));
                panelBuilder.AddAttribute(158, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();

                panelBuilder.OpenComponent<MudTextField<string>>(160);
                panelBuilder.AddAttribute(161, "ValueChanged", OnChanged<string>(x => Data.Product.Amount.Unit = x));
                // This value is overwritten whenever a device is selected or cleared,
                // because it mirrors the device's PackagingName.
                panelBuilder.AddAttribute(162, "Value", Data.Product.Amount.Unit);
                panelBuilder.AddAttribute(163, "Label", PrescriptionText(x => x.General.Unit));
                panelBuilder.AddAttribute(164, "Required", !ReadOnly);
                panelBuilder.AddAttribute(165, "Variant", FieldVariant);
                panelBuilder.AddAttribute(166, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(167, "Class", "mt-3");
                panelBuilder.AddAttribute(168, "For", !ReadOnly ? (Expression<Func<string>>)(() => Data.Product.Amount.Unit) : null);
                panelBuilder.AddAttribute(169, "RequiredError", CoreText(x => x.General.RequiredField));
                panelBuilder.AddAttribute(170, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();

                panelBuilder.OpenComponent<MudTextField<string>>(172);
                panelBuilder.AddAttribute(173, "ValueChanged", OnChanged<string>(x => Data.Product.Amount.Justification = x));
                panelBuilder.AddAttribute(174, "Value", Data.Product.Amount.Justification);
                panelBuilder.AddAttribute(175, "Label", PrescriptionText(x => x.General.Justification));
                panelBuilder.AddAttribute(176, "Placeholder", PrescriptionText(x => x.General.JustificationHelper));
                panelBuilder.AddAttribute(177, "Converter", InputConverters.StringToStingNullableConverter);
                panelBuilder.AddAttribute(178, "Variant", FieldVariant);
                panelBuilder.AddAttribute(179, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(180, "Class", "mt-3");
                panelBuilder.AddAttribute(181, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Opens expanded when a dosage type is set, with dosage types offered from dosageTypeList.
        /// The fields below depend on the chosen type's EntryId: 3 shows one multi-line description
        /// field, and any other id shows frequency, amount and unit.
        /// </summary>
        private void BuildUsagePanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudExpansionPanel>(187);
            builder.AddAttribute(188, "Expanded", SelectedDosageType is not null && Data.Product.Usage is not null);
            builder.AddAttribute(189, "TitleContent", (RenderFragment)(titleBuilder =>
                AddPanelTitle(titleBuilder, 190, PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.DosageType))));
            builder.AddAttribute(193, "ChildContent", (RenderFragment)(panelBuilder =>
            {
                panelBuilder.OpenComponent<Autocomplete<EesztDosageType, EesztDosageType>>(194);
                panelBuilder.AddAttribute(195, "Class", "flex-1 d-fle mt-3");
                panelBuilder.AddAttribute(196, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.SelectedDosageType));
                panelBuilder.AddAttribute(197, "SelectedValue", SelectedDosageType);
                panelBuilder.AddAttribute(198, "SelectedValueChanged", OnChanged<EesztDosageType>(x => SelectedDosageType = x));
                panelBuilder.AddAttribute(199, "Clearable", true);
                panelBuilder.AddAttribute(200, "ToStringFunc", (Func<EesztDosageType, string>)(x => localizationService.GetString(x.Name)));
                panelBuilder.AddAttribute(201, "Items", (IEnumerable<EesztDosageType>)dosageTypeList);
                panelBuilder.AddAttribute(202, "Variant", FieldVariant);
                panelBuilder.AddAttribute(203, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(204, "Disabled", ReadOnly);
                panelBuilder.CloseComponent();

                // A non-null SelectedDosageType already implies a non-null Usage, because its
                // getter returns null when Usage is missing. Switching between the two branches
                // does not clear the hidden fields, so their values stay in Usage.
                if (SelectedDosageType is not null && Data.Product.Usage is not null && SelectedDosageType?.EntryId != 3)
                {
                    panelBuilder.OpenComponent<MudTextField<string>>(205);
                    // These fields write straight into Usage, which the SelectedDosageType setter
                    // created when a type was picked.
                    panelBuilder.AddAttribute(206, "ValueChanged", OnChanged<string>(x => Data.Product.Usage.Frequency = x));
                    panelBuilder.AddAttribute(207, "Value", Data.Product.Usage.Frequency);
                    panelBuilder.AddAttribute(208, "Converter", InputConverters.StringToStingNullableConverter);
                    panelBuilder.AddAttribute(209, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.UsageFrequency));
                    panelBuilder.AddAttribute(210, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.UsageFrequencyHelper));
                    panelBuilder.AddAttribute(211, "Variant", FieldVariant);
                    panelBuilder.AddAttribute(212, "Margin", Margin.Dense);
                    panelBuilder.AddAttribute(213, "Class", "mt-3");
                    panelBuilder.AddAttribute(214, "ReadOnly", ReadOnly);
                    panelBuilder.CloseComponent();

                    panelBuilder.OpenComponent<MudTextField<string>>(215);
                    panelBuilder.AddAttribute(216, "ValueChanged", OnChanged<string>(x => Data.Product.Usage.Amount = x));
                    panelBuilder.AddAttribute(217, "Value", Data.Product.Usage.Amount);
                    panelBuilder.AddAttribute(218, "Converter", InputConverters.StringToStingNullableConverter);
                    panelBuilder.AddAttribute(219, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.UsageAmount));
                    panelBuilder.AddAttribute(220, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.EesztRequired));
                    panelBuilder.AddAttribute(221, "Variant", FieldVariant);
                    panelBuilder.AddAttribute(222, "Margin", Margin.Dense);
                    panelBuilder.AddAttribute(223, "Class", "mt-3");
                    panelBuilder.AddAttribute(224, "ReadOnly", ReadOnly);
                    panelBuilder.CloseComponent();

                    panelBuilder.OpenComponent<MudTextField<string>>(225);
                    panelBuilder.AddAttribute(226, "ValueChanged", OnChanged<string>(x => Data.Product.Usage.Unit = x));
                    panelBuilder.AddAttribute(227, "Value", Data.Product.Usage.Unit);
                    panelBuilder.AddAttribute(228, "Converter", InputConverters.StringToStingNullableConverter);
                    panelBuilder.AddAttribute(229, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.UsageUnit));
                    panelBuilder.AddAttribute(230, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.EesztRequired));
                    panelBuilder.AddAttribute(231, "Variant", FieldVariant);
                    panelBuilder.AddAttribute(232, "Margin", Margin.Dense);
                    panelBuilder.AddAttribute(233, "Class", "mt-3");
                    panelBuilder.AddAttribute(234, "ReadOnly", ReadOnly);
                    panelBuilder.CloseComponent();
                }

                // Example: a type with EntryId 3 hides frequency, amount and unit and shows this
                // description field instead.
                if (SelectedDosageType is not null && Data.Product.Usage is not null && SelectedDosageType?.EntryId == 3)
                {
                    panelBuilder.OpenComponent<MudTextField<string>>(235);
                    panelBuilder.AddAttribute(236, "ValueChanged", OnChanged<string>(x => Data.Product.Usage.UsageDescription = x));
                    panelBuilder.AddAttribute(237, "Value", Data.Product.Usage.UsageDescription);
                    panelBuilder.AddAttribute(238, "Converter", InputConverters.StringToStingNullableConverter);
                    panelBuilder.AddAttribute(239, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.UsageDescription));
                    panelBuilder.AddAttribute(240, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.EesztRequired));
                    panelBuilder.AddAttribute(241, "Variant", FieldVariant);
                    panelBuilder.AddAttribute(242, "Margin", Margin.Dense);
                    panelBuilder.AddAttribute(243, "Lines", 5);
                    panelBuilder.AddAttribute(244, "Class", "mt-3");
                    panelBuilder.AddAttribute(245, "ReadOnly", ReadOnly);
                    panelBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The substitutability panel, like the other Build…Panel methods: its title and the
        /// select with the reason field. It starts open when a reason is due.
        /// </summary>
        private void BuildSubstitutablePanel(RenderTreeBuilder builder)
        {
            // Starts expanded only when Substitutable is exactly false; null and true start
            // collapsed. The title and content frames come from the two methods below, numbered
            // 254 to 261 and 263 to 298.
            builder.OpenComponent<MudExpansionPanel>(251);
            builder.AddAttribute(252, "Expanded", Data.Product.Substitutable == false);
            builder.AddAttribute(253, "TitleContent", (RenderFragment)BuildSubstitutableTitle);
            builder.AddAttribute(262, "ChildContent", (RenderFragment)BuildSubstitutableContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Two lines of text: the panel title, then a subtitle1 line with the RequiredFields
        /// message.
        /// </summary>
        private void BuildSubstitutableTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(254);
            builder.AddAttribute(255, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(256, PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.SubstitutableTitle))));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(258);
            builder.AddAttribute(259, "Typo", Typo.subtitle1);
            builder.AddAttribute(260, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(261, PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.RequiredFields))));
            builder.CloseComponent();
        }

        private void BuildSubstitutableContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudSelect<bool?>>(263);
            builder.AddAttribute(264, "Class", "mt-3");
            builder.AddAttribute(265, "Dense", true);
            builder.AddAttribute(266, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.Substitutable));
            builder.AddAttribute(267, "HelperText", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.SubstitutableHelper));
            builder.AddAttribute(268, "Clearable", true);
            builder.AddAttribute(269, "Margin", Margin.Dense);
            builder.AddAttribute(270, "Variant", FieldVariant);
            // Any change of the select, including back to yes or to null, wipes the reason, so a
            // reason can remain only next to a No answer. Both assignments happen before
            // NotifyChanged, so DataChanged sees them together.
            builder.AddAttribute(271, "ValueChanged", OnChanged<bool?>(x =>
            {
                Data.Product.Substitutable = x;
                Data.Product.ReasonOfNonSubstitutability = null;
            }));
            builder.AddAttribute(272, "Value", Data.Product.Substitutable);
            builder.AddAttribute(273, "ReadOnly", ReadOnly);
            builder.AddAttribute(274, "ChildContent", (RenderFragment)(selectBuilder =>
            {
                AddSelectItem(selectBuilder, 275, true, PrescriptionText(x => x.General.Yes));
                AddSelectItem(selectBuilder, 280, false, PrescriptionText(x => x.General.No));
            }));
            builder.CloseComponent();

            // The reason field appears only for an explicit No. Inside this branch its Required
            // value is always true, and its For is set even in ReadOnly mode.
            if (Data.Product.Substitutable == false)
            {
                builder.OpenComponent<MudTextField<string>>(284);
                builder.AddAttribute(285, "ValueChanged", OnChanged<string>(x => Data.Product.ReasonOfNonSubstitutability = x));
                builder.AddAttribute(286, "Value", Data.Product.ReasonOfNonSubstitutability);
                builder.AddAttribute(287, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.ReasonOfNonSubstitutability));
                builder.AddAttribute(288, "Lines", 5);
                builder.AddAttribute(289, "Required", Data.Product.Substitutable == false);
                builder.AddAttribute(290, "RequiredError", CoreText(x => x.General.RequiredField));
                builder.AddAttribute(291, "ErrorText", CoreText(x => x.General.RequiredField));
                builder.AddAttribute(292, "Placeholder", PrescriptionText(x => x.General.JustificationHelper));
                builder.AddAttribute(293, "Variant", FieldVariant);
                builder.AddAttribute(294, "Margin", Margin.Dense);
                builder.AddAttribute(295, "Class", "mt-3");
                builder.AddAttribute(296, "For", (Expression<Func<string>>)(() => Data.Product.ReasonOfNonSubstitutability));
                builder.AddAttribute(297, "Converter", InputConverters.StringToStingNullableConverter);
                builder.AddAttribute(298, "ReadOnly", ReadOnly);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Side and body area as optional text. The panel starts collapsed because no Expanded
        /// value is passed.
        /// </summary>
        private void BuildApplicationPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudExpansionPanel>(304);
            builder.AddAttribute(305, "TitleContent", (RenderFragment)(titleBuilder =>
                AddPanelTitle(titleBuilder, 306, PrescriptionText(x => x.General.ProductArea))));
            builder.AddAttribute(309, "ChildContent", (RenderFragment)(panelBuilder =>
            {
                panelBuilder.OpenComponent<MudTextField<string>>(310);
                panelBuilder.AddAttribute(311, "ValueChanged", OnChanged<string>(x => Data.Product.ApplicationSide = x));
                panelBuilder.AddAttribute(312, "Value", Data.Product.ApplicationSide);
                panelBuilder.AddAttribute(313, "Label", PrescriptionText(x => x.General.ApplicationSide));
                panelBuilder.AddAttribute(314, "Variant", FieldVariant);
                panelBuilder.AddAttribute(315, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(316, "Class", "mt-3");
                panelBuilder.AddAttribute(317, "Converter", InputConverters.StringToStingNullableConverter);
                panelBuilder.AddAttribute(318, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();

                panelBuilder.OpenComponent<MudTextField<string>>(320);
                panelBuilder.AddAttribute(321, "ValueChanged", OnChanged<string>(x => Data.Product.ApplicationBodyArea = x));
                panelBuilder.AddAttribute(322, "Value", Data.Product.ApplicationBodyArea);
                panelBuilder.AddAttribute(323, "Label", PrescriptionText(x => x.General.ApplicationBodyArea));
                panelBuilder.AddAttribute(324, "Variant", FieldVariant);
                panelBuilder.AddAttribute(325, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(326, "Class", "mt-3");
                panelBuilder.AddAttribute(327, "Converter", InputConverters.StringToStingNullableConverter);
                panelBuilder.AddAttribute(328, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Two five-line texts, one with orders for the dispenser and one for the patient. The
        /// panel starts collapsed.
        /// </summary>
        private void BuildDoctorInstructionsPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudExpansionPanel>(334);
            builder.AddAttribute(335, "TitleContent", (RenderFragment)(titleBuilder =>
                AddPanelTitle(titleBuilder, 336, PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.DoctorInstructions))));
            builder.AddAttribute(339, "ChildContent", (RenderFragment)(panelBuilder =>
            {
                panelBuilder.OpenComponent<MudTextField<string>>(340);
                panelBuilder.AddAttribute(341, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.DoctorsOrdersForDispenser));
                panelBuilder.AddAttribute(342, "ValueChanged", OnChanged<string>(x => Data.Product.DoctorsOrdersForDispenser = x));
                panelBuilder.AddAttribute(343, "Value", Data.Product.DoctorsOrdersForDispenser);
                panelBuilder.AddAttribute(344, "Converter", InputConverters.StringToStingNullableConverter);
                panelBuilder.AddAttribute(345, "Variant", FieldVariant);
                panelBuilder.AddAttribute(346, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(347, "Lines", 5);
                panelBuilder.AddAttribute(348, "Class", "mt-3");
                panelBuilder.AddAttribute(349, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();

                panelBuilder.OpenComponent<MudTextField<string>>(351);
                panelBuilder.AddAttribute(352, "ValueChanged", OnChanged<string>(x => Data.Product.DoctorsOrdersForPatient = x));
                panelBuilder.AddAttribute(353, "Value", Data.Product.DoctorsOrdersForPatient);
                panelBuilder.AddAttribute(354, "Converter", InputConverters.StringToStingNullableConverter);
                panelBuilder.AddAttribute(355, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.DoctorsOrdersForPatient));
                panelBuilder.AddAttribute(356, "Variant", FieldVariant);
                panelBuilder.AddAttribute(357, "Margin", Margin.Dense);
                panelBuilder.AddAttribute(358, "Lines", 5);
                panelBuilder.AddAttribute(359, "Class", "mt-3");
                panelBuilder.AddAttribute(360, "ReadOnly", ReadOnly);
                panelBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Optional serial number, stored as text through the shared converter.
        /// </summary>
        private void BuildSerialNumberField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(366);
            builder.AddAttribute(367, "ValueChanged", OnChanged<string>(x => Data.Product.SerialNumber = x));
            builder.AddAttribute(368, "Value", Data.Product.SerialNumber);
            builder.AddAttribute(369, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.SerialNumber));
            builder.AddAttribute(370, "Variant", FieldVariant);
            builder.AddAttribute(371, "Margin", Margin.Dense);
            builder.AddAttribute(372, "Converter", InputConverters.StringToStingNullableConverter);
            builder.AddAttribute(373, "ReadOnly", ReadOnly);
            builder.CloseComponent();
        }

        /// <summary>
        /// A string property edited through a number-type input, with the localized day unit shown
        /// at the end of the field.
        /// </summary>
        private void BuildRentalDurationField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(379);
            builder.AddAttribute(380, "ValueChanged", OnChanged<string>(x => Data.Product.RentalDuration = x));
            builder.AddAttribute(381, "Value", Data.Product.RentalDuration);
            builder.AddAttribute(382, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.RentalDuration));
            builder.AddAttribute(383, "Variant", FieldVariant);
            builder.AddAttribute(384, "Margin", Margin.Dense);
            builder.AddAttribute(385, "AdornmentText", CoreText(x => x.General.MeasurementUnits.Day));
            builder.AddAttribute(386, "InputType", InputType.Number);
            builder.AddAttribute(387, "Adornment", Adornment.End);
            builder.AddAttribute(388, "Converter", InputConverters.StringToStingNullableConverter);
            builder.AddAttribute(389, "ReadOnly", ReadOnly);
            builder.CloseComponent();
        }

        /// <summary>
        /// Optional five-line fault description. It is the last field before the closing spacer
        /// item at 405.
        /// </summary>
        private void BuildFaultDescriptionField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(395);
            builder.AddAttribute(396, "ValueChanged", OnChanged<string>(x => Data.Product.FaultDescription = x));
            builder.AddAttribute(397, "Value", Data.Product.FaultDescription);
            builder.AddAttribute(398, "Label", PrescriptionText(x => x.Dialogs.PrescriptionDialog.PrescriptionProductPage.FaultDescription));
            builder.AddAttribute(399, "Variant", FieldVariant);
            builder.AddAttribute(400, "Margin", Margin.Dense);
            builder.AddAttribute(401, "Lines", 5);
            builder.AddAttribute(402, "Converter", InputConverters.StringToStingNullableConverter);
            builder.AddAttribute(403, "ReadOnly", ReadOnly);
            builder.CloseComponent();
        }
    }
}
