namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Labels of the task grid's filter fields.
    /// </summary>
    public class UserTaskFilterLM
    {
        public string Status { get; set; } = nameof(Status);
        public string Type { get; set; } = nameof(Type);
        public string Priority { get; set; } = nameof(Priority);
        public string Subject { get; set; } = nameof(Subject);
        public string Assignee { get; set; } = nameof(Assignee);
    }
}
