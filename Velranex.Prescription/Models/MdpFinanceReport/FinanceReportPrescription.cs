namespace Velranex.Prescription.Models.MdpFinanceReport
{
    /// <summary>
    /// A prescription line of a finance report, as it was reported: the prescription's identity,
    /// doctor, patient, dates and its reported products.
    /// </summary>
    public class FinanceReportPrescription
    {
        public int PrescriptionEntryId { get; set; }

        public string PrescriptionIdentity { get; set; }

        public string DoctorStampNumber { get; set; }

        public string PatientSsn { get; set; }

        public DateTimeOffset PatientBirthDate { get; set; }

        public DateTimeOffset PrescriptionCreateDate { get; set; }

        public DateTimeOffset PrescriptionRedeemDate { get; set; }

        public List<FinanceReportProduct> Products { get; set; } = new();
    }
}
