/*
 * Builds the text tree for the Core pages. CorePagesLM holds one object per page, and the profile
 * and user relationship pages hold further objects per component. Every object is created by its
 * property initialiser, so a new CorePagesLM can be read down to a leaf such as
 * Profile.EesztProfile.Title without null checks. Each leaf string starts as its own property name
 * through nameof. Because nameof gives the simple name, many leaves share a default; eight classes
 * here have a Title that reads "Title" until assigned.
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the Core pages.
    /// </summary>
    public class CorePagesLM
    {
        /// <summary>
        /// Each page object is created with its parent. The public setters let one assignment swap
        /// a whole page's texts. If null is assigned here, any read through that property throws a
        /// NullReferenceException.
        /// </summary>
        public CorePagesBasesLM Bases { get; set; } = new();
        public CorePagesEventLogLM EventLog { get; set; } = new();
        public CorePagesImpressumLM Impressum { get; set; } = new();
        public CorePagesLoginLM Login { get; set; } = new();
        public CorePagesProfileLM Profile { get; set; } = new();
        public CorePagesRegistrationLM Registration { get; set; } = new();
        public CorePagesUserRelationshipLM UserRelationship { get; set; } = new();
        public CorePagesUsersLM Users { get; set; } = new();
    }

    /// <summary>
    /// Texts of the reference data page.
    /// </summary>
    public class CorePagesBasesLM
    {
        public string Created { get; set; } = nameof(Created);
        public string Id { get; set; } = nameof(Id);
        public string SelectBase { get; set; } = nameof(SelectBase);
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of the event log page.
    /// </summary>
    public class CorePagesEventLogLM
    {
        /// <summary>
        /// LogLevel and LogLevels are two separate texts with the defaults "LogLevel" and
        /// "LogLevels". Code that reads the wrong one still compiles and shows the other default.
        /// </summary>
        public string ExecutingUser { get; set; } = nameof(ExecutingUser);
        public string LogLevel { get; set; } = nameof(LogLevel);
        public string LogLevels { get; set; } = nameof(LogLevels);
        public string LogMessage { get; set; } = nameof(LogMessage);
        public string LogSource { get; set; } = nameof(LogSource);
    }

    /// <summary>
    /// Texts of the impressum page.
    /// </summary>
    public class CorePagesImpressumLM
    {
        /// <summary>
        /// This is the page's only text. Its default, "Title", is the same as that of the other
        /// Title properties in this file.
        /// </summary>
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of the login page.
    /// </summary>
    public class CorePagesLoginLM
    {
        /// <summary>
        /// EnterUsername, EnterPassword and EnterUsernamePassword are three independent texts, and
        /// each needs its own value.
        /// </summary>
        public string EnterPassword { get; set; } = nameof(EnterPassword);
        public string EnterUsername { get; set; } = nameof(EnterUsername);
        public string EnterUsernamePassword { get; set; } = nameof(EnterUsernamePassword);
        /// <summary>
        /// The two error texts default to different names, so a plain login failure and an inactive
        /// user stay distinguishable even before translation.
        /// </summary>
        public string ErrorLogin { get; set; } = nameof(ErrorLogin);
        public string ErrorLoginUserInactive { get; set; } = nameof(ErrorLoginUserInactive);
        public string ForgottenPassword { get; set; } = nameof(ForgottenPassword);
        public string Login { get; set; } = nameof(Login);
        public string Password { get; set; } = nameof(Password);
        public string RememberMe { get; set; } = nameof(RememberMe);
        public string Title { get; set; } = nameof(Title);
        public string Username { get; set; } = nameof(Username);
    }

    /// <summary>
    /// Texts of the profile page.
    /// </summary>
    public class CorePagesProfileLM
    {
        /// <summary>
        /// The eight component objects come before the page-level strings. All are created by their
        /// initialisers, so a read such as Profile.PersonalProfile.SsnNumber does not meet null on
        /// a new instance.
        /// </summary>
        public CorePagesProfileAddressElementsLM AddressElements { get; set; } = new();
        public CorePagesProfileChangePasswordComponentLM ChangePasswordComponent { get; set; } = new();
        public CorePagesProfileEditUsernameComponentLM EditUsernameComponent { get; set; } = new();
        public CorePagesProfileEesztProfileLM EesztProfile { get; set; } = new();
        public CorePagesProfileHealthProfessionalProfileLM HealthProfessionalProfile { get; set; } = new();
        public CorePagesProfileMedicalProfileLM MedicalProfile { get; set; } = new();
        public CorePagesProfileNotificationLM Notification { get; set; } = new();
        public CorePagesProfilePersonalProfileLM PersonalProfile { get; set; } = new();
        /// <summary>
        /// Some page-level strings share names with properties in the registration class, such as
        /// Email, Name and PhoneNumber. Each class keeps its own property and its own assigned
        /// value.
        /// </summary>
        public string AddAddressToProfile { get; set; } = nameof(AddAddressToProfile);
        public string ChangePassword { get; set; } = nameof(ChangePassword);
        public string Communication { get; set; } = nameof(Communication);
        public string Email { get; set; } = nameof(Email);
        public string Name { get; set; } = nameof(Name);
        public string PersonalData { get; set; } = nameof(PersonalData);
        public string PhoneNumber { get; set; } = nameof(PhoneNumber);
        /// <summary>
        /// Placeholder texts are separate from labels. Email and PlaceholderEmail default to
        /// different names, and the name placeholder comes in two variants, PlaceholderNameFemale
        /// and PlaceholderNameMale.
        /// </summary>
        public string PlaceholderEmail { get; set; } = nameof(PlaceholderEmail);
        public string PlaceholderNameFemale { get; set; } = nameof(PlaceholderNameFemale);
        public string PlaceholderNameMale { get; set; } = nameof(PlaceholderNameMale);
        public string PlaceholderPhoneNumber { get; set; } = nameof(PlaceholderPhoneNumber);
        public string RemoveAddressFromProfile { get; set; } = nameof(RemoveAddressFromProfile);
        public string UserTags { get; set; } = nameof(UserTags);
    }

    /// <summary>
    /// Labels and placeholders of the address and contact fields.
    /// </summary>
    public class CorePagesProfileAddressElementsLM
    {
        /// <summary>
        /// Every field has a label and a Placeholder-prefixed partner, such as City and
        /// PlaceholderCity, giving eight pairs in all. A new field keeps this pattern only if both
        /// properties are added.
        /// </summary>
        public string AddressExtend { get; set; } = nameof(AddressExtend);
        public string Building { get; set; } = nameof(Building);
        public string City { get; set; } = nameof(City);
        public string Country { get; set; } = nameof(Country);
        public string OpeningHours { get; set; } = nameof(OpeningHours);
        public string PlaceholderAddressExtend { get; set; } = nameof(PlaceholderAddressExtend);
        public string PlaceholderBuilding { get; set; } = nameof(PlaceholderBuilding);
        public string PlaceholderCity { get; set; } = nameof(PlaceholderCity);
        public string PlaceholderCountry { get; set; } = nameof(PlaceholderCountry);
        public string PlaceholderOpeningHours { get; set; } = nameof(PlaceholderOpeningHours);
        public string PlaceholderStreet { get; set; } = nameof(PlaceholderStreet);
        public string PlaceholderWebsite { get; set; } = nameof(PlaceholderWebsite);
        public string PlaceholderZipCode { get; set; } = nameof(PlaceholderZipCode);
        public string Street { get; set; } = nameof(Street);
        public string Website { get; set; } = nameof(Website);
        public string ZipCode { get; set; } = nameof(ZipCode);
    }

    /// <summary>
    /// Texts of the password change form.
    /// </summary>
    public class CorePagesProfileChangePasswordComponentLM
    {
        /// <summary>
        /// NewPasswordError is the form's only error text; OldPassword has no error text of its own
        /// in this class.
        /// </summary>
        public string NewPassword { get; set; } = nameof(NewPassword);
        public string NewPasswordError { get; set; } = nameof(NewPasswordError);
        public string OldPassword { get; set; } = nameof(OldPassword);
    }

    /// <summary>
    /// Texts of the username change form.
    /// </summary>
    public class CorePagesProfileEditUsernameComponentLM
    {
        /// <summary>
        /// EditUsername and EditUsernameConfirm are separate texts, and so are the labels for the
        /// old and new name. Each defaults to its own name.
        /// </summary>
        public string EditUsername { get; set; } = nameof(EditUsername);
        public string EditUsernameConfirm { get; set; } = nameof(EditUsernameConfirm);
        public string NewUserName { get; set; } = nameof(NewUserName);
        public string OldUserName { get; set; } = nameof(OldUserName);
        public string SuccessSaveToast { get; set; } = nameof(SuccessSaveToast);
    }

    /// <summary>
    /// Texts of the national e-health service (EESZT) part of the profile.
    /// </summary>
    public class CorePagesProfileEesztProfileLM
    {
        /// <summary>
        /// This Title is a separate property from the other Title properties of the page. All of
        /// them default to "Title" but can hold different assigned values.
        /// </summary>
        public string EesztFullName { get; set; } = nameof(EesztFullName);
        public string EesztLoginData { get; set; } = nameof(EesztLoginData);
        public string EesztUserId { get; set; } = nameof(EesztUserId);
        public string EnkkId { get; set; } = nameof(EnkkId);
        public string OrganizationUnits { get; set; } = nameof(OrganizationUnits);
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of the health professional part of the profile.
    /// </summary>
    public class CorePagesProfileHealthProfessionalProfileLM
    {
        /// <summary>
        /// Only InstitutionName, Position and WardName have placeholder partners. AntszCode,
        /// InstitutionAddress, PracticingData and RegistrationNumber are plain labels.
        /// </summary>
        public string AntszCode { get; set; } = nameof(AntszCode);
        public string InstitutionAddress { get; set; } = nameof(InstitutionAddress);
        public string InstitutionName { get; set; } = nameof(InstitutionName);
        public string PlaceholderInstitutionName { get; set; } = nameof(PlaceholderInstitutionName);
        public string PlaceholderPosition { get; set; } = nameof(PlaceholderPosition);
        public string PlaceholderWardName { get; set; } = nameof(PlaceholderWardName);
        public string Position { get; set; } = nameof(Position);
        public string PracticingData { get; set; } = nameof(PracticingData);
        public string RegistrationNumber { get; set; } = nameof(RegistrationNumber);
        public string WardName { get; set; } = nameof(WardName);
    }

    /// <summary>
    /// Texts of the medical history part of the profile: its title and the titles of its lists.
    /// </summary>
    public class CorePagesProfileMedicalProfileLM
    {
        /// <summary>
        /// Holds eleven list titles plus the section Title, one flat string each. Entry field
        /// labels such as Dose or IcdCode are in CoreDialogsProfileLM, not here.
        /// </summary>
        public string Allergy { get; set; } = nameof(Allergy);
        public string ChildhoodDisease { get; set; } = nameof(ChildhoodDisease);
        public string ChronicDisease { get; set; } = nameof(ChronicDisease);
        public string DrugSensitivity { get; set; } = nameof(DrugSensitivity);
        public string FamilyAnamnesis { get; set; } = nameof(FamilyAnamnesis);
        public string Implant { get; set; } = nameof(Implant);
        public string LongtermMedication { get; set; } = nameof(LongtermMedication);
        public string Pregnancy { get; set; } = nameof(Pregnancy);
        public string PreviousDisease { get; set; } = nameof(PreviousDisease);
        public string PreviousProcedure { get; set; } = nameof(PreviousProcedure);
        public string Title { get; set; } = nameof(Title);
        public string Vaccination { get; set; } = nameof(Vaccination);
    }

    /// <summary>
    /// Names of the notification channels.
    /// </summary>
    public class CorePagesProfileNotificationLM
    {
        /// <summary>
        /// Holds three channel names. The class stores only their texts, not which channels are
        /// enabled.
        /// </summary>
        public string Email { get; set; } = nameof(Email);
        public string Push { get; set; } = nameof(Push);
        public string Sms { get; set; } = nameof(Sms);
    }

    /// <summary>
    /// Texts of the personal part of the profile.
    /// </summary>
    public class CorePagesProfilePersonalProfileLM
    {
        /// <summary>
        /// Only five fields have Placeholder-prefixed partners: BirthPlace, IdCardNumber,
        /// Nationality, PartnerSystemIdentifier and SsnNumber. The rest are plain labels.
        /// </summary>
        public string Actions { get; set; } = nameof(Actions);
        /// <summary>
        /// The add and remove texts for emergency contacts form a pair, like AddAddressToProfile
        /// and RemoveAddressFromProfile on the page class.
        /// </summary>
        public string AddEmergencyContactToProfile { get; set; } = nameof(AddEmergencyContactToProfile);
        public string BirthDate { get; set; } = nameof(BirthDate);
        public string BirthPlace { get; set; } = nameof(BirthPlace);
        public string Contact { get; set; } = nameof(Contact);
        public string EmergencyContactData { get; set; } = nameof(EmergencyContactData);
        public string EuDocumentCode { get; set; } = nameof(EuDocumentCode);
        public string EuSsnNumber { get; set; } = nameof(EuSsnNumber);
        public string IdCardNumber { get; set; } = nameof(IdCardNumber);
        public string IdCards { get; set; } = nameof(IdCards);
        public string MaritalStatus { get; set; } = nameof(MaritalStatus);
        public string MotherName { get; set; } = nameof(MotherName);
        public string Nationality { get; set; } = nameof(Nationality);
        public string PartnerSystemIdentifier { get; set; } = nameof(PartnerSystemIdentifier);
        public string PlaceholderBirthPlace { get; set; } = nameof(PlaceholderBirthPlace);
        public string PlaceholderIdCardNumber { get; set; } = nameof(PlaceholderIdCardNumber);
        public string PlaceholderNationality { get; set; } = nameof(PlaceholderNationality);
        public string PlaceholderPartnerSystemIdentifier { get; set; } = nameof(PlaceholderPartnerSystemIdentifier);
        public string PlaceholderSsnNumber { get; set; } = nameof(PlaceholderSsnNumber);
        /// <summary>
        /// Each card has a number text and a validity text: PublicHealthcareCardNumber goes with
        /// PublicHealthcareCardValidBy, and StudentIdCardNumber goes with StudentIdCardValidBy.
        /// </summary>
        public string PublicHealthcareCardNumber { get; set; } = nameof(PublicHealthcareCardNumber);
        public string PublicHealthcareCardValidBy { get; set; } = nameof(PublicHealthcareCardValidBy);
        public string RemoveEmergencyContactFromProfile { get; set; } = nameof(RemoveEmergencyContactFromProfile);
        public string Sex { get; set; } = nameof(Sex);
        public string SsnNumber { get; set; } = nameof(SsnNumber);
        public string StudentIdCardNumber { get; set; } = nameof(StudentIdCardNumber);
        public string StudentIdCardValidBy { get; set; } = nameof(StudentIdCardValidBy);
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of the registration page and form.
    /// </summary>
    public class CorePagesRegistrationLM
    {
        /// <summary>
        /// This class shares names such as BirthDate, Email and PartnerSystemIdentifier with the
        /// profile classes. These are still separate properties, so a text assigned on a profile
        /// class does not appear here.
        /// </summary>
        public string BirthDate { get; set; } = nameof(BirthDate);
        public string Email { get; set; } = nameof(Email);
        public string Name { get; set; } = nameof(Name);
        public string PartnerSystemIdentifier { get; set; } = nameof(PartnerSystemIdentifier);
        public string Password { get; set; } = nameof(Password);
        public string PasswordConfirm { get; set; } = nameof(PasswordConfirm);
        /// <summary>
        /// PasswordConfirm, PasswordConfirmationIsIncorrect and PasswordRule are three password
        /// texts besides Password itself. PasswordRule here is a separate property from the
        /// PasswordRule in CoreDialogsCreateUserLM, so each needs its own value.
        /// </summary>
        public string PasswordConfirmationIsIncorrect { get; set; } = nameof(PasswordConfirmationIsIncorrect);
        public string PasswordRule { get; set; } = nameof(PasswordRule);
        public string PhoneNumber { get; set; } = nameof(PhoneNumber);
        public string RegistrationCode { get; set; } = nameof(RegistrationCode);
        public string RegistrationSuccess { get; set; } = nameof(RegistrationSuccess);
        public string SocialSecurityNumber { get; set; } = nameof(SocialSecurityNumber);
        public string StudentIdCardNumber { get; set; } = nameof(StudentIdCardNumber);
        /// <summary>
        /// The name here is StudentIdValidBy, while the personal profile class uses
        /// StudentIdCardValidBy. Their defaults therefore differ as well.
        /// </summary>
        public string StudentIdValidBy { get; set; } = nameof(StudentIdValidBy);
        public string Title { get; set; } = nameof(Title);
        public string UserName { get; set; } = nameof(UserName);
    }

    /// <summary>
    /// Texts of the user relationship pages.
    /// </summary>
    public class CorePagesUserRelationshipLM
    {
        /// <summary>
        /// The class holds no strings of its own, only the two component objects, and both are
        /// created by their initialisers.
        /// </summary>
        public CorePagesUserRelationshipRelationshipCompLM RelationshipComp { get; set; } = new();
        public CorePagesUserRelationshipRelationshipTypeCompLM RelationshipTypeComp { get; set; } = new();
    }

    /// <summary>
    /// Texts of the relationship list and dialog.
    /// </summary>
    public class CorePagesUserRelationshipRelationshipCompLM
    {
        public string Identifier { get; set; } = nameof(Identifier);
        /// <summary>
        /// LowerUser and UpperUser name the two sides of a relationship. The relationship type
        /// class has the corresponding LowerName and UpperName texts.
        /// </summary>
        public string LowerUser { get; set; } = nameof(LowerUser);
        public string Participants { get; set; } = nameof(Participants);
        public string Relationship { get; set; } = nameof(Relationship);
        public string Type { get; set; } = nameof(Type);
        public string UpperUser { get; set; } = nameof(UpperUser);
        public string UserRelationship { get; set; } = nameof(UserRelationship);
    }

    /// <summary>
    /// Texts of the relationship type list and dialog.
    /// </summary>
    public class CorePagesUserRelationshipRelationshipTypeCompLM
    {
        public string Description { get; set; } = nameof(Description);
        public string LowerName { get; set; } = nameof(LowerName);
        public string Name { get; set; } = nameof(Name);
        public string RelationshipType { get; set; } = nameof(RelationshipType);
        public string UpperName { get; set; } = nameof(UpperName);
    }

    /// <summary>
    /// Texts of the user pages.
    /// </summary>
    public class CorePagesUsersLM
    {
        /// <summary>
        /// This page has only two texts. Title defaults to "Title", like the other page titles in
        /// this file.
        /// </summary>
        public string Roles { get; set; } = nameof(Roles);
        public string Title { get; set; } = nameof(Title);
    }
}
