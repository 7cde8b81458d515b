using System.Collections.Generic;
using Velranex.Communication.Shared;
using Velranex.Core.Shared.General;

namespace Velranex.Communication.Dtos.Common
{
    /// <summary>
    /// The push part of a template: type, and title, body and image per language.
    /// </summary>
    public class PushTemplateDto
    {
        public PushNotificationType Type { get; set; }
        public LocalizedString Title { get; set; }
        public LocalizedString Body { get; set; }
        public LocalizedString ImageUrl { get; set; }
        public Dictionary<PushNotificationParameter, object> Parameters { get; set; }
    }
}
