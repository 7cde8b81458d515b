using System.Collections.Generic;
using Velranex.Communication.Shared;
using Velranex.Core.Dtos.General;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// The push message as sent to one recipient, with its outcome.
    /// </summary>
    public class SentPushResponse
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string ImageUrl { get; set; }
        public PushNotificationType? Type { get; set; }
        public Dictionary<PushNotificationParameter, object> Parameters { get; set; }
        public BackendResultResponse Result { get; set; }
    }
}
