/*
 * Renders the finance section for one dispensed product by building MudBlazor components by hand
 * in BuildRenderTree. Edits are written straight back into the DispensedProduct object the parent
 * passes in. Three lookup lists supply the legal type, financial code and magistral fee class
 * choices. The Selected* properties translate between list entries and the CodeNamePair values
 * stored on the product, and OnParametersSet writes defaults for the latter two when the product
 * has none. OnInitialized snapshots FinancialInfo, and choosing a legal type outside the special
 * set restores that snapshot. Whether the selected legal type is special decides if the price
 * fields are editable and the license number required, while ReadOnly locks the editable inputs on
 * top of that.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases.Neak;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Finance.Componets;

/// <summary>
/// All output comes from the BuildRenderTree override. The sequence numbers given to the builder
/// are fixed constants, and each must stay the same for a given element so that Blazor's diff can
/// match elements across renders.
/// </summary>
public class FinanceProduct : ComponentBase
{
    /// <summary>
    /// Code matched against NeakMagistralFeeClassList entries when the product has no fee class. If
    /// no entry has this code, the lookup yields null and no default is written.
    /// </summary>
    private const string DEFAULT_MAGISTRALFREECLASS_CODE = "30";
    /// <summary>
    /// Code matched against NeakFinancialCodeList entries when the product has no financial code. A
    /// list without it leaves the product's code null.
    /// </summary>
    private const string DEFAULT_NEAKFINANCIAL_CODE = "DispenseOrSpaServices";

    /// <summary>
    /// The product is edited in place: every ValueChanged callback and Selected* setter assigns
    /// onto this object, so the parent sees changes through the shared reference rather than
    /// through a callback. Without a value from the parent, a fresh empty product is used.
    /// </summary>
    [Parameter]
    public DispenseProduct DispensedProduct { get; set; } = new DispenseProduct();

    /// <summary>
    /// Source of the legal type choices. SelectedNeakLegalType and IsUniqueNeakLegalType find
    /// entries here by Code, so a product whose stored code is missing from this list shows no
    /// selection and counts as not special.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public List<NeakLegalType> NeakLegalTypeList { get; set; } = new();

    /// <summary>
    /// Searched by Code both for the stored value and for DEFAULT_NEAKFINANCIAL_CODE; if codes
    /// repeat, the first match wins.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public List<NeakFinancialCode> NeakFinancialCodeList { get; set; } = new();

    [Parameter]
    [EditorRequired]
    public List<NeakMagistralFeeClass> NeakMagistralFeeClassList { get; set; } = new();
    /// <summary>
    /// When true, the autocompletes are disabled and the text and select inputs are read-only.
    /// Price fields stay read-only even for a special legal type. Editable fields also switch from
    /// Outlined to Filled styling.
    /// </summary>
    [Parameter]
    public bool ReadOnly { get; set; } = false;

    /// <summary>
    /// Legal type codes that unlock the price fields and make the product license number required.
    /// List&lt;string&gt;.Contains compares exactly and case-sensitively.
    /// </summary>
    private List<string> DEFAULT_UNIQUE_LEGAL_TYPE = new List<string>
    {
        "NeakSupportedMedicalDeviceHigherSupportRate",
        "NeakAllowedNotSupportedMedicalDevice",
        "ThSpecialPermitShorterDeliveryTime"
    };

    /// <summary>
    /// Snapshot of FinancialInfo from first initialization; it stays null when the product had none
    /// then. The SelectedNeakLegalType setter clones it back whenever a non-special legal type is
    /// chosen.
    /// </summary>
    Velranex.Prescription.Models.Mdp.FinancialInfo? originalFinancialInfo;

    /// <summary>
    /// Runs once per component instance, so a different DispensedProduct passed in later does not
    /// refresh the snapshot.
    /// </summary>
    protected override void OnInitialized()
    {
        if (DispensedProduct.FinancialInfo is not null)
        {
            // Cloned rather than referenced, so edits to the live FinancialInfo under a special
            // legal type cannot alter the copy that is later restored.
            originalFinancialInfo = ObjectHelper.Clone(DispensedProduct.FinancialInfo);
        }
    }

    /// <summary>
    /// Runs on every parameter update, and after OnInitialized the first time.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Going through the setter stores the default as a CodeNamePair on the product, so the
        // default is persisted in the model and not only shown. Example: a product with no
        // financial code, and a list containing DispenseOrSpaServices, ends up holding that code,
        // its EntryId and its localized name.
        if (DispensedProduct.NeakFinancialCode is null)
        {
            SelectedNeakFinancialCode = NeakFinancialCodeList
                .Where(x => x.Code == DEFAULT_NEAKFINANCIAL_CODE).FirstOrDefault();
        }

        // Same defaulting for the fee class, keyed on DEFAULT_MAGISTRALFREECLASS_CODE. Once a
        // value is stored, later parameter updates leave it alone.
        if (DispensedProduct.NeakMagistralFeeClass is null)
        {
            SelectedNeakMagistralFeeClass = NeakMagistralFeeClassList
                .Where(x => x.Code == DEFAULT_MAGISTRALFREECLASS_CODE).FirstOrDefault();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // BuildAmountItem and BuildPriceItem dereference both values without further checks, so
        // this guard must stay in front of them. When either is missing, only the warning text is
        // rendered.
        if (DispensedProduct.SubsidizationCategory is not null && DispensedProduct.FinancialInfo is not null)
        {
            // Sequences 0–5 belong to this branch and 6–7 to the else branch. Switching branches
            // therefore makes the diff replace the grids instead of patching one into the other.
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Class", "mt-1");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // Two half-width items: the subsidization category with the amount card, and the
                // price card.
                AddGridItem(gridBuilder, 0, BuildAmountItem);
                AddGridItem(gridBuilder, 1, BuildPriceItem);
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(3);
            builder.AddAttribute(4, "Class", "mt-1");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // The Selected* getters are read here at render time, so each autocomplete shows
                // the value current when the tree was built. The setter lambdas write back through
                // those same properties.
                AddGridItem(gridBuilder, 0, BuildAutocomplete(
                    localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.NeakLegalType),
                    NeakLegalTypeList,
                    SelectedNeakLegalType,
                    value => SelectedNeakLegalType = value));
                AddGridItem(gridBuilder, 1, BuildProductLicenseNumberItem);
                AddGridItem(gridBuilder, 2, BuildAutocomplete(
                    localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.NeakFinancialCode),
                    NeakFinancialCodeList,
                    SelectedNeakFinancialCode,
                    value => SelectedNeakFinancialCode = value));
                AddGridItem(gridBuilder, 3, BuildAutocomplete(
                    localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.NeakMagistralFeeClass),
                    NeakMagistralFeeClassList,
                    SelectedNeakMagistralFeeClass,
                    value => SelectedNeakMagistralFeeClass = value));
                // At sm width 6, the five items wrap into three rows, with the last row holding
                // only the substitutable select.
                AddGridItem(gridBuilder, 4, BuildSubstitutableItem);
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudGrid>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<MudItem>(0);
                gridBuilder.AddAttribute(1, "xs", 12);
                gridBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudText>(0);
                    itemBuilder.AddAttribute(1, "Class", "mt-5");
                    itemBuilder.AddAttribute(2, "Typo", Typo.h6);
                    itemBuilder.AddAttribute(3, "Color", Color.Warning);
                    itemBuilder.AddAttribute(4, "Align", Align.Center);
                    itemBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.CategoryNotFound))));
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Wraps the content in a region so each item's inner sequence numbers start at 0, independent
    /// of the caller's numbering. xs 12 gives full width on the smallest screens, and sm 6 gives
    /// half width from sm up.
    /// </summary>
    private static void AddGridItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "sm", 6);
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows the category name plus the amount, unit and justification. All three inputs have
    /// ReadOnly fixed to true, whatever the ReadOnly parameter or legal type.
    /// </summary>
    private void BuildAmountItem(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Typo", Typo.h6);
        builder.AddAttribute(2, "Color", Color.Info);
        builder.AddAttribute(3, "Class", "mb-2");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder =>
            textBuilder.AddContent(0, DispensedProduct.SubsidizationCategory.Name)));
        builder.CloseComponent();

        builder.OpenComponent<MudCard>(5);
        builder.AddAttribute(6, "Elevation", 0);
        builder.AddAttribute(7, "Outlined", true);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<MudCardHeader>(0);
            cardBuilder.AddAttribute(1, "CardHeaderContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<MudText>(0);
                headerBuilder.AddAttribute(1, "Color", Color.Primary);
                headerBuilder.AddAttribute(2, "Typo", Typo.h6);
                headerBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder =>
                    textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.SelectedProductAmount))));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudSpacer>(4);
                headerBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();

            cardBuilder.OpenComponent<MudCardContent>(2);
            cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudNumericField<double?>>(0);
                contentBuilder.AddAttribute(1, "Min", (double?)0d);
                contentBuilder.AddAttribute(2, "Label", localization.GetString<PrescriptionLanguageModel>(x => x.General.Amount));
                contentBuilder.AddAttribute(3, "Required", true);
                contentBuilder.AddAttribute(4, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
                contentBuilder.AddAttribute(5, "Variant", Variant.Filled);
                contentBuilder.AddAttribute(6, "Margin", Margin.Dense);
                // For gives MudBlazor the model expression it uses to look up validation messages
                // for this field.
                contentBuilder.AddAttribute(7, "For", (Expression<Func<double?>>)(() => DispensedProduct.Amount.Amount));
                contentBuilder.AddAttribute(8, "ReadOnly", true);
                contentBuilder.AddAttribute(9, "Value", DispensedProduct.Amount.Amount);
                contentBuilder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => DispensedProduct.Amount.Amount = value));
                contentBuilder.CloseComponent();

                contentBuilder.OpenComponent<MudTextField<string>>(11);
                contentBuilder.AddAttribute(12, "Label", localization.GetString<PrescriptionLanguageModel>(x => x.General.Unit));
                contentBuilder.AddAttribute(13, "Required", true);
                contentBuilder.AddAttribute(14, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
                contentBuilder.AddAttribute(15, "Variant", Variant.Filled);
                contentBuilder.AddAttribute(16, "Margin", Margin.Dense);
                contentBuilder.AddAttribute(17, "Class", "mt-3");
                contentBuilder.AddAttribute(18, "For", (Expression<Func<string>>)(() => DispensedProduct.Amount.Unit));
                contentBuilder.AddAttribute(19, "ReadOnly", true);
                contentBuilder.AddAttribute(20, "Value", DispensedProduct.Amount.Unit);
                contentBuilder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DispensedProduct.Amount.Unit = value));
                contentBuilder.CloseComponent();

                contentBuilder.OpenComponent<MudTextField<string>>(22);
                contentBuilder.AddAttribute(23, "Label", localization.GetString<PrescriptionLanguageModel>(x => x.General.Justification));
                contentBuilder.AddAttribute(24, "HelperText", localization.GetString<PrescriptionLanguageModel>(x => x.General.JustificationHelper));
                contentBuilder.AddAttribute(25, "Converter", InputConverters.StringToStingNullableConverter);
                contentBuilder.AddAttribute(26, "Variant", Variant.Filled);
                contentBuilder.AddAttribute(27, "Margin", Margin.Dense);
                contentBuilder.AddAttribute(28, "Class", "mt-3");
                contentBuilder.AddAttribute(29, "Lines", 3);
                contentBuilder.AddAttribute(30, "ReadOnly", true);
                contentBuilder.AddAttribute(31, "Value", DispensedProduct.Amount.Justification);
                contentBuilder.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DispensedProduct.Amount.Justification = value));
                contentBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shows the four FinancialInfo price values, each added through AddPriceField with region
    /// sequences 0–3.
    /// </summary>
    private void BuildPriceItem(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Outlined", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<MudCardHeader>(0);
            cardBuilder.AddAttribute(1, "CardHeaderContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<MudText>(0);
                headerBuilder.AddAttribute(1, "Color", Color.Primary);
                headerBuilder.AddAttribute(2, "Typo", Typo.h6);
                headerBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder =>
                    textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.FinancePrice))));
                headerBuilder.CloseComponent();

                headerBuilder.OpenComponent<MudText>(4);
                headerBuilder.AddAttribute(5, "Typo", Typo.subtitle2);
                headerBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(textBuilder =>
                    textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.BillingInformation))));
                headerBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();

            cardBuilder.OpenComponent<MudCardContent>(2);
            cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                // Captured once per render, and the callbacks below write into this instance. When
                // the legal type setter replaces FinancialInfo with a restored clone, the event
                // callback triggers a re-render, so the new fragments capture the new object.
                var financialInfo = DispensedProduct.FinancialInfo;

                AddPriceField(contentBuilder, 0,
                    localization.GetString<PrescriptionLanguageModel>(x => x.General.TotalPrice),
                    null,
                    financialInfo.TotalPrice,
                    value => financialInfo.TotalPrice = value);
                AddPriceField(contentBuilder, 1,
                    localization.GetString<PrescriptionLanguageModel>(x => x.General.Subsidization),
                    "mt-3",
                    financialInfo.Subsidization,
                    value => financialInfo.Subsidization = value);
                AddPriceField(contentBuilder, 2,
                    localization.GetString<PrescriptionLanguageModel>(x => x.General.ChargeFee),
                    "mt-3",
                    financialInfo.ChargeFee,
                    value => financialInfo.ChargeFee = value);
                AddPriceField(contentBuilder, 3,
                    localization.GetString<PrescriptionLanguageModel>(x => x.General.QuasiChargeFee),
                    "mt-3",
                    financialInfo.QuasiChargeFee,
                    value => financialInfo.QuasiChargeFee = value);
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The field is editable only when the selected legal type is special and ReadOnly is false;
    /// Variant follows the same test. Example: NeakAllowedNotSupportedMedicalDevice with ReadOnly
    /// false gives an outlined, editable field, while the same type with ReadOnly true gives a
    /// filled, read-only one.
    /// </summary>
    private void AddPriceField(RenderTreeBuilder builder, int sequence, string label, string? cssClass, double? value, Action<double?> valueChanged)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNumericField<double?>>(0);
        builder.AddAttribute(1, "Label", label);
        builder.AddAttribute(2, "Variant", IsUniqueNeakLegalType && !ReadOnly ? Variant.Outlined : Variant.Filled);
        builder.AddAttribute(3, "Margin", Margin.Dense);
        // Sequence 4 is emitted only when a class is passed; skipping it still keeps sequences
        // increasing. The total price field passes null and gets no class.
        if (cssClass is not null)
        {
            builder.AddAttribute(4, "Class", cssClass);
        }
        builder.AddAttribute(5, "Required", true);
        builder.AddAttribute(6, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
        builder.AddAttribute(7, "Adornment", Adornment.End);
        builder.AddAttribute(8, "AdornmentText", localization.GetString<PrescriptionLanguageModel>(x => x.General.PriceUnit));
        builder.AddAttribute(9, "ReadOnly", !IsUniqueNeakLegalType || ReadOnly);
        builder.AddAttribute(10, "Value", value);
        // The receiver this makes the component re-render after each price change.
        builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<double?>(this, valueChanged));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns a fragment instead of rendering directly, so it can be handed to AddGridItem as
    /// content. The NamedEntity constraint supplies the Name that ToStringFunc localizes for
    /// display.
    /// </summary>
    private RenderFragment BuildAutocomplete<TItem>(string label, List<TItem> items, TItem value, Action<TItem> valueChanged)
        where TItem : NamedEntity
    {
        return builder =>
        {
            builder.OpenComponent<Autocomplete<TItem, TItem>>(0);
            builder.AddAttribute(1, "Class", "flex-1 d-fle");
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Required", true);
            builder.AddAttribute(4, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
            builder.AddAttribute(5, "ErrorText", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
            // Sequence 6 is skipped; the numbers only need to increase.
            builder.AddAttribute(7, "ToStringFunc", new Func<TItem, string>(x => localization.GetString(x.Name)));
            builder.AddAttribute(8, "Variant", !ReadOnly ? Variant.Outlined : Variant.Filled);
            builder.AddAttribute(9, "Items", items);
            builder.AddAttribute(10, "Margin", Margin.Dense);
            // Uses Disabled rather than ReadOnly, so the ReadOnly parameter blocks all interaction
            // with the selection.
            builder.AddAttribute(11, "Disabled", ReadOnly);
            builder.AddAttribute(12, "SelectedValue", value);
            // Choosing an entry runs the matching Selected* setter, and the receiver this
            // re-renders the component afterward.
            builder.AddAttribute(13, "SelectedValueChanged", EventCallback.Factory.Create<TItem>(this, valueChanged));
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// The license number is required only for special legal types, but it stays editable whenever
    /// ReadOnly is false.
    /// </summary>
    private void BuildProductLicenseNumberItem(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Label", localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.ProductLicenseNumber));
        builder.AddAttribute(2, "HelperText", localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.ProductLicenseNumberHelper));
        builder.AddAttribute(3, "Required", IsUniqueNeakLegalType);
        builder.AddAttribute(4, "Variant", !ReadOnly ? Variant.Outlined : Variant.Filled);
        builder.AddAttribute(5, "Margin", Margin.Dense);
        builder.AddAttribute(6, "ReadOnly", ReadOnly);
        builder.AddAttribute(7, "Value", DispensedProduct.ProductLicenseNumber);
        builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DispensedProduct.ProductLicenseNumber = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Tri-state choice: null means not known, and true and false mean yes and no. Required is
    /// false, so leaving it at not known passes validation.
    /// </summary>
    private void BuildSubstitutableItem(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<bool?>>(0);
        builder.AddAttribute(1, "Class", "flex-1 d-fle");
        builder.AddAttribute(2, "Dense", true);
        builder.AddAttribute(3, "Label", localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.Substituitable));
        builder.AddAttribute(4, "Clearable", !ReadOnly);
        builder.AddAttribute(5, "Margin", Margin.Dense);
        builder.AddAttribute(6, "Variant", !ReadOnly ? Variant.Outlined : Variant.Filled);
        builder.AddAttribute(7, "ReadOnly", ReadOnly);
        builder.AddAttribute(8, "ErrorText", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
        builder.AddAttribute(9, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
        builder.AddAttribute(10, "Required", false);
        builder.AddAttribute(11, "Value", DispensedProduct.Substitutable);
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => DispensedProduct.Substitutable = value));
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(selectBuilder =>
        {
            selectBuilder.OpenComponent<MudSelectItem<bool?>>(0);
            // The (bool?) casts make each item's value match the select's bool? type.
            selectBuilder.AddAttribute(1, "Value", (bool?)null);
            selectBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.Dialogs.FinanceDialog.FinanceProductComponent.NotKnown))));
            selectBuilder.CloseComponent();

            selectBuilder.OpenComponent<MudSelectItem<bool?>>(3);
            selectBuilder.AddAttribute(4, "Value", (bool?)true);
            selectBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.General.Yes))));
            selectBuilder.CloseComponent();

            selectBuilder.OpenComponent<MudSelectItem<bool?>>(6);
            selectBuilder.AddAttribute(7, "Value", (bool?)false);
            selectBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(0, localization.GetString<PrescriptionLanguageModel>(x => x.General.No))));
            selectBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Maps the product's stored CodeNamePair back to a list entry by Code. Unlike the other two
    /// Selected* properties, it has no default: with nothing stored, or a code absent from the
    /// list, it returns null.
    /// </summary>
    private Velranex.Core.Models.Bases.Neak.NeakLegalType SelectedNeakLegalType
    {
        get
        {
            if (DispensedProduct.NeakLegalType is null)
            {
                return null;
            }
            return NeakLegalTypeList.Where(x => x.Code == DispensedProduct.NeakLegalType.Code).FirstOrDefault();
        }
        set
        {
            // Clearing the selection stores null, and the early return skips the FinancialInfo
            // restore below.
            if (value is null)
            {
                DispensedProduct.NeakLegalType = null;
                return;
            }

            // The stored name is localized at selection time, so it reflects the culture active
            // then; Id takes the entry's EntryId. IsUniqueNeakLegalType, read next, already sees
            // this new value.
            DispensedProduct.NeakLegalType = new CodeNamePair
            {
                Code = value.Code,
                Id = value.EntryId,
                Name = localization.GetString(value.Name)
            };

            //Default minden amennyiben nem egyedi, mivel el van tárolva
            if (!IsUniqueNeakLegalType)
            {
                // Switching to a non-special legal type puts back the snapshot taken in
                // OnInitialized, so price edits made under a special type are dropped. This
                // assigns a fresh copy of the snapshot, so later edits leave the snapshot intact. When
                // FinancialInfo was null at initialization, this sets it back to null and the next
                // render shows the "category not found" text instead of the grids.
                DispensedProduct.FinancialInfo = ObjectHelper.Clone(originalFinancialInfo);
            }
        }
    }
    /// <summary>
    /// Returns the DEFAULT_NEAKFINANCIAL_CODE entry when nothing is stored, so the autocomplete
    /// shows the default even before OnParametersSet has written it.
    /// </summary>
    private Velranex.Core.Models.Bases.Neak.NeakFinancialCode SelectedNeakFinancialCode
    {
        get
        {
            if (DispensedProduct.NeakFinancialCode is null)
            {
                return NeakFinancialCodeList.Where(x => x.Code == DEFAULT_NEAKFINANCIAL_CODE).FirstOrDefault();

            }
            return NeakFinancialCodeList.Where(x => x.Code == DispensedProduct.NeakFinancialCode.Code).FirstOrDefault();
        }
        set
        {
            if (value is null)
            {
                DispensedProduct.NeakFinancialCode = null;
                return;
            }

            // Same CodeNamePair mapping as the legal type setter, but without any FinancialInfo
            // restore.
            DispensedProduct.NeakFinancialCode = new CodeNamePair
            {
                Code = value.Code,
                Id = value.EntryId,
                Name = localization.GetString(value.Name)
            };
        }
    }
    /// <summary>
    /// Mirrors SelectedNeakFinancialCode, with DEFAULT_MAGISTRALFREECLASS_CODE as the fallback when
    /// nothing is stored.
    /// </summary>
    private Velranex.Core.Models.Bases.Neak.NeakMagistralFeeClass SelectedNeakMagistralFeeClass
    {
        get
        {
            if (DispensedProduct.NeakMagistralFeeClass is null)
            {
                return NeakMagistralFeeClassList.Where(x => x.Code == DEFAULT_MAGISTRALFREECLASS_CODE).FirstOrDefault();
            }
            return NeakMagistralFeeClassList.Where(x => x.Code == DispensedProduct.NeakMagistralFeeClass.Code).FirstOrDefault();
        }
        set
        {
            if (value is null)
            {
                DispensedProduct.NeakMagistralFeeClass = null;
                return;
            }

            // The stored Name is the localized form, while Code and Id carry the list entry's
            // identity.
            DispensedProduct.NeakMagistralFeeClass = new CodeNamePair
            {
                Code = value.Code,
                Id = value.EntryId,
                Name = localization.GetString(value.Name)
            };
        }
    }

    /// <summary>
    /// True only when a legal type is stored, found in NeakLegalTypeList by code, and that code is
    /// in DEFAULT_UNIQUE_LEGAL_TYPE. Each read runs the getter's list search twice, and it is read
    /// for every price field and the license field on each render.
    /// </summary>
    public bool IsUniqueNeakLegalType
    {
        get
        {
            if (SelectedNeakLegalType is null)
            {
                return false;
            }

            return DEFAULT_UNIQUE_LEGAL_TYPE.Contains(SelectedNeakLegalType.Code);
        }
    }

    /// <summary>
    /// Injected when the component is created, before parameters are set, so OnParametersSet can
    /// use it through the Selected* setters.
    /// </summary>
    [Inject]
    private ILocalizationService localization { get; set; }
}
