using Velranex.Core.Models.Language;

namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the NEAK finance reports of the Prescription module. Every text defaults to its
    /// own property name, so a missing translation shows the key.
    /// </summary>
    public class ReportLanguageModel : LanguageModelBase
    {
        public ReportCreateReportDataFormLM CreateReportDataForm { get; set; } = new();
        public ReportDecadeSelectLM DecadeSelect { get; set; } = new();
        public ReportDialogsLM Dialogs { get; set; } = new();
        public ReportPrescriptionSelectorLM PrescriptionSelector { get; set; } = new();
        public ReportReportLM Report { get; set; } = new();
        public ReportReportInvalidPrescriptionLM ReportInvalidPrescription { get; set; } = new();
        public ReportReportListLM ReportList { get; set; } = new();
        public ReportReportPrescriptionListLM ReportPrescriptionList { get; set; } = new();
        public ReportReportValidPrescriptionListLM ReportValidPrescriptionList { get; set; } = new();
    }
}
