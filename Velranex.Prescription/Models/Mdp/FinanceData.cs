namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// The NEAK financing data of a dispensed prescription: the prescribing doctor's stamp number
    /// and praxis code, and the patient as NEAK identifies them (document code "01" TAJ, "04"
    /// passport, "99" other; citizenship as a country code).
    /// </summary>
    public class FinanceData
    {
        public bool ExpressPrescription { get; set; }

        public string DoctorStampNumber { get; set; }

        public string DoctorPraxisOrganizationCode { get; set; }

        public string PatientSsn { get; set; }

        public string PatientDocumentCode { get; set; }

        public string PatientCitizenshipCode { get; set; }

        public DateTime? PatientBirthDate { get; set; }
    }
}
