/*
 * Summarizes one send operation: the sender, an optional template, whether tracking was requested,
 * the target type, and counts of sent, successful and unsuccessful parts.
 */
using Velranex.Communication.Shared;
using Velranex.Core.Dtos.General;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// One send operation with the counts its parts give.
    /// </summary>
    public class SentNotificationResponse : ResponseBase
    {
        public int SenderId { get; set; }
        public int? TemplateId { get; set; }
        public bool TrackingRequired { get; set; }
        public int SentCount { get; set; }
        public int SentSuccessful { get; set; }
        public int SentUnsuccessful { get; set; }
        /// <summary>
        /// Unlike the sent counts, Seen and Unseen are nullable, so a response can carry no seen
        /// figures.
        /// </summary>
        public int? Seen { get; set; }
        public int? Unseen { get; set; }
        public NotificationTargetType NotificationTargetType { get; set; }
    }
}
