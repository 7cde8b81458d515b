using Velranex.Core.Models.Language;

namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the Prescription module: prescriptions, EESZT, booking and dispensing. Every text
    /// defaults to its own property name, so a missing translation shows the key.
    /// </summary>
    public class PrescriptionLanguageModel : LanguageModelBase
    {
        public PrescriptionCommonOperationLM CommonOperation { get; set; } = new();
        public PrescriptionDialogsLM Dialogs { get; set; } = new();
        public PrescriptionGeneralLM General { get; set; } = new();
        public PrescriptionMenuLM Menu { get; set; } = new();
        public PrescriptionOperationsDispenseLM OperationsDispense { get; set; } = new();
        public PrescriptionOperationsPrescriptionLM OperationsPrescription { get; set; } = new();
        public PrescriptionPrescriptionListLM PrescriptionList { get; set; } = new();
    }
}
