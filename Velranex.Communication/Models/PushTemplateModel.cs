using Velranex.Communication.Shared;
using Velranex.Core.Shared.General;
using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    public class PushTemplateModel
    {
        /// <summary>
        /// Type and Parameters describe the push beyond its title and text.
        /// </summary>
        public PushNotificationType Type { get; set; }
        public LocalizedString Title { get; set; } = new LocalizedString();
        /// <summary>
        /// The message payload of a push notification. It usually contain a small pieace of text intended for human-consumption. 
        /// The maximum number of bytes is 4K and may be further limited by a device implementation. If the devices do 
        /// not have space for the message, they may truncate it. For Android the maximum size is 500 characters ( including HTML tags ).
        /// </summary>
        public LocalizedString Body { get; set; } = new LocalizedString();
        /// <summary>
        /// Localized like the title, so each language can point to its own image.
        /// </summary>
        public LocalizedString ImageUrl { get; set; } = new LocalizedString();
        /// <summary>
        /// Values are untyped objects, so the reader must know the expected type for each
        /// parameter.
        /// </summary>
        public Dictionary<PushNotificationParameter, object> Parameters { get; set; } = new Dictionary<PushNotificationParameter, object>();
    }
}
