namespace Velranex.UserTask.Models.Language
{
    /// <summary>
    /// Column titles of the task grids, also the field labels of the task dialog.
    /// </summary>
    public class UserTaskColumnNamesLM
    {
        public string Title { get; set; } = nameof(Title);
        public string AssigneeUser { get; set; } = nameof(AssigneeUser);
        public string SubjectUser { get; set; } = nameof(SubjectUser);
        public string Status { get; set; } = nameof(Status);
        public string Type { get; set; } = nameof(Type);
        public string Priority { get; set; } = nameof(Priority);
        public string StartTime { get; set; } = nameof(StartTime);
        public string Deadline { get; set; } = nameof(Deadline);
        public string HardDeadline { get; set; } = nameof(HardDeadline);
    }
}
