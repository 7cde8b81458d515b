namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Role of a doctor in the care of a patient.
    /// </summary>
    public enum PatientDoctorRelationshipType
    {
        GeneralPractitioner,
        Specialist,
        Consultant
    }
}
