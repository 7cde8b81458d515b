namespace Velranex.Prescription.Shared.Common
{
    /// <summary>
    /// What the prescription form is opened for.
    /// </summary>
    public enum PrescriptionOperation
    {
        View,
        Create,
        Edit
    }
}
