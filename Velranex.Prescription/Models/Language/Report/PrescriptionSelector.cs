/*
 * Labels of the prescription selector of the Report module: its date range, the recipe id captions
 * and the list headings. StartDate and EndDate default to the same keys as the decade selector,
 * and Title defaults to the same key as every dialog title.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the PrescriptionSelector part of the Report module.
    /// </summary>
    public class ReportPrescriptionSelectorLM
    {
        public string EndDate { get; set; } = nameof(EndDate);
        public string IncompleteRecipes { get; set; } = nameof(IncompleteRecipes);
        public string PreviousRecipes { get; set; } = nameof(PreviousRecipes);
        public string RecipeEesztId { get; set; } = nameof(RecipeEesztId);
        public string RecipeId { get; set; } = nameof(RecipeId);
        public string RecipeNeakId { get; set; } = nameof(RecipeNeakId);
        public string ReportableRecipes { get; set; } = nameof(ReportableRecipes);
        public string StartDate { get; set; } = nameof(StartDate);
        public string Title { get; set; } = nameof(Title);
    }
}
