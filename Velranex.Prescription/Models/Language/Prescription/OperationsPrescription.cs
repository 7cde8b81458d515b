namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the OperationsPrescription part of the Prescription module.
    /// </summary>
    public class PrescriptionOperationsPrescriptionLM
    {
        public string PrintOrDownloadDispenseMessage { get; set; } = nameof(PrintOrDownloadDispenseMessage);
    }
}
