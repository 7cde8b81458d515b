/*
 * Carries one event log entry: its level, source and message, plus base data of the user tied to
 * it.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Shared.Logging;

namespace Velranex.Core.Dtos.Logging;

public class EventLogEntryResponse : ResponseBase
{
    public LogLevel Level { get; set; }
    public string Source { get; set; }
    public string Message { get; set; }
    
    public UserBaseDataResponse UserData { get; set; }
}
