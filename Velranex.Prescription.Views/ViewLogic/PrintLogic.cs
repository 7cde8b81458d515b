/*
 * Prints dispense receipts after the user confirms in a yes/no dialog. Both public methods show
 * the dialog, fetch the receipt stream from IDispenseService for one id or a list of ids, and pass
 * a non-null stream to PrintStream. PrintStream detects the browser on every call. For Firefox and
 * unrecognised browsers it opens the stream as a file through the JavaScript service. For other
 * browsers it base64-encodes a MemoryStream and hands it to the printing library as a PDF, with a
 * localized modal message. The class is registered as scoped, so it shares its services with the
 * rest of the scope.
 */
using Append.Blazor.Printing;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;

namespace Velranex.Prescription.Views.ViewLogic
{
    /// <summary>
    /// Kiadási bizonylatok nyomtatását végző logika
    /// </summary>
    public class PrintLogic
    {
        private readonly IDispenseService dispenseService;
        private readonly IPrintingService printingService;
        private readonly IJavaScriptService jsService;
        private readonly ILocalizationService localization;
        private readonly IPrescriptionService prescriptionService;
        private readonly PopupService popupService;

        /// <inheritdoc cref="PrintLogic"/>
        public PrintLogic(IDispenseService dispenseService, IPrintingService printingService, IJavaScriptService jsService, ILocalizationService localization, IPrescriptionService prescriptionService, PopupService popupService)
        {
            this.dispenseService = dispenseService;
            this.printingService = printingService;
            this.jsService = jsService;
            this.localization = localization;
            this.prescriptionService = prescriptionService;
            this.popupService = popupService;
        }

        /// <summary>
        /// A megadott kiadás azonosítók alapján nyomtatja a kiadási bizonylatot
        /// </summary>
        public async Task PrintFileByIds(List<int> successUploadIds)
        {
            // An empty id list returns at once without showing the dialog. A single id passed to
            // PrintFileById, by contrast, always shows the dialog.
            if (successUploadIds.Count > 0)
            {
                var result = await popupService.ShowMessageDialog<PrescriptionLanguageModel>(Core.Models.General.Popup.DialogType.YesNo, x => x.OperationsDispense.PrintOrDownloadDispense);

                // Any answer other than Yes ends the method without fetching the receipt.
                if (result == Core.Models.General.Popup.PopupDialogResult.Yes)
                {
                    // The whole id list goes to one GetDispenseReceipt call, so a single stream is
                    // printed for all of the ids.
                    var stream = await dispenseService.GetDispenseReceipt(successUploadIds);
                    if (stream != null)
                        await PrintStream(stream);
                }
            }
        }


        /// <summary>
        /// A megadott kiadás azonosító alapján nyomtatja a kiadási bizonylatot
        /// </summary>
        public async Task PrintFileById(int successUploadId)
        {
            // The same confirmation text is used here as in the multi-id method.
            var result = await popupService.ShowMessageDialog<PrescriptionLanguageModel>(Core.Models.General.Popup.DialogType.YesNo, x => x.OperationsDispense.PrintOrDownloadDispense);
            //ha kéri
            if (result == Core.Models.General.Popup.PopupDialogResult.Yes)
            {
                // This calls the single-id overload of GetDispenseReceipt.
                var stream = await dispenseService.GetDispenseReceipt(successUploadId);

                //ellenőrzöm, hogy létezik-e
                if (stream != null)
                    await PrintStream(stream);
            }
        }

        /// <summary>
        /// Streamet nyomtat, Firefox és egyéb böngészők esetén fájlként nyitja meg.
        /// </summary>
        private async Task PrintStream(Stream stream)
        {
            var browserType = await jsService.IdentifyBrowser();

            // Firefox and unrecognised browsers take the file-open path. Every other detected
            // browser goes to the print dialog.
            if (browserType == BrowserType.FireFox || browserType == BrowserType.Other)
            {
                // The stream is handed to the JavaScript service as a file with the fixed name
                // given here.
                await jsService.OpenFile(stream, "kiadas.pdf");
            }
            else
            {
                string rawBase64 = string.Empty;
                // The base64 text is filled only when the receipt arrives as a MemoryStream.
                // ToArray copies its whole buffer regardless of the current Position, so encoding
                // starts from the first byte.
                if (stream is MemoryStream ms)
                {
                    rawBase64 = System.Convert.ToBase64String(ms.ToArray());
                }

                //Fájl megnyitása nyomtatásra
                await this.printingService.Print(new PrintOptions(rawBase64)
                {
                    ModalMessage = localization.GetString<PrescriptionLanguageModel>(x => x.OperationsPrescription.PrintOrDownloadDispenseMessage),
                    ShowModal = true,
                    Base64 = true,
                    Type = PrintType.Pdf
                });
            }
        }

    }
}
