using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using Velranex.UserTask.Shared;

namespace Velranex.UserTask.Models.UI
{
    /// <summary>
    /// Settings of a task list page: the user fields shown for the subject and the assignee, the
    /// filter fields offered and the operations enabled.
    /// </summary>
    public class UserTaskPageUiSettings
    {
        public List<UserDisplayProperty> SubjectUserProperties { get; set; }

        public List<UserDisplayProperty> UserProperties { get; set; }

        public List<TaskFilterFields> ShowTaskFilterFields { get; set; }

        public List<UiOperation> Operations { get; set; }
    }
}
