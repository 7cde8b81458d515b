/*
 * A Blazor component, built by hand with RenderTreeBuilder, that edits the base fields of a
 * PrescriptionData: identifiers, BNO diagnosis, timestamp, validity dates, prescription type and
 * product type. On initialization it creates the validator, loads the prescription-type and
 * product-type catalogs, and then resolves the BNO code already in Data to a full catalog entry.
 * The render tree holds a loading indicator and a MudForm whose grid fields read and write Data
 * through private wrapper properties. These properties convert between DateTime? and
 * DateTimeOffset, and between catalog entries and CodeNamePair. BNO suggestions are fetched on
 * demand through two backend queries per search, which are then merged.
 */
using Velranex.Core.Models.Bases.Eeszt;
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
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Prescription;

public class PrescriptionBaseData : ComponentBase
{
    #region Parameters
    [Parameter] public EventCallback<PrescriptionData> DataChanged { get; set; }
    [Parameter] public PrescriptionData Data { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    /// <summary>
    /// Defaults to an empty array so GetErrors can read Length before the parent supplies a value.
    /// The form's ErrorsChanged callback overwrites this property locally.
    /// </summary>
    [Parameter] public string[] Errors { get; set; } = new string[]{};  
    
    /// <summary>
    /// Maps a zero count to null and any other count to itself. For example, 0 errors gives null
    /// and 3 errors gives 3.
    /// </summary>
    public int? ErrorCount => GetErrors().Equals(0) ? null : GetErrors();
    private int GetErrors() => Errors.Length;
    #endregion
    
    #region Injections
    [Inject]         private Core.Interfaces.Services.ILocalizationService          localizationService { get; set; }
    [Inject]         private Core.Interfaces.Services.IBaseService                  baseService { get; set; }
    [Inject]         private PopupService                                           popupService { get; set; }
    #endregion

    #region Values

    private List<EesztBno10> bno10List = new ();
    /// <summary>
    /// Filled by LoadBases. Each list is the Items source of its autocomplete and is also searched
    /// by the matching Selected* getter to map the stored code back to an entry.
    /// </summary>
    private List<EesztPrescriptionType> prescriptionTypeList = new ();
    private List<EesztProductType> productTypeList = new ();
    /// <summary>
    /// True while OnInitializedAsync runs. It is passed to PageLoad, which can write it back
    /// through IsLoadingChanged.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// Assigned through a component reference capture once MudForm has rendered, so it is null
    /// before the first render.
    /// </summary>
    private MudForm prescriptionBaseDataForm;
    private PrescriptionValidator? prescriptionValidator;
    private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
    #endregion

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageLoad>(0);
        builder.AddAttribute(1, "IsLoading", isLoading);
        builder.AddAttribute(2, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
        builder.CloseComponent();

        builder.OpenComponent<MudForm>(3);
        // The null-forgiving operator relies on OnInitializedAsync creating the validator before
        // its first await, which happens before the first render.
        builder.AddAttribute(4, "Validation", (Func<object, string, Task<IEnumerable<string>>>)prescriptionValidator!.ValidateValue);
        // A delay of 0 makes the form validate a changed value immediately instead of waiting.
        builder.AddAttribute(5, "ValidationDelay", 0);
        builder.AddAttribute(6, "Model", Data);
        builder.AddAttribute(7, "Errors", Errors);
        // Form validation results replace the Errors parameter in this component. A later parent
        // render that passes Errors overwrites them again.
        builder.AddAttribute(8, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, value => Errors = value));
        builder.AddAttribute(9, "ChildContent", (RenderFragment)RenderFormContent);
        builder.AddComponentReferenceCapture(10, value => prescriptionBaseDataForm = (MudForm)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Nests card, card content and grid. Sequence numbers restart at 0 inside each lambda because
    /// each RenderFragment builds its own frame sequence.
    /// </summary>
    private void RenderFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Class", "mt-3");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<MudCardContent>(0);
            cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudGrid>(0);
                contentBuilder.AddAttribute(1, "ChildContent", (RenderFragment)RenderGridContent);
                contentBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The EESZT id and the two validity dates appear only in read-only mode. Fixed sequence
    /// numbers inside RenderItem regions let the diff match the remaining items when ReadOnly
    /// toggles.
    /// </summary>
    private void RenderGridContent(RenderTreeBuilder builder)
    {
        if (ReadOnly)
        {
            // Passing null as helper text makes RenderTextField omit the HelperText attribute for
            // this field.
            RenderItem(builder, 0, itemBuilder => RenderTextField(itemBuilder,
                localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.EesztId),
                null, Data.EesztId, value => Data.EesztId = value));

            RenderItem(builder, 1, itemBuilder => RenderValidityPicker(itemBuilder,
                localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionValidFrom),
                PrescriptionValidFrom, value => PrescriptionValidFrom = value));

            RenderItem(builder, 2, itemBuilder => RenderValidityPicker(itemBuilder,
                localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionValidTo),
                PrescriptionValidTo, value => PrescriptionValidTo = value));
        }

