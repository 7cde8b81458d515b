namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the OperationsDispense part of the Prescription module.
    /// </summary>
    public class PrescriptionOperationsDispenseLM
    {
        public string PrintOrDownloadDispense { get; set; } = nameof(PrintOrDownloadDispense);
    }
}
