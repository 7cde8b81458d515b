namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Texts of a task's details below its row.
    /// </summary>
    public class UserTaskRowDetailsLM
    {
        public string Title { get; set; } = nameof(Title);
        public string Description { get; set; } = nameof(Description);
        public string Remark { get; set; } = nameof(Remark);
    }
}
