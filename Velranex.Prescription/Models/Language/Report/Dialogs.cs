/*
 * Holds the texts of the report dialogs as a tree of classes, and each class name spells its path,
 * such as ReportDialogsNeakOperationDialogsValidationDialogLM for Dialogs / NeakOperationDialogs /
 * ValidationDialog. Every branch is created with new(), so a fresh model can be walked to any leaf
 * without null checks. Each leaf defaults to its own name, so several dialogs share the default
 * text "Title" and the untranslated text alone does not tell them apart.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the Dialogs part of the Report module.
    /// </summary>
    public class ReportDialogsLM
    {
        /// <summary>
        /// Each branch is filled by its initialiser. If one is set to null later, any read through
        /// it throws a NullReferenceException.
        /// </summary>
        public ReportDialogsAddPrescriptionToReportFormDialogLM AddPrescriptionToReportFormDialog { get; set; } = new();
        public ReportDialogsCreateReportFormDialogLM CreateReportFormDialog { get; set; } = new();
        public ReportDialogsNeakOperationDialogsLM NeakOperationDialogs { get; set; } = new();
        public ReportDialogsValidationErrorDialogsLM ValidationErrorDialogs { get; set; } = new();
        public ReportDialogsViewReportFormDialogLM ViewReportFormDialog { get; set; } = new();
    }

    /// <summary>
    /// Texts of Dialogs / AddPrescriptionToReportFormDialog.
    /// </summary>
    public class ReportDialogsAddPrescriptionToReportFormDialogLM
    {
        public string AddRecipe { get; set; } = nameof(AddRecipe);
        public string AddStorno { get; set; } = nameof(AddStorno);
        public string SelectedItem { get; set; } = nameof(SelectedItem);
    }

    /// <summary>
    /// Texts of Dialogs / CreateReportFormDialog.
    /// </summary>
    public class ReportDialogsCreateReportFormDialogLM
    {
        /// <summary>
        /// Defaults to "ReportDescription", the same text as the ReportDescription field of the
        /// create report data form.
        /// </summary>
        public string ReportDescription { get; set; } = nameof(ReportDescription);
        public string SelectedItem { get; set; } = nameof(SelectedItem);
        public string SelectedItemCount { get; set; } = nameof(SelectedItemCount);
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of Dialogs / NeakOperationDialogs.
    /// </summary>
    public class ReportDialogsNeakOperationDialogsLM
    {
        /// <summary>
        /// Adds two more levels, so these texts are read as
        /// NeakOperationDialogs.PurseSelectorDialog.Title and
        /// NeakOperationDialogs.ValidationDialog.Title, and so on.
        /// </summary>
        public ReportDialogsNeakOperationDialogsPurseSelectorDialogLM PurseSelectorDialog { get; set; } = new();
        public ReportDialogsNeakOperationDialogsValidationDialogLM ValidationDialog { get; set; } = new();
    }

    /// <summary>
    /// Texts of Dialogs / NeakOperationDialogs / PurseSelectorDialog.
    /// </summary>
    public class ReportDialogsNeakOperationDialogsPurseSelectorDialogLM
    {
        public string ReportType { get; set; } = nameof(ReportType);
        public string Till { get; set; } = nameof(Till);
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of Dialogs / NeakOperationDialogs / ValidationDialog.
    /// </summary>
    public class ReportDialogsNeakOperationDialogsValidationDialogLM
    {
        /// <summary>
        /// SHA2ValidationError has its own key, so it is translated separately from the
        /// SHA2Validation label.
        /// </summary>
        public string SHA2Validation { get; set; } = nameof(SHA2Validation);
        public string SHA2ValidationError { get; set; } = nameof(SHA2ValidationError);
        public string Title { get; set; } = nameof(Title);
        public string ValidationCode { get; set; } = nameof(ValidationCode);
        public string ValidationType { get; set; } = nameof(ValidationType);
    }

    /// <summary>
    /// Texts of Dialogs / ValidationErrorDialogs.
    /// </summary>
    public class ReportDialogsValidationErrorDialogsLM
    {
        /// <summary>
        /// This branch has a single child with a single Title text, and the extra level keeps the
        /// path Dialogs.ValidationErrorDialogs.ReportValidationErrorDialog.Title.
        /// </summary>
        public ReportDialogsValidationErrorDialogsReportValidationErrorDialogLM ReportValidationErrorDialog { get; set; } = new();
    }

    /// <summary>
    /// Texts of Dialogs / ValidationErrorDialogs / ReportValidationErrorDialog.
    /// </summary>
    public class ReportDialogsValidationErrorDialogsReportValidationErrorDialogLM
    {
        public string Title { get; set; } = nameof(Title);
    }

    /// <summary>
    /// Texts of Dialogs / ViewReportFormDialog.
    /// </summary>
    public class ReportDialogsViewReportFormDialogLM
    {
        /// <summary>
        /// ChargeFee, QuasiChargeFee, Subsidization and TotalPrice have the same names as the price
        /// fields of FinancialInfo.
        /// </summary>
        public string ChargeFee { get; set; } = nameof(ChargeFee);
        public string Price { get; set; } = nameof(Price);
        public string QuasiChargeFee { get; set; } = nameof(QuasiChargeFee);
        public string ReportedRecipes { get; set; } = nameof(ReportedRecipes);
        public string Subsidization { get; set; } = nameof(Subsidization);
        public string Title { get; set; } = nameof(Title);
        public string TotalPrice { get; set; } = nameof(TotalPrice);
        public string Warning { get; set; } = nameof(Warning);
    }
}
