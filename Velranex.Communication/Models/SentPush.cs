using Velranex.Communication.Shared;
using Velranex.Core.Models.General;
using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    /// <summary>
    /// The compiled push as actually sent to one recipient, with its own result.
    /// </summary>
    public class SentPush
    {
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// The message payload of a push notification. It usually contain a small pieace of text intended for human-consumption. 
        /// The maximum number of bytes is 4K and may be further limited by a device implementation. If the devices do 
        /// not have space for the message, they may truncate it. For Android the maximum size is 500 characters ( including HTML tags ).
        /// </summary>
        public string Body { get; set; } = string.Empty;
        public string ImageUrl { get; set; }
        /// <summary>
        /// Nullable here, unlike in the template, so a sent record may have no type.
        /// </summary>
        public PushNotificationType? Type { get; set; }
        /// <summary>
        /// Starts empty, so code can read it without a null check.
        /// </summary>
        public Dictionary<PushNotificationParameter, object> Parameters { get; set; } = new Dictionary<PushNotificationParameter, object>();
        public BackendResult Result { get; set; }
    }
}
