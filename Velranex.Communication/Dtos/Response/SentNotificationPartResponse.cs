using System;
using Velranex.Communication.Shared;
using Velranex.Core.Dtos.General;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// One recipient's part of a sent notification, with a record per channel it went out on.
    /// </summary>
    public class SentNotificationPartResponse
    {
        public int SentNotificationEntryId { get; set; }
        public int? UserId { get; set; }
        public SentEmailResponse Email { get; set; }
        public SentSmsResponse Sms { get; set; }
        public SentPushResponse Push { get; set; }
        public BackendResultResponse Result { get; set; }
        public bool Seen { get; set; }
        public DateTime? SeenAt { get; set; }
        public OpenType OpenType { get; set; }
        public bool IsExternal { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
    }
}
