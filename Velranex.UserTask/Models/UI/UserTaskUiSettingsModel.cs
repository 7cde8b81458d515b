using Velranex.Core.Models.UI;

namespace Velranex.UserTask.Models.UI
{
    /// <summary>
    /// UI settings of the UserTask module. A node that is null disables its page (and, for
    /// OwnTask, the dashboard card) in the current scope.
    /// </summary>
    public class UserTaskUiSettingsModel : UiSettingsModel
    {
        public UserTaskPageUiSettings OwnTask { get; set; }

        public UserTaskPageUiSettings UserTask { get; set; }

        public BulkUserTaskExecutionUiSettings BulkUserTaskExecution { get; set; }
    }
}
