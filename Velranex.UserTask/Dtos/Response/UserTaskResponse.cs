using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Response;
using Velranex.UserTask.Shared;

namespace Velranex.UserTask.Dtos.Response
{
    /// <summary>
    /// A user task as the backend sends it, with the assignee's and the subject's base data.
    /// </summary>
    public class UserTaskResponse : ResponseBase
    {
        public string? Title { get; set; }
        public string? Description { get; set; }
        public string? Remark { get; set; }
        public UserTaskStatus Status { get; set; }
        public UserTaskType Type { get; set; }
        public UserTaskPriority Priority { get; set; }
        public int UserId { get; set; }
        public UserBaseDataResponse? User { get; set; }
        public int? SubjectId { get; set; }
        public UserBaseDataResponse? Subject { get; set; }
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? Deadline { get; set; }
        public bool HardDeadline { get; set; }
    }
}
