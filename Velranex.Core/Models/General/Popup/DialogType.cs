namespace Velranex.Core.Models.General.Popup
{
    /// <summary>
    /// The kind of a message dialog, which sets its icon colour and default title. The callers'
    /// other names for the same kinds share their values.
    /// </summary>
    public enum DialogType
    {
        Information,
        Warning,
        Error,
        Success,
        Confirm,
        Show = Information,
        ShowWarning = Warning,
        YesNo = Confirm,
        Question = Confirm,
        QuestionYesNo = Confirm,
        DeleteNoYes = Confirm,
        Deletion = Confirm,
        RemoveElementFromReport = Confirm
    }
}
