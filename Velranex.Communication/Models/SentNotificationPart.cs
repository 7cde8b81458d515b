using System;
using Velranex.Communication.Shared;
using Velranex.Core.Models.General;

namespace Velranex.Communication.Models
{
    /// <summary>
    /// One recipient's share of a sent notification, with one optional record per channel.
    /// </summary>
    public class SentNotificationPart
    {
        public int SentNotificationEntryId { get; set; } // parent sent notification
        /// <summary>
        /// May contain external users with no system Id.
        /// </summary>
        public int? UserId { get; set; }
        public Velranex.Core.Models.User.UserBaseData User { get; set; }
        public SentEmail Email { get; set; } // if null, notification has no Email part
        /// <summary>
        /// As with Email, a null value means this part has no SMS.
        /// </summary>
        public SentSms Sms { get; set; }
        public SentPush Push { get; set; }
        /// <summary>
        /// Overall result for the recipient, separate from each channel's own result.
        /// </summary>
        public BackendResult Result { get; set; }
        public bool Seen { get; set; }
        /// <summary>
        /// Nullable, so it stays empty while Seen is false.
        /// </summary>
        public DateTime? SeenAt { get; set; }
        public OpenType OpenType { get; set; }
        public bool IsExternal { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
    }
}
