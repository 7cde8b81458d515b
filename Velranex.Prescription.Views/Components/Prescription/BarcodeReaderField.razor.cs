/*
 * A Blazor input field that stores each new value and, once that value is exactly 43 characters
 * long, asks the prescription service for the data it encodes. It then clears the stored text and
 * raises BarcodeDataChanged with the result. Values of any other length are only stored, and
 * nothing is looked up.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Microsoft.AspNetCore.Components;

namespace Velranex.Prescription.Views.Components.Prescription
{
    public partial class BarcodeReaderField : FendaRaComponentBase
    {
        #region Private Members

        /// <summary>
        /// Only input of exactly this length triggers a lookup.
        /// </summary>
        private const int BARCODE_LENGTH = 43;

        /// <summary>
        /// Holds the current input between ValueChanged calls.
        /// </summary>
        private string barcode = string.Empty;

        [Inject]
        private PopupService popupService { get; set; } = default!;

        [Inject]
        private IPrescriptionService prescriptionService { get; set; } = default!;

        [Inject]
        private ILocalizationService localization { get; set; } = default!;

        #endregion

        #region Properties


        private MdpBarcode Model { get; set; } = default!;

        #endregion

        /// <summary>
        /// Invoked with the data read from a complete barcode.
        /// </summary>
        [Parameter]
        public EventCallback<MdpBarcode> BarcodeDataChanged { get; set; }

        /// <summary>
        /// The CSS classes applied to the field.
        /// </summary>
        [Parameter]
        public string Class { get; set; } = string.Empty;

        /// <summary>
        /// The Label for name property to display in UI.
        /// </summary>
        [Parameter]
        public string Label { get; set; } = string.Empty;

        #region Methods
        private async Task<MdpBarcode> ReadBarcode(string barcode)
        {
            // Only the barcode is passed; the remaining four arguments are null.
            return await prescriptionService.GetPrescriptionDataByBarcode(barcode, null, null, null, null);
        }

        private async void ValueChanged(string value)
        {
            barcode = value;

            // For example, a 42-character value returns here, while a 43-character value goes on
            // to the lookup.
            if (barcode.Length != BARCODE_LENGTH) { return; }

            Model = await ReadBarcode(barcode);

            // The value is cleared before the callback, so the next scan starts from empty.
            barcode = string.Empty;

            await BarcodeDataChanged.InvokeAsync(Model);
        }

        #endregion
    }
}
