using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Shared.Common;
using Velranex.Prescription.Validators;

namespace Velranex.Prescription.Views.Components.Prescription
{
    using PrescriptionProductModel = Velranex.Prescription.Models.Mdp.PrescriptionProduct;

    /// <summary>
    /// The medical-device prescription form: doctor, submitter (when EESZT gave one), base data,
    /// product lines, state change, specialist recommendation and patient. Added lines are New;
    /// removing a stored line marks it Delete, removing a new one drops it. Only a new
    /// prescription takes its patient from the chosen user's profile; a stored one keeps its own.
    /// Validate checks the whole prescription with the module's validators and lists what is
    /// missing.
    /// </summary>
    public partial class Prescription : ComponentBase
    {
        private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

        [Inject] private ILocalizationService localization { get; set; } = null!;

        [Inject] private IConfiguration config { get; set; } = null!;

        [Parameter] public bool ReadOnly { get; set; }

        [Parameter] public PrescriptionOperation Operation { get; set; }

        [Parameter] public PrescriptionData Data { get; set; } = new();

        [Parameter] public EventCallback<PrescriptionData> DataChanged { get; set; }

        [Parameter] public List<ProductBase<PrescriptionProductModel>> Products { get; set; } = new();

        [Parameter] public EventCallback<List<ProductBase<PrescriptionProductModel>>> ProductsChanged { get; set; }

        private List<string> validationErrors = new();

        protected override void OnParametersSet()
        {
            Data ??= new PrescriptionData();
            Products ??= new List<ProductBase<PrescriptionProductModel>>();
            // The doctor and patient sections edit these objects in place.
            Data.Doctor ??= new Doctor();
            Data.Patient ??= new Patient();
        }

        /// <summary>
        /// A new prescription starts with its issue time and one empty line to fill.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if (Operation != PrescriptionOperation.Create)
                return;

            if (Data.PrescriptionTimestamp == default)
                Data.PrescriptionTimestamp = DateTimeOffset.Now;
            if (Products.Count == 0)
            {
                Products.Add(new ProductBase<PrescriptionProductModel>(new PrescriptionProductModel(), ProductOperation.New));
                await ProductsChanged.InvokeAsync(Products);
            }
        }

        /// <summary>
        /// Checks the base data and doctor, every line not marked for deletion (at least one is
        /// needed) and the patient; true when all pass. The messages of the failures are shown
        /// above the form.
        /// </summary>
        public bool Validate()
        {
            var errors = new List<string>();

            errors.AddRange(new PrescriptionValidator(localization).Validate(Data).Errors.Select(x => x.ErrorMessage));

            var productValidator = new PrescriptionProductValidator(localization);
            var activeProducts = Products.Where(x => x.Operation != ProductOperation.Delete).ToList();
            if (activeProducts.Count == 0)
                errors.Add(localization.GetString<Models.Language.PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.ProductRequired));
            foreach (var product in activeProducts)
                errors.AddRange(productValidator.Validate(product).Errors.Select(x => x.ErrorMessage));

            var validatorsSettings = config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>();
            if (Data.Patient == null)
                errors.Add(localization.GetString<Models.Language.PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.PatientData) + ": " + localization.GetString<Core.Models.Language.CoreLanguageModel>(x => x.General.MustBeFilled));
            else
                errors.AddRange(new PatientDataValidator(localization, validatorsSettings).Validate(Data.Patient).Errors.Select(x => x.ErrorMessage));

            validationErrors = errors.Distinct().ToList();
            StateHasChanged();
            return validationErrors.Count == 0;
        }

        private async Task AddProduct()
        {
            Products.Add(new ProductBase<PrescriptionProductModel>(new PrescriptionProductModel(), ProductOperation.New));
            await ProductsChanged.InvokeAsync(Products);
        }

        private async Task RemoveProduct(ProductBase<PrescriptionProductModel> product)
        {
            if (product.Operation == ProductOperation.New)
                Products.Remove(product);
            else
                product.Operation = ProductOperation.Delete;

            await ProductsChanged.InvokeAsync(Products);
        }
    }
}
