/*
 * Carries the inputs of a resend request: notification ids, part ids, resend filters, channel
 * types, and a PredicateOperator that can be null when none is given.
 */
using Velranex.Communication.Shared;
using Velranex.Core.Shared.General;
using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    public class ResendNotification
    {
        public IEnumerable<int> NotificationIds { get; set; }
        public IEnumerable<int> NotificationPartIds { get; set; }
        public IEnumerable<ResendFilterType> ResendFilters { get; set; }
        public PredicateOperator? OperationType { get; set; }
        public IEnumerable<NotificationType> NotificationTypes { get; set; }
    }
}
