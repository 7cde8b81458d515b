using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Settings of the event log page: which fields of the acting user are shown.
    /// </summary>
    public class LogsUiSettings
    {
        public List<UserDisplayProperty> UserProperties { get; set; }
    }
}
