/*
 * Code-behind for a Blazor component that edits one dispensed product against the prescription
 * products it may fulfil. On initialisation it reads a dispense deadline from configuration,
 * builds the validator and loads legal types ordered by name. It then calls RefreshData, which
 * picks a medical device for the product's Ttt code that is valid on the dispense date and loads
 * that device's subsidization options. The Selected* properties keep no copy of their own and
 * write straight into Product as code/name pairs. User edits are reported to the parent through
 * ProductChanged and OperationChanged, and form errors through Validated.
 */
using AutoMapper;

using Velranex.Core.Interfaces.Services;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Validators.Base;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Validators;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;

using MudBlazor;

namespace Velranex.Prescription.Views.Components.Dispense
{
    public partial class DispenseProductComponent : FendaRaComponentBase
    {
        [Inject]
        private FendaRaConfiguration Config { get; set; }

        [Inject]
        private IMapper mapper { get; set; }

        [Inject]
        private IDispenseService dispenseService { get; set; }

        [Inject]
        private ILocalizationService localizationService { get; set; }

        [Inject]
        private IBaseService baseService { get; set; }

        [Inject]
        private PopupService popupService { get; set; }

        [CascadingParameter(Name = "MudFormRef")]
        public MudForm Form { get; set; }

        /// <summary>
        /// Name of the configuration section that holds the dispense deadline.
        /// </summary>
        private const string CONFIG_MDP = "Mdp";

        private const string DISPENSE_DEADLINE = "DispenseDeadline";

        private bool isLoading = false;

        [Parameter]
        public DispenseProduct Product { get; set; }

        /// <summary>
        /// Operation for GUI TYPE
        /// </summary>
        [Parameter]
        public ProductOperation Operation { get; set; }

        [Parameter]
        public EventCallback<DispenseProduct> ProductChanged { get; set; }

        [Parameter]
        public EventCallback<ProductOperation> OperationChanged { get; set; }

        [Parameter]
        public EventCallback<(DispenseProductComponent, string[])> Validated { get; set; }

        [CascadingParameter]
        public DateTimeOffset? ExpiryDate { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; } = false;

        [Parameter, EditorRequired]
        public IEnumerable<PrescriptionProduct> PrescriptionProducts { get; set; }

        [Parameter, EditorRequired]
        public DateTimeOffset? DispenseTimestamp { get; set; }

        private List<Subsidization> subsidizationList = new List<Subsidization>();

        private List<EesztLegalType> legalTypeList = new List<EesztLegalType>();

        private EesztMedicalDevice selectedMedicalDevice;

        private PrescriptionProduct selectedPrescriptionProduct;

        private DispenseProductValidator dispenseProductValidator;

        private readonly string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

        protected override async Task OnInitializedAsync()
        {
            isLoading = true;

            // GetValue<int> yields 0 when the key is absent, so a missing setting gives the
            // validator a deadline of 0.
            int dispenseDeadline = Config.Configuration
                .GetSection(CONFIG_MDP)
                .GetValue<int>(DISPENSE_DEADLINE);

            dispenseProductValidator = new DispenseProductValidator(localizationService, DispenseTimestamp, dispenseDeadline);

            QueryObject queryObject = new QueryObject();

            // DispensedAt defaults to the current time before RefreshData, because RefreshData
            // filters device validity on this value.
            Product.DispensedAt ??= DateTime.Now;

            queryObject.AddOrder("Name");
            legalTypeList = await baseService.GetBase<EesztLegalType>(queryObject);

            if (Product.DispenseTitle is not null && legalTypeList is not null)
            {
                // Assigning through the property rebuilds DispenseTitle with the localized name of
                // the matched legal type; if no code matches, DispenseTitle is cleared.
                SelectedLegalType = legalTypeList.FirstOrDefault(t => t.Code == Product.DispenseTitle.Code) ?? null;
            }


            await RefreshData();

            // Stays null when no prescription product has the product's
            // PrescriptionProductEntryId.
            selectedPrescriptionProduct = PrescriptionProducts
                .Where(pp => pp.EntryId == Product.PrescriptionProductEntryId)
                .FirstOrDefault();

            isLoading = false;
        }

        // MudForm ErrorsChanged
        private async Task ErrorsChanged(string[] errors)
        {
            // The product counts as invalid whenever the form reports at least one error.
            Product.IsInvalid = errors.Any();
            await Validated.InvokeAsync((this, errors));
        }

