/*
 * Edits the products of a dispense record, which the parent binds through Data and
 * DispensedProducts. If no product list was passed in, one entry is built for each prescription
 * product. Items can then be added or removed, and every change is sent back through
 * DispensedProductsChanged. Each product component reports its errors to ProductValidationChanged.
 * IsValid combines those errors, a timestamp rule and the form state, and Validate opens all
 * panels when validation fails.
 */
using AutoMapper;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Models.Mdp;

using Microsoft.AspNetCore.Components;
using MudBlazor;

using Velranex.Core.Views.Components.Base;
using Velranex.Prescription.Validators;
using Velranex.Prescription.Models.Language;
using Velranex.Core.Models.Language;
using Velranex.Prescription.Shared.Common;
using Velranex.Core.Views.Helpers.Converters;

namespace Velranex.Prescription.Views.Components.Dispense
{
    public partial class Dispense : FendaRaComponentBase
    {
        [Inject]
        private IMapper mapper { get; set; }

        [Inject]
        private IBaseService baseService { get; set; } = null!;

        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        [Inject]
        private PopupService popupService { get; set; }

        private MudExpansionPanels ProductsPanels;

        private MudForm mudform;

        private DispenseValidator dispenseValidator;

        private bool isLoading;

        public enum DispenseOperation
        {
            View,
            Booking,
            Create,
            Edit
        }

        [Parameter]
        public DispenseOperation Operation { get; set; }

        [Parameter]
        public List<PrescriptionProduct> PrescriptionProducts { get; set; } = new();

        [Parameter]
        public DispenseData Data { get; set; }

        [Parameter]
        public EventCallback<DispenseData> DataChanged { get; set; }

        [Parameter]
        public List<ProductBase<DispenseProduct>> DispensedProducts { get; set; } = new();

        [Parameter]
        public EventCallback<List<ProductBase<DispenseProduct>>> DispensedProductsChanged { get; set; }

        /// <summary>
        /// Holds the latest error list for each product component. An empty array means that
        /// component passed.
        /// </summary>
        private Dictionary<DispenseProductComponent, string[]> validationErrors = new();

        /// <summary>
        /// The editor is invalid if any component reports an error, or if any product not marked
        /// Delete was dispensed before Data.DispenseTimestamp (for example, 09:00 against a
        /// dispense at 10:00), or if the form itself is invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Ellenörzés, hogy minden tétel validációja sikeres volt-e
                if (validationErrors.Values.Any(e => e.Length > 0))
                {
                    return false;
                }

                // Ellenörzés, hogy minden tételt átvételének ideje nem előzheti meg a kiadás idejét
                if (DispensedProducts.Any(dp => dp.Operation != ProductOperation.Delete && dp.Product.DispensedAt < Data.DispenseTimestamp))
                {
                    return false;
                }

                // Reached only when both item checks pass, so the form's own field validation
                // decides the result.
                return mudform.IsValid;
            }
        }

        protected override void OnInitialized()
        {
            isLoading = true;

            dispenseValidator = new(localization);

            // Ha nem volt át adva nem üres rendelés tételt listája, akkor generáljuk
            if (DispensedProducts.Count == 0)
            {
                // Each prescription product is mapped to a DispenseProduct and marked Create, so
                // it is treated as a new item.
                PrescriptionProducts.ForEach(pp => DispensedProducts.Add(
                        new ProductBase<DispenseProduct>(mapper.Map<DispenseProduct>(pp), Shared.Common.ProductOperation.Create))
                );
            }

            isLoading = false;
        }

        private void ProductValidationChanged((DispenseProductComponent, string[]) validationParameter)
        {
            // Indexing replaces the component's earlier errors instead of appending to them, so
            // each component has one entry.
            validationErrors[validationParameter.Item1] = validationParameter.Item2;
        }

        /// <summary>
        /// Items marked Create are dropped from the list outright. Any other item stays in the list
        /// marked Delete, so the save step can remove it.
        /// </summary>
        private async void RemoveProduct(ProductBase<DispenseProduct> product)
        {
            if (product.Operation == ProductOperation.Create)
            {
                // Ha ez egy hozzáadott tétel volt, akkor eltávolítjuk
                this.DispensedProducts.Remove(product);
                // Its errors go with it, or IsValid would stay false after the item is gone.
                foreach (var component in validationErrors.Keys.Where(c => c.Product == product.Product).ToList())
                    validationErrors.Remove(component);
            }
            else
            {
                // Ha ez egy már létező tétel volt, akkor töröltet jelölünk, hogy ezután a mentésnél eltávolítjuk.
                product.Operation = ProductOperation.Delete;
            }

            // The parent receives the same list instance, which has been changed in place.
            await DispensedProductsChanged.InvokeAsync(this.DispensedProducts);
        }

        private async Task AddProduct()
        {
            // Adds an empty product marked Create, which RemoveProduct would later drop outright
            // rather than mark Delete.
            this.DispensedProducts.Add(new(new(), ProductOperation.Create));

            await DispensedProductsChanged.InvokeAsync(this.DispensedProducts);

            // Validates the form right away, so the new empty item's fields are checked as soon as
            // it appears.
            await mudform.Validate();
        }

        public async Task Validate()
        {
            await mudform.Validate();

            if (!mudform.IsValid)
            {
                // Opens every product panel so that errors inside collapsed panels become visible.
                await ProductsPanels.ExpandAllAsync();
            }
        }
    }
}