        RenderItem(builder, 3, itemBuilder => RenderTextField(itemBuilder,
            localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.NeakId),
            localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.EesztRequired),
            Data.NeakId, value => Data.NeakId = value));

        RenderItem(builder, 4, itemBuilder => RenderTextField(itemBuilder,
            localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.OutpatientLogNumber),
            localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.EesztRequired),
            Data.OutpatientLogNumber, value => Data.OutpatientLogNumber = value));

        RenderItem(builder, 5, itemBuilder =>
        {
            // Unlike the two type pickers, which receive preloaded Items, the BNO picker asks the
            // backend through GetBno10Base on every search.
            itemBuilder.OpenComponent<Autocomplete<EesztBno10, EesztBno10>>(0);
            itemBuilder.AddAttribute(1, "Class", "flex-1 d-fle");
            itemBuilder.AddAttribute(2, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.Bno));
            itemBuilder.AddAttribute(3, "Clearable", !ReadOnly);
            // Required stays true even in read-only mode, whereas the timestamp picker's Required
            // follows !ReadOnly.
            itemBuilder.AddAttribute(4, "Required", true);
            // Shows the code in parentheses followed by the localized name.
            itemBuilder.AddAttribute(5, "ToStringFunc", (Func<EesztBno10, string>)(x => $"({x.Code}) {localizationService.GetString(x.Name)}"));
            itemBuilder.AddAttribute(6, "SearchFunc", (Func<string, Task<IEnumerable<EesztBno10>>>)GetBno10Base);
            itemBuilder.AddAttribute(7, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
            itemBuilder.AddAttribute(8, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(9, "Disabled", ReadOnly);
            itemBuilder.AddAttribute(10, "RequiredError", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
            itemBuilder.AddAttribute(11, "SelectedValue", SelectedBno10);
            itemBuilder.AddAttribute(12, "SelectedValueChanged", EventCallback.Factory.Create<EesztBno10>(this, value => SelectedBno10 = value));
            itemBuilder.CloseComponent();
        });

        RenderItem(builder, 6, itemBuilder =>
        {
            // Clearing this picker sends null, which the PrescriptionTimestamp setter replaces
            // with the current UTC time.
            itemBuilder.OpenComponent<VelranexDateTimePicker>(0);
            itemBuilder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.DateTime);
            itemBuilder.AddAttribute(2, "LabelText", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionTimestamp));
            itemBuilder.AddAttribute(3, "ReadOnly", ReadOnly);
            itemBuilder.AddAttribute(4, "Clearable", !ReadOnly);
            itemBuilder.AddAttribute(5, "Required", !ReadOnly);
            itemBuilder.AddAttribute(6, "ErrorText", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
            itemBuilder.AddAttribute(7, "DateValue", PrescriptionTimestamp);
            itemBuilder.AddAttribute(8, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => PrescriptionTimestamp = value));
            itemBuilder.CloseComponent();
        });

        RenderItem(builder, 7, itemBuilder =>
        {
            itemBuilder.OpenComponent<Autocomplete<EesztPrescriptionType, EesztPrescriptionType>>(0);
            itemBuilder.AddAttribute(1, "Class", "flex-1 d-fle");
            itemBuilder.AddAttribute(2, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.PrescriptionType));
            itemBuilder.AddAttribute(3, "Clearable", !ReadOnly);
            itemBuilder.AddAttribute(4, "Required", true);
            itemBuilder.AddAttribute(5, "ToStringFunc", (Func<EesztPrescriptionType, string>)(x => localizationService.GetString(x.Name)));
            itemBuilder.AddAttribute(6, "Items", prescriptionTypeList);
            itemBuilder.AddAttribute(7, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
            itemBuilder.AddAttribute(8, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(9, "Disabled", ReadOnly);
            itemBuilder.AddAttribute(10, "RequiredError", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
            itemBuilder.AddAttribute(11, "SelectedValue", SelectedPrescriptionType);
            itemBuilder.AddAttribute(12, "SelectedValueChanged", EventCallback.Factory.Create<EesztPrescriptionType>(this, value => SelectedPrescriptionType = value));
            itemBuilder.CloseComponent();
        });

        RenderItem(builder, 8, itemBuilder =>
        {
            itemBuilder.OpenComponent<Autocomplete<EesztProductType, EesztProductType>>(0);
            itemBuilder.AddAttribute(1, "Class", "flex-1 d-fle");
            itemBuilder.AddAttribute(2, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBaseData.ProductType));
            itemBuilder.AddAttribute(3, "Clearable", !ReadOnly);
            itemBuilder.AddAttribute(4, "Required", true);
            itemBuilder.AddAttribute(5, "ToStringFunc", (Func<EesztProductType, string>)(x => localizationService.GetString(x.Name)));
            itemBuilder.AddAttribute(6, "Items", productTypeList);
            itemBuilder.AddAttribute(7, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
            itemBuilder.AddAttribute(8, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(9, "Disabled", ReadOnly);
            itemBuilder.AddAttribute(10, "RequiredError", localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
            itemBuilder.AddAttribute(11, "SelectedValue", SelectedProductType);
            itemBuilder.AddAttribute(12, "SelectedValueChanged", EventCallback.Factory.Create<EesztProductType>(this, value => SelectedProductType = value));
            itemBuilder.CloseComponent();
        });
    }

    /// <summary>
    /// The region gives each item its own sequence-number scope, so every content fragment can
    /// start at 0. The MudItem spans the full row at xs and half the row from sm upward.
    /// </summary>
    private static void RenderItem(RenderTreeBuilder builder, int sequence, RenderFragment content)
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
    /// The Variant and ReadOnly attributes follow the component's ReadOnly flag. ValueChanged is
    /// created with this as receiver, so the component re-renders after the callback writes the
    /// value.
    /// </summary>
    private void RenderTextField(RenderTreeBuilder builder, string label, string? helperText, string value, Action<string> valueChanged)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Label", label);
        if (helperText != null)
        {
            builder.AddAttribute(2, "HelperText", helperText);
        }
        builder.AddAttribute(3, "Converter", InputConverters.StringToStingNullableConverter);
        builder.AddAttribute(4, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
        builder.AddAttribute(5, "Margin", Margin.Dense);
        builder.AddAttribute(6, "ReadOnly", ReadOnly);
        builder.AddAttribute(7, "Value", value);
        builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
        builder.CloseComponent();
    }

    /// <summary>
    /// A date-only picker with no Required or Clearable attributes, so a cleared value reaches the
    /// setter as null.
    /// </summary>
    private void RenderValidityPicker(RenderTreeBuilder builder, string label, DateTime? value, Action<DateTime?> valueChanged)
    {
        builder.OpenComponent<VelranexDateTimePicker>(0);
        builder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
        builder.AddAttribute(2, "ReadOnly", ReadOnly);
        builder.AddAttribute(3, "LabelText", label);
        builder.AddAttribute(4, "DateValue", value);
        builder.AddAttribute(5, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, valueChanged));
        builder.CloseComponent();
    }
    #endregion

    #region LifeCycleMethods
    /// <summary>
    /// The validator must exist before the first await because the render that follows reads it.
    /// Clearing isLoading at the end takes effect in the render Blazor performs once this task
    /// completes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        isLoading = true;
        prescriptionValidator = new PrescriptionValidator(localizationService);
        await LoadBases();
        await RefreshPrescriptionBaseData();
        isLoading = false;
    }
    #endregion

    #region DataLoad
    /// <summary>
    /// One query object, ordered by Name ascending, is reused for both catalog requests.
    /// </summary>
    private async Task LoadBases()
    {
        var query = new QueryObject();
        query.AddOrder(nameof(EesztPrescriptionType.Name), OrderDirection.Ascending);
        prescriptionTypeList = await baseService.GetBase<EesztPrescriptionType>(query);
        productTypeList = await baseService.GetBase<EesztProductType>(query);
    }

    /// <summary>
    /// Runs two searches, each ordered by code and capped at 10 rows: name contains the text, and
    /// code starts with the text. Name matches come first, and DistinctBy on EntryId keeps the
    /// first copy of an entry found by both, so at most 20 entries return. With empty text both
    /// queries are unfiltered and identical, so duplicates collapse.
    /// </summary>
    private async Task<IEnumerable<EesztBno10>> GetBno10Base(string value)
    {
        var queryName = new QueryObject();

        if (!string.IsNullOrEmpty(value))
        {
            // The filter targets the name field of the current language, built as "Name." plus the
            // two-letter ISO code, for example Name.en.
            queryName.AddFilter($"{nameof(EesztBno10.Name)}.{localizationService.ChoseLanguage().TwoLetterISOLanguageName}",value, Core.Models.Technical.Query.FilterType.Contains);
        }
        
        queryName.AddOrder(nameof(EesztBno10.Code), OrderDirection.Ascending);
        queryName.AddLimit(10);
        
        var filteredByName = await baseService.GetBase<EesztBno10>(queryName);
        
        var queryCode = new QueryObject();

        if (!string.IsNullOrEmpty(value))
        {
            queryCode.AddFilter(nameof(EesztBno10.Code), value, Core.Models.Technical.Query.FilterType.StartWith);
        }
        
        queryCode.AddOrder(nameof(EesztBno10.Code), OrderDirection.Ascending);
        queryCode.AddLimit(10);
        
        var filteredByCode = await baseService.GetBase<EesztBno10>(queryCode); 

        return filteredByName.Concat(filteredByCode).DistinctBy(x => x.EntryId);
    }
    #endregion

    #region FromTemplateToData
    /// <summary>
    /// Backing field for SelectedBno10. BNO entries are not preloaded into a list, so the selected
    /// entry is kept here rather than looked up by code.
    /// </summary>
    private EesztBno10 selectedBno10;
    /// <summary>
    /// Resolves Data.Bno.Code to its catalog entry through an exact-match query. If Bno is null or
    /// its code is empty, the selection is left unchanged. If no entry matches, FirstOrDefault
    /// yields null and the setter resets Data.Bno to an empty CodeNamePair.
    /// </summary>
    internal async Task RefreshPrescriptionBaseData()
    {
        if (Data.Bno != null && !string.IsNullOrEmpty(Data.Bno.Code)) 
        {
            var query = new QueryObject();
            query.AddFilter(nameof(EesztBno10.Code), Data.Bno.Code, Core.Models.Technical.Query.FilterType.Equal);
            
            var result = await baseService.GetBase<EesztBno10>(query);
            SelectedBno10 = result.FirstOrDefault();
        }
        
        // Requests a re-render so the BNO picker shows the resolved entry.
        StateHasChanged();
    }
    
    #endregion

    #region Values

    /// <summary>
    /// The getter returns the clock time of the stored offset with the offset itself dropped. The
    /// setter never stores an empty value: null becomes the current UTC time. Any other value is
    /// wrapped by the DateTimeOffset(DateTime) constructor, which uses a zero offset for UTC kinds
    /// and the local offset otherwise.
    /// </summary>
    private DateTime? PrescriptionTimestamp
    {
        get => Data.PrescriptionTimestamp.DateTime;
        set
        {
            if (value == null)
            {
                Data.PrescriptionTimestamp = DateTimeOffset.UtcNow;
            }
            else
            {
                Data.PrescriptionTimestamp = new DateTimeOffset(value.Value);
            }
        }    
    }

    /// <summary>
    /// Unlike the timestamp, a null here clears the stored value.
    /// </summary>
    private DateTime? PrescriptionValidFrom
    {
        get => Data.PrescriptionValidFrom?.DateTime;
        set
        {
            if (value == null)
            {
                Data.PrescriptionValidFrom = null;
            }
            else
            {
                Data.PrescriptionValidFrom = new DateTimeOffset(value.Value);
            }
        }
    }
    
    private DateTime? PrescriptionValidTo
    {
        get => Data.PrescriptionValidTo?.DateTime;
        set
        {
            if (value == null)
            {
                Data.PrescriptionValidTo = null;
            }
            else
            {
                Data.PrescriptionValidTo = new DateTimeOffset(value.Value);
            }
        }
    }
    
    /// <summary>
    /// The getter returns null when the stored code is absent from the loaded list. The setter
    /// stores an empty CodeNamePair on null, and otherwise stores the entry's code, its EntryId as
    /// Id, and the name localized at the moment of selection.
    /// </summary>
    private EesztProductType? SelectedProductType
    {
        get
        {
            if (Data.ProductType == null || productTypeList == null)
                return null;

            return productTypeList.FirstOrDefault(x => x.Code == Data.ProductType.Code); 
        }
        set
        {
            if (value == null)
            {
                Data.ProductType = new CodeNamePair();
                return;
            }
            Data.ProductType = new CodeNamePair()
            {
                Code = value.Code,
                Id = value.EntryId,
                Name = localizationService.GetString(value.Name)
            };
        }
    }
    
    /// <summary>
    /// Follows the same lookup and mapping rules as SelectedProductType, applied to the
    /// prescription-type list.
    /// </summary>
    private EesztPrescriptionType? SelectedPrescriptionType
    {
        get
        {
            if (prescriptionTypeList == null || Data.PrescriptionType == null)
                return null;
            
            return prescriptionTypeList.FirstOrDefault(x => x.Code == Data.PrescriptionType.Code); 
        }
        set
        {
            if (value == null)
            {
                Data.PrescriptionType = new CodeNamePair();
                return;
            }
            Data.PrescriptionType = new CodeNamePair()
            {
                Code = value.Code,
                Id = value.EntryId,
                Name = localizationService.GetString(value.Name)
            };
        }
    }

    /// <summary>
    /// Keeps the entry in selectedBno10 and mirrors it into Data.Bno. The pair is written as a
    /// code, the EntryId as Id, and the localized name, or as an empty pair when cleared.
    /// </summary>
    private EesztBno10? SelectedBno10
    {
        get => selectedBno10;
        set
        {
            selectedBno10 = value;
            if (value == null)
            {
                Data.Bno = new CodeNamePair();
                return;
            }
            Data.Bno = new CodeNamePair()
            {
                Code = value.Code,
                Id = value.EntryId,
                Name = localizationService.GetString(value.Name)
            };

        }
    }
    #endregion
}
