/*
 * Labels of the report view, with two nested groups for the financial data and the products. Both
 * groups are created with new(), so they are never null on a fresh model, and the plain texts
 * default to their property names.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the Report part of the Report module.
    /// </summary>
    public class ReportReportLM
    {
        /// <summary>
        /// The nested groups hold one or two labels each, and their keys, such as DoctorStampNumber
        /// and NeakFinancialCode, match property names of FinanceData and DispenseProduct.
        /// </summary>
        public ReportReportFinancialDataLM FinancialData { get; set; } = new();
        public ReportReportProductsLM Products { get; set; } = new();
        /// <summary>
        /// DateRange is one label here, while the selectors label StartDate and EndDate separately.
        /// </summary>
        public string DateRange { get; set; } = nameof(DateRange);
        public string Description { get; set; } = nameof(Description);
        public string DispenseTimestamp { get; set; } = nameof(DispenseTimestamp);
        public string DispensedProducts { get; set; } = nameof(DispensedProducts);
        public string EesztOrNeakId { get; set; } = nameof(EesztOrNeakId);
        public string PatientIdBirthDate { get; set; } = nameof(PatientIdBirthDate);
        public string PrescriptionFinancialBaseData { get; set; } = nameof(PrescriptionFinancialBaseData);
        public string PrescriptionId { get; set; } = nameof(PrescriptionId);
        public string PrescriptionTimestamp { get; set; } = nameof(PrescriptionTimestamp);
        public string State { get; set; } = nameof(State);
        public string Transaction { get; set; } = nameof(Transaction);
        public string TttCode { get; set; } = nameof(TttCode);
    }

    /// <summary>
    /// Texts of Report / FinancialData.
    /// </summary>
    public class ReportReportFinancialDataLM
    {
        public string DoctorStampNumber { get; set; } = nameof(DoctorStampNumber);
    }

    /// <summary>
    /// Texts of Report / Products.
    /// </summary>
    public class ReportReportProductsLM
    {
        public string NeakFinancialCode { get; set; } = nameof(NeakFinancialCode);
        public string NeakLegalType { get; set; } = nameof(NeakLegalType);
    }
}
