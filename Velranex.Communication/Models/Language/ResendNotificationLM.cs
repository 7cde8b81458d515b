/*
 * Holds the resend dialog's texts as settable strings. Each default is its property's own name via
 * nameof, so a text that is never set shows that name, and renaming a property also changes its
 * default.
 */
namespace Velranex.Communication.Models.Language
{
    /// <summary>
    /// Texts of the resend dialog; defaults are the property names.
    /// </summary>
    public class ResendNotificationLM
    {
        public string Title { get; set; } = nameof(Title);
        public string SelectFilter { get; set; } = nameof(SelectFilter);
        public string SelectFilterDescription { get; set; } = nameof(SelectFilterDescription);
        public string FiltersPredicateLogic { get; set; } = nameof(FiltersPredicateLogic);
        public string NotificationTypeSelector { get; set; } = nameof(NotificationTypeSelector);
        public string NotificationTypeSelectorDescription { get; set; } = nameof(NotificationTypeSelectorDescription);
    }
}