        private async Task SelectedPrescriptionProductChanged(PrescriptionProduct prescriptionProduct)
        {
            // Copies the chosen prescription product's values into the existing Product instance,
            // so RefreshData then looks up devices using the mapped Ttt.
            mapper.Map(prescriptionProduct, Product);

            selectedPrescriptionProduct = prescriptionProduct;

            await RefreshData();
        }

        private async Task SelectedMedicalDeviceChanged(EesztMedicalDevice device)
        {
            SelectedMedicalDevice = device;

            // An operation of NoChange is kept; any other value becomes ModifyProduct. The same
            // rule appears in DispensedAtChanged and ValueChangedAsync.
            Operation = Operation == ProductOperation.NoChange ? ProductOperation.NoChange : ProductOperation.ModifyProduct;
            await ProductChanged.InvokeAsync(Product);
            await OperationChanged.InvokeAsync(Operation);

            // Replaces the options for the new device; SelectedSubsidization shows null if the
            // stored category code is not in the new list.
            subsidizationList = await dispenseService.GetDispenseSubsidization(device.EntryId);
        }

        /// <summary>
        /// Prefers the Ttt name, falls back to the Iso name, and gives an empty string when the
        /// product has neither.
        /// </summary>
        private static string GetPrescriptionProductString(PrescriptionProduct prescriptionProduct)
        {
            if (prescriptionProduct.Ttt is not null)
                return prescriptionProduct.Ttt.Name;

            if (prescriptionProduct.Iso is not null)
                return prescriptionProduct.Iso.Name;

            return string.Empty;
        }

        /// <summary>
        /// Does nothing to the device or subsidization list when Product has no Ttt, but still
        /// revalidates the form.
        /// </summary>
        private async Task RefreshData()
        {
            if (Product.Ttt is not null)
            {
                QueryObject queryObject = new QueryObject();

                // An empty Ttt code adds no code filter, so only the validity window and the limit
                // apply.
                if (!string.IsNullOrEmpty(Product.Ttt.Code))
                    queryObject.AddFilter("Ttt", Product.Ttt.Code);

                // These two filters keep devices whose ValidFrom..ValidTo interval contains
                // DispensedAt.
                queryObject.AddFilter("ValidFrom", Product.DispensedAt, FilterType.LessOrEqual);
                queryObject.AddFilter("ValidTo", Product.DispensedAt, FilterType.GreaterOrEqual);


                queryObject.AddLimit(10);

                var medicalDevices = await baseService.GetBase<EesztMedicalDevice>(queryObject);

                // The first of at most ten results is taken. If none is found, the setter sets
                // Product.Ttt to null and the previous subsidization list is left as it was.
                SelectedMedicalDevice = medicalDevices.FirstOrDefault();

                if(SelectedMedicalDevice is not null)
                {
                    subsidizationList = await dispenseService.GetDispenseSubsidization(SelectedMedicalDevice.EntryId);
                }
            }

            // Null-conditional because the cascading form may not be supplied.
            Form?.Validate();
        }

        //MudAutocomplete
        private async Task<IEnumerable<EesztMedicalDevice>> GetMedicalDevice(string value)
        {
            var queryObject = new QueryObject();

            if (!string.IsNullOrEmpty(value))
                queryObject.AddFilter($"Name.{localizationService.ChoseLanguage().TwoLetterISOLanguageName}", value);

            // Validity here is checked against DispenseTimestamp, whereas RefreshData uses
            // Product.DispensedAt.
            queryObject.AddFilter("ValidFrom", DispenseTimestamp, FilterType.LessOrEqual);
            queryObject.AddFilter("ValidTo", DispenseTimestamp, FilterType.GreaterOrEqual);

            queryObject.AddLimit(10);

            return await baseService.GetBase<EesztMedicalDevice>(queryObject);
        }

        //MudAutocomplete
        private Task<IEnumerable<PrescriptionProduct>> GetPrescriptionProduct(string value)
            => Task.FromResult(PrescriptionProducts
            .Where(p => p.Ttt != null && p.Ttt.Name.Contains(value ?? string.Empty) || p.Iso != null && p.Iso.Name.Contains(value ?? string.Empty))
            .Select(p => p));

