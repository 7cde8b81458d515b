/*
 * Holds the default texts of the Prescription module's dialogs as a tree. PrescriptionDialogsLM
 * owns the DispenseDialog, FinanceDialog and PrescriptionDialog texts, and each of those owns
 * further sub-page objects next to its own strings. Every child object is created by a
 * target-typed new() initializer, and every string defaults to its own property name through
 * nameof. As a result, new PrescriptionDialogsLM().PrescriptionDialog.StateChange.AddState reads
 * "AddState" with no setup. The public setters let a value assigned later replace any node or any
 * text.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the Dialogs part of the Prescription module.
    /// </summary>
    public class PrescriptionDialogsLM
    {
        /// <summary>
        /// Each property creates its own child when the parent is constructed. Replacing one dialog
        /// object through its setter leaves the other two untouched.
        /// </summary>
        public PrescriptionDialogsDispenseDialogLM DispenseDialog { get; set; } = new();
        public PrescriptionDialogsFinanceDialogLM FinanceDialog { get; set; } = new();
        /// <summary>
        /// All three branches reach the same depth: one dialog object, then at most one further
        /// sub-page object holding strings.
        /// </summary>
        public PrescriptionDialogsPrescriptionDialogLM PrescriptionDialog { get; set; } = new();
    }

    /// <summary>
    /// Texts of Dialogs / DispenseDialog.
    /// </summary>
    public class PrescriptionDialogsDispenseDialogLM
    {
        /// <summary>
        /// DispensedProduct is the only nested object here. Its texts are read one level below the
        /// dialog, as DispenseDialog.DispensedProduct.Price.
        /// </summary>
        public PrescriptionDialogsDispenseDialogDispensedProductLM DispensedProduct { get; set; } = new();
        /// <summary>
        /// AddProduct also exists in PrescriptionDialogsPrescriptionDialogPrescriptionBaseLM. Both
        /// default to "AddProduct", so the default text does not show which dialog a value belongs
        /// to.
        /// </summary>
        public string AddProduct { get; set; } = nameof(AddProduct);
        /// <summary>
        /// nameof copies the identifier exactly as spelled, so the default here is "EeesztId". The
        /// EesztId properties of other classes default to "EesztId".
        /// </summary>
        public string EeesztId { get; set; } = nameof(EeesztId);
        public string ElectronicReceipt { get; set; } = nameof(ElectronicReceipt);
        public string ExpenditureDate { get; set; } = nameof(ExpenditureDate);
        /// <summary>
        /// Product is repeated in FinanceDialog, PrescriptionBase and EesztImportRecipes. Each copy
        /// is an independent string that starts as "Product".
        /// </summary>
        public string Product { get; set; } = nameof(Product);
    }

    /// <summary>
    /// Texts of Dialogs / DispenseDialog / DispensedProduct.
    /// </summary>
    public class PrescriptionDialogsDispenseDialogDispensedProductLM
    {
        /// <summary>
        /// Every string here starts as its own name, Amount as "Amount", so reading a fresh object
        /// yields the property names until real texts are assigned.
        /// </summary>
        public string Amount { get; set; } = nameof(Amount);
        public string BillingDetails { get; set; } = nameof(BillingDetails);
        public string Comment { get; set; } = nameof(Comment);
        public string CustomMade { get; set; } = nameof(CustomMade);
        /// <summary>
        /// DispensedAtAfterDeadline and DispensedAtBeforeDispense are two separate texts with
        /// separate defaults. Setting one does not change the other.
        /// </summary>
        public string DispensedAtAfterDeadline { get; set; } = nameof(DispensedAtAfterDeadline);
        public string DispensedAtBeforeDispense { get; set; } = nameof(DispensedAtBeforeDispense);
        public string ExtendedGuarantee { get; set; } = nameof(ExtendedGuarantee);
        public string InvalidDispenseAtAfterExpiry { get; set; } = nameof(InvalidDispenseAtAfterExpiry);
        public string Justification { get; set; } = nameof(Justification);
        public string LegalType { get; set; } = nameof(LegalType);
        public string Lifespan { get; set; } = nameof(Lifespan);
        public string MedicalDevice { get; set; } = nameof(MedicalDevice);
        /// <summary>
        /// Price holds a text, not an amount; the class stores no numbers.
        /// </summary>
        public string Price { get; set; } = nameof(Price);
        public string ProductDispensedAt { get; set; } = nameof(ProductDispensedAt);
        /// <summary>
        /// ProductTttOrIso defaults to "ProductTttOrIso". RequiredTttOrIso on the
        /// PrescriptionProductPage texts is a different property with its own default.
        /// </summary>
        public string ProductTttOrIso { get; set; } = nameof(ProductTttOrIso);
        public string SerialNumber { get; set; } = nameof(SerialNumber);
        /// <summary>
        /// SerialNumberHelper is its own string beside SerialNumber. PrescriptionProductPage also
        /// has a SerialNumber, but no helper text of that name.
        /// </summary>
        public string SerialNumberHelper { get; set; } = nameof(SerialNumberHelper);
        public string Size { get; set; } = nameof(Size);
        public string SubsidizationCategory { get; set; } = nameof(SubsidizationCategory);
        public string SubstitutionAgreement { get; set; } = nameof(SubstitutionAgreement);
        public string Unit { get; set; } = nameof(Unit);
    }

    /// <summary>
    /// Texts of Dialogs / FinanceDialog.
    /// </summary>
    public class PrescriptionDialogsFinanceDialogLM
    {
        /// <summary>
        /// FinanceProductComponent is created together with the FinanceDialog object, so
        /// FinanceDialog.FinanceProductComponent.NeakFinancialCode reads "NeakFinancialCode" right
        /// after construction.
        /// </summary>
        public PrescriptionDialogsFinanceDialogFinanceProductComponentLM FinanceProductComponent { get; set; } = new();
        public string DoctorData { get; set; } = nameof(DoctorData);
        public string DoctorPraxisOrganizationCode { get; set; } = nameof(DoctorPraxisOrganizationCode);
        public string DoctorStampNumber { get; set; } = nameof(DoctorStampNumber);
        public string ExpressPrescription { get; set; } = nameof(ExpressPrescription);
        public string PatientBirthDate { get; set; } = nameof(PatientBirthDate);
        public string PatientData { get; set; } = nameof(PatientData);
        /// <summary>
        /// PatientIdType and PatientSsn are flat strings on the finance dialog. They are separate
        /// from the PatientData class of the CommonOperation tree.
        /// </summary>
        public string PatientIdType { get; set; } = nameof(PatientIdType);
        public string PatientNationality { get; set; } = nameof(PatientNationality);
        public string PatientSsn { get; set; } = nameof(PatientSsn);
        public string Product { get; set; } = nameof(Product);
        /// <summary>
        /// SelectedDispensedProducts defaults to its name like the rest. The class keeps no list of
        /// products, only this text.
        /// </summary>
        public string SelectedDispensedProducts { get; set; } = nameof(SelectedDispensedProducts);
    }

    /// <summary>
    /// Texts of Dialogs / FinanceDialog / FinanceProductComponent.
    /// </summary>
    public class PrescriptionDialogsFinanceDialogFinanceProductComponentLM
    {
        public string BillingInformation { get; set; } = nameof(BillingInformation);
        /// <summary>
        /// CategoryNotFound and NotKnown are plain texts. Nothing in this class chooses between
        /// them; it only stores both with their name defaults.
        /// </summary>
        public string CategoryNotFound { get; set; } = nameof(CategoryNotFound);
        public string FinancePrice { get; set; } = nameof(FinancePrice);
        public string NeakFinancialCode { get; set; } = nameof(NeakFinancialCode);
        public string NeakLegalType { get; set; } = nameof(NeakLegalType);
        public string NeakMagistralFeeClass { get; set; } = nameof(NeakMagistralFeeClass);
        public string NotKnown { get; set; } = nameof(NotKnown);
        public string ProductLicenseNumber { get; set; } = nameof(ProductLicenseNumber);
        public string ProductLicenseNumberHelper { get; set; } = nameof(ProductLicenseNumberHelper);
        public string SelectedProductAmount { get; set; } = nameof(SelectedProductAmount);
        /// <summary>
        /// Substituitable is used as spelled, so its default is "Substituitable".
        /// PrescriptionProductPage's Substitutable defaults to "Substitutable".
        /// </summary>
        public string Substituitable { get; set; } = nameof(Substituitable);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogLM
    {
        /// <summary>
        /// PrescriptionDialog is the widest node, with ten child objects each built by its own
        /// initializer. BarcodeReaderDescription is its only direct string.
        /// </summary>
        public PrescriptionDialogsPrescriptionDialogDoctorsDetailLM DoctorsDetail { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogEesztImportRecipesLM EesztImportRecipes { get; set; } = new();
        /// <summary>
        /// EesztPrescription and Remark each hold just one Title string, yet they are separate
        /// classes, so each page has its own Title object.
        /// </summary>
        public PrescriptionDialogsPrescriptionDialogEesztPrescriptionLM EesztPrescription { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogPrescriptionBaseLM PrescriptionBase { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogPrescriptionBaseDataLM PrescriptionBaseData { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogPrescriptionBookLM PrescriptionBook { get; set; } = new();
        /// <summary>
        /// PrescriptionProductPage carries twenty-five strings, read as
        /// PrescriptionDialog.PrescriptionProductPage followed by the property name; each defaults
        /// to its name.
        /// </summary>
        public PrescriptionDialogsPrescriptionDialogPrescriptionProductPageLM PrescriptionProductPage { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogRemarkLM Remark { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogSpecialistRecommendationPageLM SpecialistRecommendationPage { get; set; } = new();
        public PrescriptionDialogsPrescriptionDialogStateChangeLM StateChange { get; set; } = new();
        /// <summary>
        /// This text sits directly on the dialog, so it is read as
        /// PrescriptionDialog.BarcodeReaderDescription with no sub-page in the path.
        /// </summary>
        public string BarcodeReaderDescription { get; set; } = nameof(BarcodeReaderDescription);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / DoctorsDetail.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogDoctorsDetailLM
    {
        /// <summary>
        /// All of this class's strings are flat, with no nested object, so every text is one step
        /// below DoctorsDetail.
        /// </summary>
        public string DoctorBase { get; set; } = nameof(DoctorBase);
        public string EesztId { get; set; } = nameof(EesztId);
        public string EesztUsername { get; set; } = nameof(EesztUsername);
        public string EnkkId { get; set; } = nameof(EnkkId);
        public string FullAddress { get; set; } = nameof(FullAddress);
        public string FullName { get; set; } = nameof(FullName);
        public string OrganizationBase { get; set; } = nameof(OrganizationBase);
        public string OrganizationName { get; set; } = nameof(OrganizationName);
        /// <summary>
        /// There are four helper texts here: OrganizationNameHelper, OrganizationNnkIdHelper,
        /// OrganizationUnitNeakIdHelper and StampNumberHelper. Each has its own default, so setting
        /// a main text never fills its helper.
        /// </summary>
        public string OrganizationNameHelper { get; set; } = nameof(OrganizationNameHelper);
        public string OrganizationNeakId { get; set; } = nameof(OrganizationNeakId);
        public string OrganizationNnkId { get; set; } = nameof(OrganizationNnkId);
        public string OrganizationNnkIdHelper { get; set; } = nameof(OrganizationNnkIdHelper);
        public string OrganizationUnitName { get; set; } = nameof(OrganizationUnitName);
        public string OrganizationUnitNeakId { get; set; } = nameof(OrganizationUnitNeakId);
        public string OrganizationUnitNeakIdHelper { get; set; } = nameof(OrganizationUnitNeakIdHelper);
        public string OrganizationUnitNnkId { get; set; } = nameof(OrganizationUnitNnkId);
        public string Phone { get; set; } = nameof(Phone);
        public string PrescriptionCategory { get; set; } = nameof(PrescriptionCategory);
        public string StampNumber { get; set; } = nameof(StampNumber);
        public string StampNumberHelper { get; set; } = nameof(StampNumberHelper);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / EesztImportRecipes.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogEesztImportRecipesLM
    {
        /// <summary>
        /// EesztImportRecipes has the most strings of any class in this file, thirty-three. All are
        /// flat and all default to their names.
        /// </summary>
        public string Detail { get; set; } = nameof(Detail);
        public string Download { get; set; } = nameof(Download);
        public string EesztId { get; set; } = nameof(EesztId);
        public string EesztNeakId { get; set; } = nameof(EesztNeakId);
        public string EesztStatus { get; set; } = nameof(EesztStatus);
        /// <summary>
        /// EesztStatusHelper, ErrorHelper, NormalHelper and SuccessHelper are four independent
        /// texts. The class holds no status value that links to any of them.
        /// </summary>
        public string EesztStatusHelper { get; set; } = nameof(EesztStatusHelper);
        public string ErrorHelper { get; set; } = nameof(ErrorHelper);
        public string Import { get; set; } = nameof(Import);
        public string ImportAndReservRecipes { get; set; } = nameof(ImportAndReservRecipes);
        public string ImportRecipe { get; set; } = nameof(ImportRecipe);
        public string ImportRecipes { get; set; } = nameof(ImportRecipes);
        public string ImportSetting { get; set; } = nameof(ImportSetting);
        public string NeakId { get; set; } = nameof(NeakId);
        public string NormalHelper { get; set; } = nameof(NormalHelper);
        public string NotDownload { get; set; } = nameof(NotDownload);
        public string OldRecipe { get; set; } = nameof(OldRecipe);
        public string Operations { get; set; } = nameof(Operations);
        public string Patient { get; set; } = nameof(Patient);
        public string PrescribeEndDate { get; set; } = nameof(PrescribeEndDate);
        /// <summary>
        /// PrescribeStartDate and PrescribeEndDate are label strings. The class holds no dates and
        /// checks no order between them.
        /// </summary>
        public string PrescribeStartDate { get; set; } = nameof(PrescribeStartDate);
        public string Product { get; set; } = nameof(Product);
        public string RecipeList { get; set; } = nameof(RecipeList);
        public string RecipeValidity { get; set; } = nameof(RecipeValidity);
        public string SearchSsnOrName { get; set; } = nameof(SearchSsnOrName);
        public string SelectPatient { get; set; } = nameof(SelectPatient);
        /// <summary>
        /// SelectedRecipeCount holds a string, not a count; this class stores no numbers and
        /// formats nothing.
        /// </summary>
        public string SelectedRecipeCount { get; set; } = nameof(SelectedRecipeCount);
        public string SelectedRecipeImport { get; set; } = nameof(SelectedRecipeImport);
        public string SelectedRecipeImportStatus { get; set; } = nameof(SelectedRecipeImportStatus);
        public string Ssn { get; set; } = nameof(Ssn);
        /// <summary>
        /// Ssn and SsnUser are two properties with two defaults, and SearchSsnOrName is a third,
        /// separate text.
        /// </summary>
        public string SsnUser { get; set; } = nameof(SsnUser);
        public string StartImport { get; set; } = nameof(StartImport);
        public string SuccessHelper { get; set; } = nameof(SuccessHelper);
        public string WritingTime { get; set; } = nameof(WritingTime);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / EesztPrescription.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogEesztPrescriptionLM
    {
        /// <summary>
        /// This Title and the Title in PrescriptionDialogsPrescriptionDialogRemarkLM are separate
        /// properties that both default to "Title".
        /// </summary>
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / PrescriptionBase.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogPrescriptionBaseLM
    {
        public string AddProduct { get; set; } = nameof(AddProduct);
        public string DoctorData { get; set; } = nameof(DoctorData);
        public string DocumentData { get; set; } = nameof(DocumentData);
        public string DocumentDescription { get; set; } = nameof(DocumentDescription);
        public string DocumentDescriptionHelper { get; set; } = nameof(DocumentDescriptionHelper);
        public string DocumentId { get; set; } = nameof(DocumentId);
        public string DocumentIdHelper { get; set; } = nameof(DocumentIdHelper);
        /// <summary>
        /// EesztRequired and ProductRequired are only strings with name defaults. No check in this
        /// class enforces either.
        /// </summary>
        public string EesztRequired { get; set; } = nameof(EesztRequired);
        public string PatientData { get; set; } = nameof(PatientData);
        public string PrescriptionBaseData { get; set; } = nameof(PrescriptionBaseData);
        public string Product { get; set; } = nameof(Product);
        public string ProductRequired { get; set; } = nameof(ProductRequired);
        public string Products { get; set; } = nameof(Products);
        public string SpecialistRecommendation { get; set; } = nameof(SpecialistRecommendation);
        public string StateChange { get; set; } = nameof(StateChange);
        public string Submitter { get; set; } = nameof(Submitter);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / PrescriptionBaseData.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogPrescriptionBaseDataLM
    {
        /// <summary>
        /// Bno, EesztId and NeakId are repeated in PrescriptionPrescriptionListLM. They share the
        /// same defaults but hold separate values.
        /// </summary>
        public string Bno { get; set; } = nameof(Bno);
        public string EesztId { get; set; } = nameof(EesztId);
        public string NeakId { get; set; } = nameof(NeakId);
        public string OutpatientLogNumber { get; set; } = nameof(OutpatientLogNumber);
        public string PrescriptionTimestamp { get; set; } = nameof(PrescriptionTimestamp);
        public string PrescriptionType { get; set; } = nameof(PrescriptionType);
        public string PrescriptionValidFrom { get; set; } = nameof(PrescriptionValidFrom);
        public string PrescriptionValidTo { get; set; } = nameof(PrescriptionValidTo);
        public string ProductType { get; set; } = nameof(ProductType);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / PrescriptionBook.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogPrescriptionBookLM
    {
        /// <summary>
        /// ReleaseDateAfterExpiry and ReleaseDateBeforePrescription are stored texts; this class
        /// compares no dates.
        /// </summary>
        public string ReleaseDate { get; set; } = nameof(ReleaseDate);
        public string ReleaseDateAfterExpiry { get; set; } = nameof(ReleaseDateAfterExpiry);
        public string ReleaseDateBeforePrescription { get; set; } = nameof(ReleaseDateBeforePrescription);
        public string UserData { get; set; } = nameof(UserData);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / PrescriptionProductPage.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogPrescriptionProductPageLM
    {
        public string CustomMade { get; set; } = nameof(CustomMade);
        public string DoctorInstructions { get; set; } = nameof(DoctorInstructions);
        /// <summary>
        /// DoctorsOrdersForDispenser and DoctorsOrdersForPatient are separate texts next to
        /// DoctorInstructions: three strings with three name defaults.
        /// </summary>
        public string DoctorsOrdersForDispenser { get; set; } = nameof(DoctorsOrdersForDispenser);
        public string DoctorsOrdersForPatient { get; set; } = nameof(DoctorsOrdersForPatient);
        public string DosageType { get; set; } = nameof(DosageType);
        public string FaultDescription { get; set; } = nameof(FaultDescription);
        public string LegalType { get; set; } = nameof(LegalType);
        public string Lifespan { get; set; } = nameof(Lifespan);
        public string ReasonOfNonSubstitutability { get; set; } = nameof(ReasonOfNonSubstitutability);
        public string RentalDuration { get; set; } = nameof(RentalDuration);
        /// <summary>
        /// RequiredFields is a single text; it does not list which fields are required.
        /// </summary>
        public string RequiredFields { get; set; } = nameof(RequiredFields);
        public string RequiredTttOrIso { get; set; } = nameof(RequiredTttOrIso);
        public string SelectedDosageType { get; set; } = nameof(SelectedDosageType);
        public string SelectedIso { get; set; } = nameof(SelectedIso);
        public string SelectedMedicalDevice { get; set; } = nameof(SelectedMedicalDevice);
        public string SerialNumber { get; set; } = nameof(SerialNumber);
        public string Size { get; set; } = nameof(Size);
        public string Substitutable { get; set; } = nameof(Substitutable);
        public string SubstitutableHelper { get; set; } = nameof(SubstitutableHelper);
        public string SubstitutableTitle { get; set; } = nameof(SubstitutableTitle);
        public string UsageAmount { get; set; } = nameof(UsageAmount);
        public string UsageDescription { get; set; } = nameof(UsageDescription);
        public string UsageFrequency { get; set; } = nameof(UsageFrequency);
        /// <summary>
        /// UsageFrequencyHelper pairs by name with UsageFrequency, yet the two are independent
        /// strings. A value set on one leaves the other at its default.
        /// </summary>
        public string UsageFrequencyHelper { get; set; } = nameof(UsageFrequencyHelper);
        public string UsageUnit { get; set; } = nameof(UsageUnit);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / Remark.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogRemarkLM
    {
        /// <summary>
        /// This class holds only Title, so the Remark text is read as
        /// PrescriptionDialog.Remark.Title.
        /// </summary>
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / SpecialistRecommendationPage.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogSpecialistRecommendationPageLM
    {
        /// <summary>
        /// StampNumber and EnkkId also appear in DoctorsDetail with the same defaults. Changing one
        /// class's text leaves the other's unchanged.
        /// </summary>
        public string AddDoctorData { get; set; } = nameof(AddDoctorData);
        public string EnkkId { get; set; } = nameof(EnkkId);
        public string LogNumber { get; set; } = nameof(LogNumber);
        public string RecommendationDate { get; set; } = nameof(RecommendationDate);
        public string SpecialistName { get; set; } = nameof(SpecialistName);
        public string SpecialistRecommendationObjectId { get; set; } = nameof(SpecialistRecommendationObjectId);
        public string StampNumber { get; set; } = nameof(StampNumber);
    }

    /// <summary>
    /// Texts of Dialogs / PrescriptionDialog / StateChange.
    /// </summary>
    public class PrescriptionDialogsPrescriptionDialogStateChangeLM
    {
        public string AddState { get; set; } = nameof(AddState);
        /// <summary>
        /// NeakApprovalNumber is a text, not a stored approval number; like every string here, it
        /// starts as its own name.
        /// </summary>
        public string NeakApprovalNumber { get; set; } = nameof(NeakApprovalNumber);
        public string PatientStatementAvailable { get; set; } = nameof(PatientStatementAvailable);
        public string PreliminaryApproval { get; set; } = nameof(PreliminaryApproval);
        /// <summary>
        /// PreliminaryApprovalValidFrom and PreliminaryApprovalValidTo are strings, not dates, so
        /// the class does no range check between them.
        /// </summary>
        public string PreliminaryApprovalValidFrom { get; set; } = nameof(PreliminaryApprovalValidFrom);
        public string PreliminaryApprovalValidTo { get; set; } = nameof(PreliminaryApprovalValidTo);
        public string SizeChangeDescription { get; set; } = nameof(SizeChangeDescription);
        public string SizeChangeDescriptionHelper { get; set; } = nameof(SizeChangeDescriptionHelper);
        public string StateChangeDescription { get; set; } = nameof(StateChangeDescription);
        public string StateChangeDescriptionHelper { get; set; } = nameof(StateChangeDescriptionHelper);
        /// <summary>
        /// StateChangeInfo is read as PrescriptionDialog.StateChange.StateChangeInfo and defaults
        /// to "StateChangeInfo".
        /// </summary>
        public string StateChangeInfo { get; set; } = nameof(StateChangeInfo);
    }
}
