namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Texts of the task menu group and its entries.
    /// </summary>
    public class UserTaskMenuLM
    {
        public string Tasks { get; set; } = nameof(Tasks);
        public string OwnTasks { get; set; } = nameof(OwnTasks);
        public string UserTasks { get; set; } = nameof(UserTasks);
        public string BulkUserTaskExecution { get; set; } = nameof(BulkUserTaskExecution);
    }
}
