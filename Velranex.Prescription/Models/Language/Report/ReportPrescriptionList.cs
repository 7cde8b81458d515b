/*
 * Labels of the prescription list inside a report, with a Finance group created by new() for the
 * price labels. FinancialData here is a plain string label, while Finance is the nested group.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the ReportPrescriptionList part of the Report module.
    /// </summary>
    public class ReportReportPrescriptionListLM
    {
        public ReportReportPrescriptionListFinanceLM Finance { get; set; } = new();
        public string FinancialData { get; set; } = nameof(FinancialData);
        public string LastElementNotRemoveableTooltip { get; set; } = nameof(LastElementNotRemoveableTooltip);
        public string ProductBaseData { get; set; } = nameof(ProductBaseData);
    }

    /// <summary>
    /// Texts of ReportPrescriptionList / Finance.
    /// </summary>
    public class ReportReportPrescriptionListFinanceLM
    {
        /// <summary>
        /// QuasiPayablePrice is its own key beside PayablePrice, just as QuasiChargeFee is its own
        /// key beside ChargeFee in the view report dialog.
        /// </summary>
        public string Data { get; set; } = nameof(Data);
        public string GrossProductPrice { get; set; } = nameof(GrossProductPrice);
        public string NeakGrossProductPrice { get; set; } = nameof(NeakGrossProductPrice);
        public string NeakGrossSubsidization { get; set; } = nameof(NeakGrossSubsidization);
        public string PayablePrice { get; set; } = nameof(PayablePrice);
        public string Prices { get; set; } = nameof(Prices);
        public string QuasiPayablePrice { get; set; } = nameof(QuasiPayablePrice);
    }
}
