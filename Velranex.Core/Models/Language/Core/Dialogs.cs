/*
 * Groups the Core dialog texts into one object per dialog. CoreDialogsLM holds the user creation,
 * forgotten password and profile text objects, and each is created by its initialiser, so a new
 * instance can be read down to any leaf without null checks. Every leaf string starts as the name
 * of its own property through nameof, so until another value is assigned the dialog shows that
 * name. For example, ForgottenPassword.Title reads "Title".
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the Core dialogs.
    /// </summary>
    public class CoreDialogsLM
    {
        /// <summary>
        /// The initialisers create all three objects with the parent. The setters are public, so
        /// one assignment replaces a whole dialog's texts. If null is assigned here, a later read
        /// such as CreateUser.Title throws a NullReferenceException.
        /// </summary>
        public CoreDialogsCreateUserLM CreateUser { get; set; } = new();
        public CoreDialogsForgottenPasswordLM ForgottenPassword { get; set; } = new();
        public CoreDialogsProfileLM Profile { get; set; } = new();
    }

    /// <summary>
    /// Texts of the user creation dialog.
    /// </summary>
    public class CoreDialogsCreateUserLM
    {
        /// <summary>
        /// nameof gives only the simple name, so this default is "Email", the same as the Email
        /// properties of other classes. The defaults alone cannot tell these texts apart.
        /// </summary>
        public string Email { get; set; } = nameof(Email);
        public string Package { get; set; } = nameof(Package);
        public string Password { get; set; } = nameof(Password);
        public string PasswordRule { get; set; } = nameof(PasswordRule);
        public string PersonName { get; set; } = nameof(PersonName);
        public string Title { get; set; } = nameof(Title);
        public string Username { get; set; } = nameof(Username);
        /// <summary>
        /// These are two separate texts with different defaults: "ValidationUserRelationships" and
        /// "ValidationUserRelationshipsWithSameUser".
        /// </summary>
        public string ValidationUserRelationships { get; set; } = nameof(ValidationUserRelationships);
        public string ValidationUserRelationshipsWithSameUser { get; set; } = nameof(ValidationUserRelationshipsWithSameUser);
        public string WithoutPackage { get; set; } = nameof(WithoutPackage);
    }

    /// <summary>
    /// Texts of the forgotten password dialog.
    /// </summary>
    public class CoreDialogsForgottenPasswordLM
    {
        public string AddUsername { get; set; } = nameof(AddUsername);
        public string MethodDescription { get; set; } = nameof(MethodDescription);
        public string SuccessRequestDescription { get; set; } = nameof(SuccessRequestDescription);
        public string Title { get; set; } = nameof(Title);
        public string Username { get; set; } = nameof(Username);
    }

    /// <summary>
    /// Texts of the profile dialogs: medical history entries and organisation units.
    /// </summary>
    public class CoreDialogsProfileLM
    {
        /// <summary>
        /// All labels of the profile dialogs sit in one flat class. A property such as Date or Name
        /// exists once here and holds a single text for every dialog that reads it.
        /// </summary>
        public string Address { get; set; } = nameof(Address);
        public string AdministrationDate { get; set; } = nameof(AdministrationDate);
        public string AgentSelect { get; set; } = nameof(AgentSelect);
        public string AppearanceDate { get; set; } = nameof(AppearanceDate);
        public string CessationDate { get; set; } = nameof(CessationDate);
        public string Date { get; set; } = nameof(Date);
        public string DetectionDate { get; set; } = nameof(DetectionDate);
        public string DiseaseSelect { get; set; } = nameof(DiseaseSelect);
        public string Dose { get; set; } = nameof(Dose);
        public string EndDate { get; set; } = nameof(EndDate);
        public string ExceptionDate { get; set; } = nameof(ExceptionDate);
        public string IcdCode { get; set; } = nameof(IcdCode);
        public string MedicationStartDate { get; set; } = nameof(MedicationStartDate);
        /// <summary>
        /// The default is the property name exactly as spelled, so this reads "MediccationEndDate"
        /// until a text is assigned. Renaming the property also changes that default.
        /// </summary>
        public string MediccationEndDate { get; set; } = nameof(MediccationEndDate);
        public string MedicineSelect { get; set; } = nameof(MedicineSelect);
        public string Name { get; set; } = nameof(Name);
        public string Nickname { get; set; } = nameof(Nickname);
        public string OrganizationEesztId { get; set; } = nameof(OrganizationEesztId);
        public string OrganizationName { get; set; } = nameof(OrganizationName);
        public string OrganizationNnkId { get; set; } = nameof(OrganizationNnkId);
        public string OrganizationUnitEesztId { get; set; } = nameof(OrganizationUnitEesztId);
        public string OrganizationUnitName { get; set; } = nameof(OrganizationUnitName);
        public string OrganizationUnitNnkId { get; set; } = nameof(OrganizationUnitNnkId);
        public string Other { get; set; } = nameof(Other);
        public string Outcome { get; set; } = nameof(Outcome);
        public string PhoneNumber { get; set; } = nameof(PhoneNumber);
        public string PlacementDate { get; set; } = nameof(PlacementDate);
        public string ProcedureSelect { get; set; } = nameof(ProcedureSelect);
        /// <summary>
        /// As with every property here, the default is the literal spelling of the name,
        /// "RelationshipTpye".
        /// </summary>
        public string RelationshipTpye { get; set; } = nameof(RelationshipTpye);
        public string Result { get; set; } = nameof(Result);
        public string StartDate { get; set; } = nameof(StartDate);
    }
}
