namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Texts of the dashboard card of in-progress tasks.
    /// </summary>
    public class UserTaskWidgetsLM
    {
        public string YouHave { get; set; } = nameof(YouHave);
        public string InProgressTasks { get; set; } = nameof(InProgressTasks);
    }
}