        /// <summary>
        /// Property SelectedLegalType
        /// </summary>
        private EesztLegalType SelectedLegalType
        {
            // Looks up the legal type by the code stored on Product and gives null when the title
            // or the list is missing.
            get
            {
                if (Product.DispenseTitle == null || legalTypeList == null)
                    return null;

                return legalTypeList.FirstOrDefault(x => x.Code == Product.DispenseTitle.Code);
            }

            set
            {
                // A null selection clears the title. Otherwise a new pair is built whose Name is
                // the localized legal type name.
                if (value is null)
                {
                    Product.DispenseTitle = null;
                }
                else
                {
                    Product.DispenseTitle = new CodeNamePair
                    {
                        Code = value.Code,
                        Id = value.EntryId,
                        Name = localizationService.GetString(value.Name)
                    };
                }
            }
        }

        /// <summary>
        /// Property SelectedSubsidization
        /// </summary>
        private Subsidization SelectedSubsidization
        {
            get
            {
                // Matching is by subsidization category code, so the getter depends on
                // subsidizationList holding the current device's options.
                if (Product.SubsidizationCategory == null || subsidizationList == null)
                    return null;

                return subsidizationList.FirstOrDefault(x => x.SubsidizationCategory.Code == Product.SubsidizationCategory.Code);
            }

            set
            {
                // Clearing the category also clears FinancialInfo, so no stale prices remain.
                if (value is null)
                {
                    Product.SubsidizationCategory = null;
                    Product.FinancialInfo = null;
                }
                else
                {
                    Product.SubsidizationCategory = new CodeNamePair
                    {
                        Code = value.SubsidizationCategory.Code,
                        Id = value.SubsidizationCategory.Id,
                        Name = value.SubsidizationCategory.Name
                    };

                    // Copies the four price fields into a new FinancialInfo instance rather than
                    // sharing the option's object.
                    Product.FinancialInfo = new FinancialInfo
                    {
                        ChargeFee = value.FinancialInfo.ChargeFee,
                        QuasiChargeFee = value.FinancialInfo.QuasiChargeFee,
                        Subsidization = value.FinancialInfo.Subsidization,
                        TotalPrice = value.FinancialInfo.TotalPrice,
                    };
                }
            }
        }

        /// <summary>
        /// Property SelectedMedicalDevice
        /// </summary>
        private EesztMedicalDevice SelectedMedicalDevice
        {
            get { return selectedMedicalDevice; }
            // Besides storing the device, the setter rewrites Product.Ttt: code from the device's
            // Ttt, Id from its EntryId, and the localized device name.
            set
            {
                selectedMedicalDevice = value;

                if (value is null)
                {
                    Product.Ttt = null;
                }
                else
                {
                    Product.Ttt = new CodeNamePair
                    {
                        Code = value.Ttt,
                        Id = value.EntryId,
                        Name = localizationService.GetString(value.Name)
                    };
                }
            }

        }

        /// <summary>
        /// Gives the product an empty FinancialInfo and revalidates so that any rules on it run at
        /// once.
        /// </summary>
        private void AddFinancialInfo()
        {
            Product.FinancialInfo = new FinancialInfo();
            Form?.Validate();
        }

        private async Task DispensedAtChanged(DateTime? dateTime)
        {
            // Returns early when the date is unchanged, which avoids a reload and an extra change
            // notification.
            if (Product.DispensedAt.Equals(dateTime))
                return;

            isLoading = true;
            Product.DispensedAt = dateTime;
            // The subsidization depends on the device valid at the old date, so it is cleared
            // before the device is looked up again.
            SelectedSubsidization = null;

            await RefreshData();

            await ProductChanged.InvokeAsync(Product);

            Operation = Operation == ProductOperation.NoChange ? ProductOperation.NoChange : ProductOperation.ModifyProduct;
            await OperationChanged.InvokeAsync(Operation);

            isLoading = false;
        }

        /// <summary>
        /// Runs the caller's assignment to Product, then notifies the parent of the product and of
        /// the adjusted operation in that order.
        /// </summary>
        private async Task ValueChangedAsync(Action setter)
        {
            setter.Invoke();

            await ProductChanged.InvokeAsync(Product);

            Operation = Operation == ProductOperation.NoChange ? ProductOperation.NoChange : ProductOperation.ModifyProduct;
            await OperationChanged.InvokeAsync(Operation);
        }
    }
}
