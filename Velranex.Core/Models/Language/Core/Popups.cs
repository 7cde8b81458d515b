/*
 * Holds popup and toast texts as five pairs, each a title and a default message: Confirm with
 * ConfirmDeleteMessage, then Error, Information, Success and Warning with their Message partners.
 * Each string defaults to its own property name.
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Titles and default messages of popups and toasts.
    /// </summary>
    public class CorePopupsLM
    {
        public string Confirm { get; set; } = nameof(Confirm);
        public string ConfirmDeleteMessage { get; set; } = nameof(ConfirmDeleteMessage);
        public string Error { get; set; } = nameof(Error);
        public string ErrorMessage { get; set; } = nameof(ErrorMessage);
        public string Information { get; set; } = nameof(Information);
        public string InformationMessage { get; set; } = nameof(InformationMessage);
        public string Success { get; set; } = nameof(Success);
        public string SuccessMessage { get; set; } = nameof(SuccessMessage);
        public string Warning { get; set; } = nameof(Warning);
        public string WarningMessage { get; set; } = nameof(WarningMessage);
    }
}
