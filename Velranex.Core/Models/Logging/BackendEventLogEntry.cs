using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.Logging;

namespace Velranex.Core.Models.Logging
{
    /// <summary>
    /// An entry of the backend's event log; the owner is the user who caused the event.
    /// </summary>
    public class BackendEventLogEntry : EntityBase
    {
        public LogLevel Level { get; set; }

        public string Source { get; set; }

        public string Message { get; set; }

        public UserBaseData UserData { get; set; }
    }
}
