/*
 * A MudBlazor dialog for viewing, creating or editing the financing data of a dispensed
 * prescription. When parameters are set, it builds the finance data from the prescription and
 * dispense data if a create has none. It then takes a one-time snapshot of the data and products
 * and loads the NEAK and EESZT reference lists. From those lists it preselects the patient's
 * document code and citizenship. Save copies those selections back and validates the form. A
 * create sends everything and closes from a callback, while an edit sends only the changed
 * properties of the finance data and of each product.
 */
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Implementations.Helpers;
using Velranex.Prescription.Models.Mdp;
using Velranex.Core.Models.Bases.Neak;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Technical.Query;
using Velranex.Prescription.Validators;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.ViewLogic;
using static Velranex.Core.Implementations.Helpers.ObjectDiffGenerator;

namespace Velranex.Prescription.Views.Components.Finance.Dialogs;

public partial class FinanceDialog
{
    [Inject] private IConfiguration config { get; set; }

    [Inject] private IFinanceService financeService { get; set; }

    [Inject] private IDispenseService dispenseService { get; set; }

    [Inject] private IBaseService baseService { get; set; }

    [Inject] private IMapper mapper { get; set; }

    [Inject] private PopupService popupService { get; set; }

    [Inject] private ILocalizationService localization { get; set; }
    
    /// <summary>
    /// Maps the patient identifier type code to a NEAK document code. For example, identifier type
    /// "8" selects the document code "04", while any unlisted type gives null, so no document code
    /// is preselected.
    /// </summary>
    private readonly Dictionary<string, string> neakDocumentCodePairs =
        new() { { "1", "01" }, { "8", "04" }, { "5", "99" } };

    [CascadingParameter] MudDialogInstance MudDialog { get; set; } = new();
    
    [Parameter] public PrescriptionData PrescriptionData { get; set; }
    
    [Parameter] public DispenseData DispenseData { get; set; }
    
    [Parameter] public FinanceData FinanceData { get; set; }

    [Parameter] public int PrescriptionId { get; set; }

    [Parameter] public List<DispenseProduct> DispensedProducts { get; set; } = new();

    [Parameter] public string HeaderText { get; set; } = string.Empty;

    [Parameter] public FinanceOperation Operation { get; set; }
    
    private NeakDocumentCode neakDocumentCode { get; set; }
    
    private List<NeakDocumentCode> neakDocumentCodeList = new();
    
    private EesztCountry eesztCountry { get; set; }
    
    private List<EesztCountry> eesztCountryList = new();
    
    private List<NeakLegalType> neakLegalTypeList = new();
    
    private List<NeakFinancialCode> neakFinancialCodeList = new();
    
    private List<NeakMagistralFeeClass> neakMagistralFeeClassList = new();
    
    /// <summary>
    /// Used as the citizenship code when the patient or their nationality is absent.
    /// </summary>
    private const string defaultNationalityCode = "348";

    private bool isLoading;

    private MudForm financeForm = null!;

    private FinanceDataValidator financeDataValidator;
    
    /// <summary>
    /// Set to true in OnParametersSetAsync only when Operation is View.
    /// </summary>
    private bool readOnly;
    
    private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

    /// <summary>
    /// The financing data and products as opened, to find what an edit changed.
    /// </summary>
    private FinanceData originalFinanceData;
    /// <summary>
    /// Filled once, on the first parameter set where the list is still empty, and used as the
    /// baseline for product diffs in Edit.
    /// </summary>
    private List<DispenseProduct> originalProducts = new();

    protected override void OnInitialized()
    {
        // Binds the "Validators" configuration section to the settings the finance validator is
        // built with.
        var validatorsSettings =
            config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>();
        
        financeDataValidator = new FinanceDataValidator(localization, validatorsSettings);
        
        // Escape, backdrop clicks and the close button are disabled, so the dialog closes only
        // through Cancel or a successful save.
        DialogOptions options = new()
        {
            MaxWidth = MaxWidth.Large,
            CloseOnEscapeKey = false,
            BackdropClick = false,
            Position = DialogPosition.TopCenter,
            CloseButton = false
        };
        MudDialog.SetOptions(options);
    }

    protected override async Task OnParametersSetAsync()
    {
        isLoading = true;
        
        if (Operation == FinanceOperation.View)
        {
            readOnly = true;
        }

        // The prescription is mapped first and the dispense data is mapped onto the same object,
        // so where both set a field the dispense value wins.
        if (Operation == FinanceOperation.Create && FinanceData == null)
        {
            FinanceData = mapper.Map<FinanceData>(PrescriptionData);
            mapper.Map(DispenseData, FinanceData);
        }

        // The snapshots are taken only the first time, so later parameter updates do not move the
        // baseline the Edit diff compares against. With an empty product list, the product
        // snapshot is retried on each pass.
        originalFinanceData ??= FinanceData.Clone();
        if (originalProducts.Count == 0)
            originalProducts = DispensedProducts.Clone();

        // The reference lists must be loaded before the preselection lookups below.
        await LoadBases();

        // Without a patient the empty code has no pair, so neakDocumentCode ends up null.
        var documentTypeCode = DispenseData.Patient != null ? DispenseData.Patient.PatientIdentifierType.Code : string.Empty;

        neakDocumentCode = neakDocumentCodeList.Where(x => x.Code == neakDocumentCodePairs.GetValueOrDefault(documentTypeCode))
            .FirstOrDefault();

        var nationalityCode = DispenseData.Patient != null && DispenseData.Patient.Nationality != null
            ? DispenseData.Patient.Nationality.Code
            : defaultNationalityCode;

        eesztCountry = eesztCountryList.Where(x => x.Code == nationalityCode)
            .FirstOrDefault();

        // Validates at once so errors are visible as soon as the dialog opens.
        await financeForm.Validate();
        
        isLoading = false;
    }
    

