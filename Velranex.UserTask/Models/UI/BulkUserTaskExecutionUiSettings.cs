using Velranex.Core.Shared.User;

namespace Velranex.UserTask.Models.UI
{
    /// <summary>
    /// Settings of the bulk completion page: the user fields shown for the subject and the
    /// assignee.
    /// </summary>
    public class BulkUserTaskExecutionUiSettings
    {
        public List<UserDisplayProperty> SubjectUserProperties { get; set; }

        public List<UserDisplayProperty> UserProperties { get; set; }
    }
}
