/*
 * Holds the flat default texts of the Prescription module's prescription list. It has thirty-one
 * strings, each starting as its own property name through nameof, and no nested objects, so every
 * text is a single property read away.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the PrescriptionList part of the Prescription module.
    /// </summary>
    public class PrescriptionPrescriptionListLM
    {
        /// <summary>
        /// BarcodeNotFound and ScanBarcode are texts only; no barcode handling happens in this
        /// class.
        /// </summary>
        public string BarcodeNotFound { get; set; } = nameof(BarcodeNotFound);
        public string Bno { get; set; } = nameof(Bno);
        public string Book { get; set; } = nameof(Book);
        public string Dispense { get; set; } = nameof(Dispense);
        public string EditBooking { get; set; } = nameof(EditBooking);
        public string EditDispense { get; set; } = nameof(EditDispense);
        public string EditPrescription { get; set; } = nameof(EditPrescription);
        public string EditRemark { get; set; } = nameof(EditRemark);
        public string EesztId { get; set; } = nameof(EesztId);
        public string EesztImport { get; set; } = nameof(EesztImport);
        public string EesztLogin { get; set; } = nameof(EesztLogin);
        /// <summary>
        /// EesztLoginFailed and EesztLoginSucceeded are two texts with separate defaults. This
        /// class holds no login state that would choose between them.
        /// </summary>
        public string EesztLoginFailed { get; set; } = nameof(EesztLoginFailed);
        public string EesztLoginSucceeded { get; set; } = nameof(EesztLoginSucceeded);
        public string EesztPrescriptions { get; set; } = nameof(EesztPrescriptions);
        public string Finance { get; set; } = nameof(Finance);
        public string NeakId { get; set; } = nameof(NeakId);
        public string NewPrescription { get; set; } = nameof(NewPrescription);
        public string NoEesztOrganization { get; set; } = nameof(NoEesztOrganization);
        public string Patient { get; set; } = nameof(Patient);
        public string PrescriptionTimestamp { get; set; } = nameof(PrescriptionTimestamp);
        public string PrintReceipt { get; set; } = nameof(PrintReceipt);
        public string Remark { get; set; } = nameof(Remark);
        public string ScanBarcode { get; set; } = nameof(ScanBarcode);
        public string State { get; set; } = nameof(State);
        /// <summary>
        /// StateBooked, StateDispensed and StateRecorded are label strings beside State. No state
        /// value is stored here to pick one of them.
        /// </summary>
        public string StateBooked { get; set; } = nameof(StateBooked);
        public string StateDispensed { get; set; } = nameof(StateDispensed);
        public string StateRecorded { get; set; } = nameof(StateRecorded);
        public string ValidTo { get; set; } = nameof(ValidTo);
        public string ViewDispense { get; set; } = nameof(ViewDispense);
        /// <summary>
        /// ViewDispense, ViewFinance and ViewPrescription sit beside the Dispense, Finance and
        /// EditPrescription texts as separate properties, each with its own default.
        /// </summary>
        public string ViewFinance { get; set; } = nameof(ViewFinance);
        public string ViewPrescription { get; set; } = nameof(ViewPrescription);
    }
}
