namespace Velranex.Prescription.Shared.Common
{
    /// <summary>
    /// The status of a medical-device prescription in EESZT.
    /// </summary>
    public enum MedicalDevicePrescriptionStatus
    {
        Active,
        Booked,
        PartiallyDispensed,
        Dispensed,
        Revoked,
        Expired
    }
}
