/*
 * Holds the default texts of the Prescription module's CommonOperation screens as a small tree.
 * PrescriptionCommonOperationLM owns one instance of each of four leaf classes, and every leaf
 * string starts as its own property name through nameof. Every property is filled by its
 * initializer, so a fresh tree can be read to any depth without null checks. A value set later
 * through the public setters replaces the name.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the CommonOperation part of the Prescription module.
    /// </summary>
    public class PrescriptionCommonOperationLM
    {
        /// <summary>
        /// Target-typed new() runs for each PrescriptionCommonOperationLM instance, so two parents
        /// never share one child object.
        /// </summary>
        public PrescriptionCommonOperationEesztUserPageLM EesztUserPage { get; set; } = new();
        public PrescriptionCommonOperationEeszteSzigFrameLM EeszteSzigFrame { get; set; } = new();
        public PrescriptionCommonOperationOperationDataLM OperationData { get; set; } = new();
        public PrescriptionCommonOperationPatientDataLM PatientData { get; set; } = new();
    }

    /// <summary>
    /// Texts of CommonOperation / EesztUserPage.
    /// </summary>
    public class PrescriptionCommonOperationEesztUserPageLM
    {
        /// <summary>
        /// nameof is resolved at compile time, so this default is the literal "OrganizationId".
        /// Renaming the property changes the default text with it.
        /// </summary>
        public string OrganizationId { get; set; } = nameof(OrganizationId);
        /// <summary>
        /// OrganizationName also exists in PrescriptionCommonOperationOperationDataLM. Both default
        /// to "OrganizationName", so the default text alone cannot tell them apart.
        /// </summary>
        public string OrganizationName { get; set; } = nameof(OrganizationName);
        public string OrganizationUnitId { get; set; } = nameof(OrganizationUnitId);
        public string OrganizationUnitName { get; set; } = nameof(OrganizationUnitName);
        public string UserId { get; set; } = nameof(UserId);
        public string UserName { get; set; } = nameof(UserName);
    }

    /// <summary>
    /// Texts of CommonOperation / EeszteSzigFrame.
    /// </summary>
    public class PrescriptionCommonOperationEeszteSzigFrameLM
    {
        public string EesztLogin { get; set; } = nameof(EesztLogin);
        public string FollowInstructions { get; set; } = nameof(FollowInstructions);
    }

    /// <summary>
    /// Texts of CommonOperation / OperationData.
    /// </summary>
    public class PrescriptionCommonOperationOperationDataLM
    {
        public string EesztId { get; set; } = nameof(EesztId);
        public string EesztUsername { get; set; } = nameof(EesztUsername);
        public string EnkkId { get; set; } = nameof(EnkkId);
        /// <summary>
        /// FullName appears again in PrescriptionCommonOperationPatientDataLM with the same
        /// default, "FullName", but as an independent value.
        /// </summary>
        public string FullName { get; set; } = nameof(FullName);
        public string OrganizationEesztId { get; set; } = nameof(OrganizationEesztId);
        public string OrganizationName { get; set; } = nameof(OrganizationName);
        public string OrganizationNnkId { get; set; } = nameof(OrganizationNnkId);
        public string OrganizationUnitEesztId { get; set; } = nameof(OrganizationUnitEesztId);
        public string OrganizationUnitName { get; set; } = nameof(OrganizationUnitName);
        public string OrganizationUnitNnkId { get; set; } = nameof(OrganizationUnitNnkId);
    }

    /// <summary>
    /// Texts of CommonOperation / PatientData.
    /// </summary>
    public class PrescriptionCommonOperationPatientDataLM
    {
        public string BirthDate { get; set; } = nameof(BirthDate);
        public string City { get; set; } = nameof(City);
        public string Country { get; set; } = nameof(Country);
        public string EuDocumentCode { get; set; } = nameof(EuDocumentCode);
        public string FullName { get; set; } = nameof(FullName);
        public string Nationality { get; set; } = nameof(Nationality);
        /// <summary>
        /// NationalityHelper is a separate text beside Nationality. Its default is
        /// "NationalityHelper", and setting Nationality leaves it unchanged.
        /// </summary>
        public string NationalityHelper { get; set; } = nameof(NationalityHelper);
        public string PatientAddress { get; set; } = nameof(PatientAddress);
        public string PatientIdentifierType { get; set; } = nameof(PatientIdentifierType);
        public string PatientIdentifierValue { get; set; } = nameof(PatientIdentifierValue);
        public string PhoneNumber { get; set; } = nameof(PhoneNumber);
        /// <summary>
        /// PlaceholderPhoneNumber defaults to the word "PlaceholderPhoneNumber", not to any number
        /// pattern, until a value is set.
        /// </summary>
        public string PlaceholderPhoneNumber { get; set; } = nameof(PlaceholderPhoneNumber);
        public string PostalCode { get; set; } = nameof(PostalCode);
        public string PublicHealthIdentifier { get; set; } = nameof(PublicHealthIdentifier);
        public string PublicHealthIdentifierValidBy { get; set; } = nameof(PublicHealthIdentifierValidBy);
        public string SelectedPatient { get; set; } = nameof(SelectedPatient);
        public string Sex { get; set; } = nameof(Sex);
        public string StreetAddress { get; set; } = nameof(StreetAddress);
    }
}
