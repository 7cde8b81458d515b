using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;
using Velranex.UserTask.Shared;

namespace Velranex.UserTask.Models
{
    /// <summary>
    /// A task assigned to a user (User), optionally about another user (Subject). The backend
    /// sends both users' base data with the task.
    /// </summary>
    public class UserTask : EntityBase
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Remark { get; set; }

        public UserTaskStatus Status { get; set; }

        public UserTaskType Type { get; set; }

        public UserTaskPriority Priority { get; set; } = UserTaskPriority.Normal;

        /// <summary>
        /// The assignee.
        /// </summary>
        public int UserId { get; set; }

        public UserBaseData User { get; set; }

        public int? SubjectId { get; set; }

        public UserBaseData Subject { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? Deadline { get; set; }

        public bool HardDeadline { get; set; }
    }
}
