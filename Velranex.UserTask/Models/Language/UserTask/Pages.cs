namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Confirmation questions of the task pages; {0} is the task's title.
    /// </summary>
    public class UserTaskPagesLM
    {
        public string UncompleteUserTaskEntryConfirm { get; set; } = nameof(UncompleteUserTaskEntryConfirm);
        public string DeleteUserTaskEntryConfirm { get; set; } = nameof(DeleteUserTaskEntryConfirm);
    }
}
