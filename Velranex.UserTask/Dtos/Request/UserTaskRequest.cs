using Velranex.Core.Dtos.General;
using Velranex.UserTask.Shared;

namespace Velranex.UserTask.Dtos.Request
{
    /// <summary>
    /// The fields of a user task a client may write. The status is the backend's: it changes only
    /// through completing and reopening, and the remark through its own call.
    /// </summary>
    public class UserTaskRequest : RequestBase
    {
        public string? Title { get; set; }
        public string? Description { get; set; }
        public UserTaskType Type { get; set; }
        public UserTaskPriority Priority { get; set; }
        public int UserId { get; set; }
        public int? SubjectId { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? Deadline { get; set; }
        public bool HardDeadline { get; set; }
    }
}
