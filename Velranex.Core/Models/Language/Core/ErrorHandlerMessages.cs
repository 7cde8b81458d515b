/*
 * Holds one message per kind of backend logic error, plus LogicDefaultErrorMessage. Each is a flat
 * string that defaults to its own property name, so a message that was never assigned shows that
 * name.
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Messages shown for logic errors the backend reports.
    /// </summary>
    public class CoreErrorHandlerMessagesLM
    {
        /// <summary>
        /// The default is the literal "LogicDefaultErrorMessage", the same pattern that every
        /// message below follows.
        /// </summary>
        public string LogicDefaultErrorMessage { get; set; } = nameof(LogicDefaultErrorMessage);
        public string LogicDuplicateSsnErrorMessage { get; set; } = nameof(LogicDuplicateSsnErrorMessage);
        public string LogicDuplicateUsernameErrorMessage { get; set; } = nameof(LogicDuplicateUsernameErrorMessage);
        public string LogicDuplicateValueErrorMessage { get; set; } = nameof(LogicDuplicateValueErrorMessage);
        public string LogicForbiddenErrorMessage { get; set; } = nameof(LogicForbiddenErrorMessage);
        public string LogicNotFoundErrorMessage { get; set; } = nameof(LogicNotFoundErrorMessage);
        public string LogicUnauthorizedErrorMessage { get; set; } = nameof(LogicUnauthorizedErrorMessage);
        public string LogicUserNotFoundErrorMessage { get; set; } = nameof(LogicUserNotFoundErrorMessage);
    }
}