    private async Task LoadBases()
    {
        // One query ordered by Code is reused for all five reference lists.
        var query = new QueryObject();
        query.AddOrder(nameof(NeakDocumentCode.Code), OrderDirection.Asc);

        neakDocumentCodeList = await baseService.GetBase<NeakDocumentCode>(query);

        eesztCountryList = await baseService.GetBase<EesztCountry>(query);

        neakLegalTypeList = await baseService.GetBase<NeakLegalType>(query);

        neakFinancialCodeList = await baseService.GetBase<NeakFinancialCode>(query);

        neakMagistralFeeClassList = await baseService.GetBase<NeakMagistralFeeClass>(query);
    }

    private void Cancel()
    {
        MudDialog.Cancel();
    }

    private async Task Save()
    {
        if (FinanceData == null)
        {
            return;
        }

        // The selected items are copied into FinanceData before validation so the validator sees
        // them.
        FinanceData.PatientDocumentCode = neakDocumentCode?.Code;
        FinanceData.PatientCitizenshipCode = eesztCountry?.Code;

        await financeForm.Validate();

        if (!financeForm.IsValid)
        {
            return;
        }

        // Only products having both financial info and a subsidization category are sent and
        // returned with the result.
        var products = DispensedProducts.Where(p => p.FinancialInfo != null && p.SubsidizationCategory != null).ToList();

        if (Operation == FinanceOperation.Create)
        {
            // The dialog closes from the callback and only on a successful response; on failure it
            // stays open.
            await financeService.CreateFinance(PrescriptionId, FinanceData, products,
                response => ProcessSucceded(response, products));
        }
        else if (Operation == FinanceOperation.Edit)
        {
            // Compares the opening snapshot with the current data, so only the changed properties
            // are sent.
            var dict = GetChangedProperties(originalFinanceData, FinanceData);
            
            var updateFinanceResult = await financeService.EditFinance(PrescriptionId, dict);

            // Each product is paired with its EntryId and a diff against the snapshot product with
            // the same EntryId, which is null when none matches. IsInvalid is left out of the
            // diff.
            var updatedProducts = products.Select(p => (p.EntryId, GetChangedProperties(originalProducts.FirstOrDefault(o => o.EntryId == p.EntryId), p, exceptionFields: new List<Expression<Func<DispenseProduct, object>>>
                                             {
                                                 x => x.IsInvalid
                                             }))).ToList();

            var updateProductsResult =
                await dispenseService.EditDispenseProducts(PrescriptionId, updatedProducts);

            // Both updates are awaited before this check, so if one fails the dialog stays open
            // even though the other may already be applied.
            if (updateFinanceResult && updateProductsResult)
            {
                popupService.ShowToast(ToastType.Success);
                MudDialog.Close(DialogResult.Ok((FinanceData, products)));
            }
        }
    }

    private Task ProcessSucceded(BackendResult response, List<DispenseProduct> products)
    {
        if (response.IsSuccessful)
        {
            popupService.ShowToast(ToastType.Success);
            MudDialog.Close(DialogResult.Ok((FinanceData, products)));
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Autocomplete source returning at most 10 countries whose citizenship name contains the text;
    /// empty text returns the first 10 unfiltered.
    /// </summary>
    private async Task<IEnumerable<EesztCountry>> SearchingCitizenship(string filterValue)
    {
        var filter = new QueryObject().AddLimit(10);

        if (!string.IsNullOrEmpty(filterValue))
        {
            filter.AddFilter(nameof(EesztCountry.CitizenshipName), filterValue, FilterType.Contains);
        }

        return await baseService.GetBase<EesztCountry>(filter);
    }

    /// <summary>
    /// Filters on the name field for the chosen language, such as Name.en for English, and requires
    /// an exact match rather than a contains match.
    /// </summary>
    private async Task<IEnumerable<NeakDocumentCode>> SearchingNeakDocumentCode(string filterValue)
    {
        var filter = new QueryObject().AddLimit(10);

        if (!string.IsNullOrEmpty(filterValue))
        {
            filter.AddFilter($"{nameof(NeakDocumentCode.Name)}.{localization.ChoseLanguage().TwoLetterISOLanguageName}",
                filterValue,
                FilterType.Equal);
        }

        return await baseService.GetBase<NeakDocumentCode>(filter);
    }

    /// <summary>
    /// Save acts only on Create and Edit; for View or Delete it validates and returns without
    /// calling a service.
    /// </summary>
    public enum FinanceOperation
    {
        View,
        Create,
        Edit,
        Delete
    }
}
