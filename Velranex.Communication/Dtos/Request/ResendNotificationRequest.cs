using System.Collections.Generic;
using Velranex.Communication.Shared;
using Velranex.Core.Shared.General;

namespace Velranex.Communication.Dtos.Request
{
    /// <summary>
    /// Resends the parts of the notifications that the filters pick, on the given channels.
    /// </summary>
    public class ResendNotificationRequest
    {
        public IEnumerable<int> NotificationIds { get; set; }
        public IEnumerable<int> NotificationPartIds { get; set; }
        public IEnumerable<ResendFilterType> ResendFilters { get; set; }
        public PredicateOperator? OperationType { get; set; }
        public IEnumerable<NotificationType> NotificationTypes { get; set; }
    }
}
